#!/usr/bin/env python3
"""Writes the blank placeholder art under Content/: textures, the font, models and effects.

The game's own art is missing. Each file written here is a blank stand-in in the format that
MonoGame 3.8.3 reads (XNB; effects are MGFX version 10 for OpenGL, with GLSL that MonoGame
compiles at run time), under the exact name that the code loads:
  - textures: one flat opaque white colour (DXT1), small, or sized like a button, panel or
    screen where the code lays images out by their size;
  - fonts\\GameFont: a blank box for every printable ASCII character;
  - models: one small box, drawn with the models' effect (xWorld, xWorldViewProjection, ...);
  - effects: every parameter and technique the code names; each pass draws its geometry
    where its parameters place it in one flat colour; point-list effects draw nothing.
The names are collected from src/*.cs: every string literal under a content folder, plus names
built in loops ("screens\\m_mission" + (i + 1)). Music and XACT files come from
make_sound_placeholders.py.

Usage: python3 tools/make_placeholders.py     (rewrites every file; prints what it wrote)
"""
import re
import struct
import zlib
from pathlib import Path

ROOT = Path(__file__).resolve().parent.parent
SRC, OUT = ROOT / "src", ROOT / "Content"
FOLDERS = ("textures", "screens", "particles", "water", "shaders", "fonts", "models")

# Images that the menus and HUD lay out by their own size: (name pattern, width, height).
# The first match wins; any other texture is 64 x 64.
SIZES = [
    (r"screens\\b_", 300, 48),                     # buttons, stacked 45 to 65 apart
    (r"screens\\m_stone$", 480, 400),              # the panel behind the buttons
    (r"screens\\m_stone_(\d+)$", 480, None),       # more panel: height in the name
    (r"screens\\m_h_", 480, 120),                  # screen titles
    (r"screens\\(htp_|m_controls|m_credits|m_mission|m_illos|m_loading_screen)", 512, 288),
    (r"textures\\instruction_screens", 512, 288),
    (r"screens\\", 256, 64),                       # labels, icons and other menu images
]

# ---------------------------------------------------------------- names from the code

def read_sources():
    texts = {}
    for path in sorted(SRC.glob("*.cs")):
        text = path.read_text(encoding="utf-8-sig")
        text = re.sub(r"/\*.*?\*/", "", text, flags=re.S)
        texts[path.name] = re.sub(r"//.*$", "", text, flags=re.M)  # no literal here holds //
    return texts


LITERAL = r'@"([^"]*)"|"((?:[^"\\\n]|\\.)*)"'


def unquote(m):
    return m.group(1) if m.group(1) is not None else m.group(2).replace("\\\\", "\\")


def is_content(name):
    return "\\" in name and name.split("\\")[0] in FOLDERS


def collect_names(texts):
    """Every content name in the code: literals, and literals + loop index inside for loops."""
    names = set()
    whole = "\n".join(texts.values())
    for text in texts.values():
        built = set()
        for m in re.finditer(r'(?:' + LITERAL + r')\s*\+\s*(\(\s*\w+\s*[-+]\s*\d+\s*\)|\w+)', text):
            prefix = unquote(m)
            if not is_content(prefix):
                continue
            built.add(m.start())
            loops = re.findall(r"for\s*\(\s*int\s+(\w+)\s*=\s*(\w+)\s*;\s*\w+\s*<\s*(\w+)\s*;", text[:m.start()])
            if not loops or not re.search(r"\b" + loops[-1][0] + r"\b", m.group(3)):
                print(f"WARNING: cannot tell the names built from {prefix!r} + {m.group(3)}")
                continue
            var, lo, hi = loops[-1]
            lo, hi = (int(v) if v.isdigit() else int(re.search(r"\b" + v + r"\s*=\s*(\d+)\s*;", whole).group(1))
                      for v in (lo, hi))
            for i in range(lo, hi):
                names.add(prefix + str(eval(m.group(3), {}, {var: i})))
        for m in re.finditer(LITERAL, text):
            if m.start() not in built and is_content(unquote(m)):
                names.add(unquote(m))
    return names


