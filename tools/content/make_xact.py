#!/usr/bin/env python3
# Writes the XACT files the game opens (AudioFiles.xgs, Sound Bank.xsb, Background Music.xwb, Sound Effects.xwb)
# in the layout MonoGame 3.8's AudioEngine/SoundBank/WaveBank read. Every cue plays one short generated tone;
# music cues loop (play-wave event with loop count 255).
import math, struct, sys, os
out = sys.argv[1]
RATE = 11025
def tone(notes, dur, amp, fade=0.01):
    """16-bit mono PCM: each (freq_start, freq_end) note for dur seconds, with short fades so loops join cleanly."""
    data = bytearray()
    n = int(dur * RATE)
    for f0, f1 in notes:
        ph = 0.0
        for i in range(n):
            f = f0 + (f1 - f0) * i / n
            ph += 2 * math.pi * f / RATE
            env = min(1.0, i / (fade * RATE), (n - 1 - i) / (fade * RATE))
            data += struct.pack("<h", int(32767 * amp * env * math.sin(ph)))
    return bytes(data)
def arp(root):   # a quiet four-note loop per music cue
    return tone([(root * r, root * r) for r in (1, 1.25, 1.5, 1.25)], 0.25, 0.12, 0.02)
MUSIC = [("TitleScreen", 262), ("FarmLevel", 294), ("TezukaVillage", 330), ("HanakoCity", 349),
         ("MistyMountains", 392), ("ImperialPalace", 440), ("Music", 247)]
SFX = [("Death", tone([(440, 110)], 0.5, 0.3)), ("Jump", tone([(300, 700)], 0.15, 0.25)),
       ("Walking", tone([(120, 80)], 0.06, 0.2, 0.005)), ("Running", tone([(160, 100), (160, 100)], 0.05, 0.2, 0.005))]
BANKS = [("Background Music", [(n, arp(f)) for n, f in MUSIC]), ("Sound Effects", SFX)]

def xwb(name, waves):
    # header: magic, version 46, header version, 5 segments (bank data, entry metadata, seek tables, names, wave data)
    fmt = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)   # PCM, mono, rate, block align 2, 16-bit
    data = b"".join(w for _, w in waves)
    meta = bytearray(); off = 0
    for _, w in waves:
        meta += struct.pack("<iIiiii", 0, fmt, off, len(w), 0, 0); off += len(w)
    bank = struct.pack("<ii", 0, len(waves)) + name.encode().ljust(64, b"\0") + struct.pack("<iii", 24, 0, 4)
    hdr = 4 + 4 + 4 + 5 * 8
    segs = [(hdr, len(bank)), (hdr + len(bank), len(meta)), (0, 0), (0, 0), (hdr + len(bank) + len(meta), len(data))]
    return b"WBND" + struct.pack("<ii", 46, 44) + b"".join(struct.pack("<ii", *s) for s in segs) + bank + meta + data

def xgs():
    cats = ["Global", "Default", "Music"]
    names = b"".join(c.encode() + b"\0" for c in cats)
    hdr = 77
    body = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0xFFFF, 0xB4, 0x02 | (c == "Music")) for c in cats)
    cats_off, names_off = hdr, hdr + len(body)
    h = b"XGSF" + struct.pack("<HHHIIB", 45, 42, 0, 0, 0, 1)
    h += struct.pack("<7H", len(cats), 0, 0, 0, 0, 0, 0)
    h += struct.pack("<11I", cats_off, 0, 0, 0, 0, 0, names_off, names_off + len(names), 0, 0, 0)
    assert len(h) == hdr
    return h + body + names

def xsb():
    cues = []                     # (cue name, wave bank index, track, looped)
    for b, (_, waves) in enumerate(BANKS):
        for t, (n, _) in enumerate(waves):
            cues.append((n, b, t, b == 0))
    hdr = 74 + 64
    banks = b"".join(n.encode().ljust(64, b"\0") for n, _ in BANKS)
    cuenames = b"".join(n.encode() + b"\0" for n, _, _, _ in cues)
    cue_off = hdr + len(banks)
    names_off = cue_off + 15 * len(cues)
    snd_off = names_off + len(cuenames)
    sounds = bytearray(); cuetab = bytearray(); clips = []
    for n, b, t, looped in cues:
        at = snd_off + len(sounds)
        cuetab += struct.pack("<BIIBHHB", 0x04, at, 0, 0xFF, 0, 0, 0)
        if looped:     # complex sound, one clip, one play-wave event looping forever, category Music
            sounds += struct.pack("<BHBhBHB", 0x01, 2, 0xB4, 0, 0, 0, 1)
            clips.append((len(sounds) + 1, b, t))
            sounds += struct.pack("<BIHH", 0xB4, 0, 0, 0)
        else:          # simple sound playing the wave once, category Default
            sounds += struct.pack("<BHBhBHHB", 0x00, 1, 0xB4, 0, 0, 0, t, b)
    for pos, b, t in clips:   # event tables after the sounds; patch each clip's offset
        struct.pack_into("<I", sounds, pos, snd_off + len(sounds))
        sounds += struct.pack("<BIHBBHBBHH", 1, 1, 0, 0, 0, t, b, 255, 0, 0)
    h = b"SDBK" + struct.pack("<HHHIIB", 46, 43, 0, 0, 0, 1)
    h += struct.pack("<HHHHBHHH", 0, len(cues), 0, len(cues), len(BANKS), len(cues), len(cuenames), 0)
    h += struct.pack("<10I", 0, cue_off, names_off, 0, 0, 0, hdr, 0, 0, snd_off)
    h += b"Sound Bank".ljust(64, b"\0")
    assert len(h) == hdr
    return h + banks + bytes(cuetab) + cuenames + bytes(sounds)

os.makedirs(out, exist_ok=True)
open(os.path.join(out, "AudioFiles.xgs"), "wb").write(xgs())
open(os.path.join(out, "Sound Bank.xsb"), "wb").write(xsb())
for n, waves in BANKS:
    open(os.path.join(out, n + ".xwb"), "wb").write(xwb(n, waves))
