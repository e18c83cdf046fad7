#!/usr/bin/env python3
# Makes one flat-colour PNG per texture in textures.txt (ImageMagick) and a Content.mgcb in ./build, beside
# Fonts/menufont360.spritefont; then, in ./build: dotnet mgcb /@:Content.mgcb (dotnet-mgcb 3.8.3), and copy bin/ to Content/.
import shutil
import os, subprocess
HERE = os.path.dirname(os.path.abspath(__file__))
B = "build"
shutil.copytree(os.path.join(HERE, "Fonts"), os.path.join(B, "Fonts"), dirs_exist_ok=True)
rows = [l.rstrip("\n").split("|") for l in open(os.path.join(HERE, "textures.txt")) if l.strip() and not l.startswith("#")]
mg = ["/outputDir:bin", "/intermediateDir:obj", "/platform:DesktopGL", "/config:", "/profile:Reach", "/compress:True", ""]
for r in rows:
    name, size, col = r[0], r[1], r[2]
    shape = r[3] if len(r) > 3 else "rect"
    png = os.path.join(B, name + ".png")
    os.makedirs(os.path.dirname(png), exist_ok=True)
    w, h = map(int, size.split("x"))
    if shape == "disc":
        cmd = ["convert", "-size", size, "xc:none", "+antialias", "-fill", col,
               "-draw", "circle %g,%g %g,0" % ((w - 1) / 2, (h - 1) / 2, (w - 1) / 2), "PNG32:" + png]
    elif shape.startswith("top"):   # transparent above row N (art drawn N px above its body)
        cmd = ["convert", "-size", size, "xc:none", "-fill", col,
               "-draw", "rectangle 0,%s %d,%d" % (shape[3:], w - 1, h - 1), "PNG32:" + png]
    else:
        cmd = ["convert", "-size", size, "xc:" + col, "PNG32:" + png]
    subprocess.run(cmd, check=True)
    mg += ["#begin %s.png" % name, "/importer:TextureImporter", "/processor:TextureProcessor",
           "/processorParam:ColorKeyEnabled=False", "/processorParam:GenerateMipmaps=False",
           "/processorParam:PremultiplyAlpha=True", "/processorParam:ResizeToPowerOfTwo=False",
           "/processorParam:MakeSquare=False", "/processorParam:TextureFormat=Color",
           "/build:%s.png" % name, ""]
mg += ["#begin Fonts/menufont360.spritefont", "/importer:FontDescriptionImporter",
       "/processor:FontDescriptionProcessor", "/processorParam:PremultiplyAlpha=True",
       "/processorParam:TextureFormat=Color", "/build:Fonts/menufont360.spritefont", ""]
open(os.path.join(B, "Content.mgcb"), "w").write("\n".join(mg))