def check_effects(texts):
    """Warns about any Parameters["x"] / Techniques["x"] that the effects below do not declare."""
    for file, text in texts.items():
        loaded = set()
        for arg in re.findall(r"Load<Effect>\(([^)]*)\)", text):
            m = re.match(LITERAL, arg.strip())
            if not m:  # a field holding the name, e.g. mOptions.waterEffectAsset
                whole = "\n".join(texts.values())
                field = re.search(r"\b" + arg.strip().split(".")[-1] + r"\s*=\s*", whole)
                m = re.compile(LITERAL).match(whole, field.end())
            loaded.add(unquote(m).split("\\")[-1])
        if "mesh.Effects" in text:
            loaded.add("model")
        known = set()
        for name in loaded:
            _, params, techniques = EFFECTS[name]
            known |= set(params) | set(techniques)
        for used in set(re.findall(r'(?:Parameters|Techniques|\bp|parameters)\["(\w+)"\]', text)) - known:
            print(f"WARNING: {file} uses {used!r}, which no effect that it loads declares")

# ---------------------------------------------------------------- XNB

def uleb(n):
    out = b""
    while n >= 0x80:
        out += bytes([n & 0x7F | 0x80])
        n >>= 7
    return out + bytes([n])


def string(s):
    data = s.encode()
    return uleb(len(data)) + data


def xnb(readers, body, shared=()):
    """An uncompressed XNB: type readers, the primary asset (reader 1), then shared resources."""
    data = uleb(len(readers)) + b"".join(string("Microsoft.Xna.Framework.Content." + r) + struct.pack("<i", 0)
                                         for r in readers)
    data += uleb(len(shared)) + uleb(1) + body + b"".join(shared)
    return b"XNBd" + bytes([5, 0]) + struct.pack("<I", len(data) + 10) + data


