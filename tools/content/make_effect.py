#!/usr/bin/env python3
# OutlineShader.xnb: MonoGame's own SpriteEffect (OpenGL MGFX v10) with the pass's vertex shader dropped
# (so SpriteBatch's own vertex transform stays in force) and a new effect key (so the effect cache keeps them apart).
import struct, sys
mg = bytearray(open(sys.argv[1], "rb").read())
assert mg[:4] == b"MGFX" and mg[4] == 10
mg[6:10] = b"OLSH"                      # effect key
tail = mg.rindex(b"\x0bSpriteBatch") + 12
ann, passes = struct.unpack_from("<ii", mg, tail)
assert (ann, passes) == (0, 1) and mg[tail + 8] == 0   # no annotations, one pass, empty pass name
vs_at = tail + 8 + 1 + 4
assert struct.unpack_from("<ii", mg, vs_at) == (1, 0)
struct.pack_into("<i", mg, vs_at, -1)
reader = b"Microsoft.Xna.Framework.Content.EffectReader"
body = bytes([1, len(reader)]) + reader + struct.pack("<i", 0) + bytes([0, 1]) + struct.pack("<i", len(mg)) + mg
xnb = b"XNBd" + bytes([5, 0]) + struct.pack("<I", 10 + len(body)) + body
open(sys.argv[2], "wb").write(xnb)