def texture_body(width, height):
    """Texture2DReader data: DXT1, one level, every 4 x 4 block opaque white."""
    blocks = (width // 4) * (height // 4)
    return struct.pack("<iiiii", 4, width, height, 1, blocks * 8) + b"\xff\xff\xff\xff\0\0\0\0" * blocks


def texture_size(name):
    for pattern, width, height in SIZES:
        m = re.match(pattern, name)
        if m:
            return width, height or int(m.group(1)) // 4 * 4
    return 64, 64


def font():
    """SpriteFont: ASCII 32..126; every glyph but the space is an 8 x 16 cell with a box outline."""
    pixels = bytearray(16 * 16 * 4)
    for y in range(3, 14):
        for x in range(1, 7):
            if y in (3, 13) or x in (1, 6):
                pixels[(y * 16 + x) * 4:(y * 16 + x) * 4 + 4] = b"\xff\xff\xff\xff"
    tex = uleb(2) + struct.pack("<iiiii", 0, 16, 16, 1, len(pixels)) + pixels
    chars = [chr(c) for c in range(32, 127)]
    bounds = b"".join(struct.pack("<4i", 8 if c == " " else 0, 0, 8, 16) for c in chars)
    crops = struct.pack("<4i", 0, 0, 8, 16) * len(chars)
    body = (tex + uleb(3) + struct.pack("<i", len(chars)) + bounds + uleb(3) + struct.pack("<i", len(chars))
            + crops + uleb(5) + struct.pack("<i", len(chars)) + b"".join(c.encode() for c in chars)
            + struct.pack("<if", 16, 0) + uleb(7) + struct.pack("<i", len(chars))
            + struct.pack("<3f", 0, 8, 0) * len(chars) + b"\x01?")
    return xnb(["SpriteFontReader", "Texture2DReader", "ListReader`1[[Microsoft.Xna.Framework.Rectangle, "
                "Microsoft.Xna.Framework]]", "RectangleReader", "ListReader`1[[System.Char, mscorlib]]",
                "CharReader", "ListReader`1[[Microsoft.Xna.Framework.Vector3, Microsoft.Xna.Framework]]",
                "Vector3Reader"], body)


def model(effect):
    """Model: one bone, one mesh of one part: a box 1 unit across standing on y = 0."""
    identity = struct.pack("<16f", *(float(i % 5 == 0) for i in range(16)))
    corners = [(x, y, z) for x in (-0.5, 0.5) for y in (0.0, 1.0) for z in (-0.5, 0.5)]
    faces = [(0, 1, 3, 2), (4, 6, 7, 5), (0, 4, 5, 1), (2, 3, 7, 6), (0, 2, 6, 4), (1, 5, 7, 3)]
    indices = [i for a, b, c, d in faces for i in (a, b, c, a, c, d)]
    body = (struct.pack("<I", 1) + uleb(2) + string("Root") + identity + b"\0" + struct.pack("<I", 0)
            + struct.pack("<i", 1) + uleb(2) + string("Box") + b"\x01" + struct.pack("<4f", 0, 0.5, 0, 0.87)
            + uleb(0) + struct.pack("<i", 1) + struct.pack("<4i", 0, 8, 0, 12) + uleb(0)
            + uleb(1) + uleb(2) + uleb(3) + b"\x01" + uleb(0))
    vertices = uleb(3) + struct.pack("<6iI", 12, 1, 0, 2, 0, 0, 8) + b"".join(struct.pack("<3f", *c) for c in corners)
    index_buffer = uleb(5) + b"\x01" + struct.pack("<i", 2 * len(indices)) + struct.pack(f"<{len(indices)}H", *indices)
    effect_data = uleb(6) + struct.pack("<i", len(effect)) + effect
    return xnb(["ModelReader", "StringReader", "VertexBufferReader", "VertexDeclarationReader",
                "IndexBufferReader", "EffectReader"], body, [vertices, index_buffer, effect_data])

# ---------------------------------------------------------------- MGFX (OpenGL) effects

POSITION, COLOR, TEXCOORD = 0, 1, 2  # VertexElementUsage
# parameter type: (class, rows, columns, GLSL swizzle); class 0 scalar, 1 vector, 2 matrix, 3 texture
TYPES = {"float": (0, 1, 1, ".x"), "float2": (1, 1, 2, ".xy"), "float3": (1, 1, 3, ".xyz"),
         "float4": (1, 1, 4, ""), "matrix": (2, 4, 4, ""), "texture": (3, 0, 0, "")}
# Vertex shader bodies (a_* are the vertex attributes, v_tex / v_color the varyings).
WVP = "gl_Position = vec4(a_pos.xyz, 1.0) * {m};\n"
ON_SCREEN = ("vec2 pixel = xOnScreenLocation + a_pos.xy * {size};\n"
             "gl_Position = vec4(pixel / xScreenSize * 2.0 - 1.0, 0.0, 1.0);\nv_tex = a_tex;\n")
BILLBOARD = (WVP + "gl_Position.xy += (a_tex.xy - 0.5) * vec2(0.1, -0.1) * gl_Position.w;\n"
             "v_tex = a_tex;\nv_color = a_col;\n")
NOTHING = "gl_Position = vec4(2.0, 2.0, 2.0, 1.0) + 0.0 * a_pos;\n"  # outside the view
WHITE = "vec4(1.0)"
POINTS = {"a_pos": (POSITION, 0)}
SCREEN = {"a_pos": (POSITION, 0), "a_tex": (TEXCOORD, 0)}

# name: (vertex attributes {name: (usage, index)}, parameters {name: type, or (type, count) for
# an array}, techniques {name: (vertex shader body, pixel colour)}); "model" is the models' effect.
EFFECTS = {
    "model": ({"a_pos": (POSITION, 0)},
              dict(xWorld="matrix", xWorldViewProjection="matrix", xTargetColor="float4", xAmbient="float",
                   xLightDirection="float3", xLightColor="float3", xBlendFactor="float"),
              {"Colored": (WVP.format(m="xWorldViewProjection"),
                           "vec4(mix(vec3(1.0), xTargetColor.rgb, xBlendFactor), 1.0)")}),
    "pictureShader": (SCREEN,
                      dict(xOnScreenLocation="float2", xImageSize="float2", xScreenSize="float2", xTexture="texture",
                           xAlpha="float", xColor="float4", xColorEnd="float4", xPercentage="float", xPI="float"),
                      {name: (ON_SCREEN.format(size="xImageSize"), "texture2D(xTexture, v_tex.xy) * " + colour)
                       for name, colour in [("TechNoChange", WHITE), ("TechAlphaChange", "vec4(1.0, 1.0, 1.0, xAlpha)"),
                                            ("TechColorChange", "xColor"),
                                            ("TechVolumeCircle", "vec4(mix(xColor, xColorEnd, xPercentage).rgb, xAlpha)"),
                                            ("TechHealthRound", WHITE),
                                            ("TechAlphaHorizontal", "vec4(1.0, 1.0, 1.0, xAlpha)")]}),
    "numberShader": (SCREEN,
                     dict(xOnScreenLocation="float2", xFontSize="float2", xNumDigits="float",
                          xDigitsToDisplay=("float", 11), xFGColor="float4", xAlpha="float", xScreenSize="float2",
                          xTexture="texture"),
                     {name: (ON_SCREEN.format(size="vec2(xFontSize.x * xNumDigits, xFontSize.y)"),
                             "texture2D(xTexture, v_tex.xy) * " + colour)
                      for name, colour in [("TechColorChange", "vec4(xFGColor.rgb, xAlpha)"),
                                           ("TechLoadVertical", "vec4(xFGColor.rgb, xAlpha)"),
                                           ("TechNoChange", "vec4(1.0, 1.0, 1.0, xAlpha)")]}),
    "arrowEffect": ({"a_pos": (POSITION, 0), "a_tex": (TEXCOORD, 0), "a_col": (COLOR, 0)},
                    dict(xWorldViewProjection="matrix", xBillboardTexture="texture", xSprites="float",
                         xCamPos="float3"),
                    {"CylBillboard": (BILLBOARD.format(m="xWorldViewProjection"),
                                      "texture2D(xBillboardTexture, v_tex.xy) * v_color")}),
    "dockBBEffect": ({"a_pos": (POSITION, 0), "a_tex": (TEXCOORD, 0), "a_col": (COLOR, 0)},
                     dict(xWorldViewProjection="matrix", xTexture="texture"),
                     {"DockTech": (BILLBOARD.format(m="xWorldViewProjection"),
                                   "texture2D(xTexture, v_tex.xy) * v_color")}),
    "water": (SCREEN,
              dict(WorldViewProj="matrix", EyePos="float3", move="float3", xTime="float", WaterSize="float",
                   TexScale="float", WaterColor="float4", SunColor="float3", SunDirection="float3", SunPower="float",
                   xWaveSpeeds="float3", xWaveHeights="float3", xWaveLengths="float3", xWaveDir0="float2",
                   xWaveDir1="float2", xWaveDir2="float2", WaveMapOffset0="float2", WaveMapOffset1="float2",
                   WaveMap0="texture", WaveMap1="texture", ReflectMap="texture", RefractMap="texture",
                   bumpMap="texture"),
              {name: (WVP.format(m="WorldViewProj") + "v_tex = a_tex;\n", "texture2D(WaveMap0, v_tex.xy) * WaterColor")
               for name in ("WaterDayTech", "WaterNightTech", "WaterMenuTech")}),
    "displayMapEffect": (POINTS,
                         dict(xOnMapLocation="float2", xRelativeSize="float2", xOnScreenOffset="float2",
                              xParticleSize="float", xMapRadiusInPixels="float", xZoomLevel="float", xSprites="float",
                              xTexture="texture"),
                         {"FullMapShowAll": (NOTHING, WHITE)}),
    "ProgressBarEffect": (POINTS,
                          dict(xWorldViewProjection="matrix", xProjectionM11="float", xViewportHeight="float",
                               xParticleSize="float", xCurrentUserIndex="float", xAlphaStart="float", xPI="float",
                               xSprites="float", xPlayers="texture"),
                          {"Circle": (NOTHING, WHITE)}),
    "wakeParticleEffect": (POINTS,
                           dict(xTime="float", xWaterCenter="float2", xWaterSize="float", xGrowUp="float",
                                xDieOff="float", xLifeTime="float", xWakeMap="texture"),
                           {"Ripples": (NOTHING, WHITE), "Explosion": (NOTHING, WHITE)}),
    "particleEffect": (POINTS,
                       dict(xWorldViewProjection="matrix", xProjection="matrix", xViewportHeight="float",
                            xCurrentTime="float", xMinColor="float4", xMaxColor="float4", xTexture="texture",
                            xDuration="float", xDurationRandomness="float", xGravity="float3", xEndVelocity="float",
                            xRotateSpeed="float2", xStartSize="float2", xEndSize="float2"),
                       {"Particles": (NOTHING, WHITE), "WaterParticles": (NOTHING, WHITE)}),
}

HEAD = "#ifdef GL_ES\nprecision highp float;\nprecision mediump int;\n#endif\n"
FIXUP = ("gl_Position.y = gl_Position.y * posFixup.y;\ngl_Position.xy += posFixup.zw * gl_Position.ww;\n"
         "gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n")


def shader(vertex, code, params, attributes):
    """A shader's GLSL, samplers, constant buffer [(parameter index, byte offset)] and its size in vec4s.
    Parameters that the code names become defines on vs_/ps_uniforms_vec4 or samplers vs_/ps_sN,
    as in MonoGame's own effects."""
    prefix = "vs" if vertex else "ps"
    defines, cbuffer, samplers, row = "", [], [], 0
    for index, (name, kind) in enumerate(params.items()):
        if isinstance(kind, tuple) or not re.search(r"\b" + name + r"\b", code):
            continue
        cls, rows, cols, swizzle = TYPES[kind]
        if cls == 3:
            sampler = f"{prefix}_s{len(samplers)}"
            defines += f"uniform sampler2D {sampler};\n#define {name} {sampler}\n"
            samplers.append(bytes([0, len(samplers), len(samplers), 0]) + string(sampler) + bytes([index]))
            continue
        regs = [f"{prefix}_uniforms_vec4[{row + i}]" for i in range(4 if cls == 2 else 1)]
        defines += f"#define {name} " + (f"mat4({', '.join(regs)})" if cls == 2 else regs[0] + swizzle) + "\n"
        cbuffer.append((index, row * 16))
        row += len(regs)
    glsl = HEAD + (f"uniform vec4 {prefix}_uniforms_vec4[{row}];\n" if row else "") + defines
    glsl += "varying vec4 v_tex;\nvarying vec4 v_color;\n"
    if vertex:
        glsl += "uniform vec4 posFixup;\n" + "".join(f"attribute vec4 {a};\n" for a in attributes)
        glsl += "void main()\n{\nv_tex = vec4(0.0);\nv_color = vec4(1.0);\n" + code + FIXUP + "}\n"
    else:
        glsl += f"void main()\n{{\ngl_FragColor = {code};\n}}\n"
    return glsl, samplers, cbuffer, row


def parameter(name, kind):
    if isinstance(kind, tuple):  # an array of scalars
        kind, count = kind
        cls, rows, cols, _ = TYPES[kind]
        return (bytes([cls, 3]) + string(name) + string("") + struct.pack("<i", 0) + bytes([rows, cols])
                + struct.pack("<i", count) + b"".join(parameter("", kind) for _ in range(count)) + struct.pack("<i", 0))
    cls, rows, cols, _ = TYPES[kind]
    return (bytes([cls, 7 if cls == 3 else 3]) + string(name) + string("") + struct.pack("<i", 0)
            + bytes([rows, cols]) + struct.pack("<ii", 0, 0) + bytes(4 * rows * cols))


def mgfx(name):
    """An MGFX file (version 10, OpenGL): each technique is one pass "P0" with no render states."""
    attributes, params, techniques = EFFECTS[name]
    cbuffers, shaders, index, passes = [], [], {}, b""
    for technique, stages in techniques.items():
        passes += string(technique) + struct.pack("<ii", 0, 1) + string("P0") + struct.pack("<i", 0)
        for vertex, code in zip((True, False), stages):
            glsl, samplers, cbuffer, rows = shader(vertex, code, params, attributes)
            if glsl not in index:
                index[glsl] = len(shaders)
                record = bytes([vertex]) + struct.pack("<i", len(glsl)) + glsl.encode()
                record += bytes([len(samplers)]) + b"".join(samplers)
                if cbuffer:
                    record += bytes([1, len(cbuffers)])
                    cbuffers.append(string(("vs" if vertex else "ps") + "_uniforms_vec4")
                                    + struct.pack("<hi", 16 * rows, len(cbuffer))
                                    + b"".join(struct.pack("<iH", i, o) for i, o in cbuffer))
                else:
                    record += b"\0"
                if vertex:
                    record += bytes([len(attributes)]) + b"".join(string(a) + bytes(u) + struct.pack("<h", 0)
                                                                  for a, u in attributes.items())
                else:
                    record += b"\0"
                shaders.append(record)
            passes += struct.pack("<i", index[glsl])
        passes += b"\0\0\0"
    body = (struct.pack("<i", len(cbuffers)) + b"".join(cbuffers) + struct.pack("<i", len(shaders)) + b"".join(shaders)
            + struct.pack("<i", len(params)) + b"".join(parameter(n, k) for n, k in params.items())
            + struct.pack("<i", len(techniques)) + passes)
    return b"MGFX" + bytes([10, 0]) + struct.pack("<I", zlib.crc32(body)) + body + b"MGFX"


def main():
    texts = read_sources()
    check_effects(texts)
    for name in sorted(collect_names(texts)):
        folder, base = name.split("\\")[0], name.split("\\")[-1]
        if folder == "shaders":
            effect = mgfx(base)
            data = xnb(["EffectReader"], struct.pack("<i", len(effect)) + effect)
        elif folder == "fonts":
            data = font()
        elif folder == "models":
            data = model(mgfx("model"))
        else:
            data = xnb(["Texture2DReader"], texture_body(*texture_size(name)))
        path = OUT / (name.replace("\\", "/") + ".xnb")
        path.parent.mkdir(parents=True, exist_ok=True)
        path.write_bytes(data)
        print(path.relative_to(ROOT))


if __name__ == "__main__":
    main()
