#!/usr/bin/env python3
"""Writes the blank sound placeholders under Content/ (the game's real music and XACT project are missing).

Nothing in them is heard: every file holds silence, and only what the code needs to run.

- Content/music/<name>.xnb + <name>.ogg for every Content.Load<Song> name: a Song XNB (MonoGame's
  SongReader: the Ogg file's name beside it, then its duration as an Int32 object) and one second of
  silent Ogg Vorbis, written by sox (Debian: apt-get install -y sox libsox-fmt-base).
- Content/soundeffects/sounds.xgs, Wave Bank.xwb, Sound Bank.xsb (the paths SoundControl passes to
  AudioEngine, WaveBank and SoundBank; MonoGame opens them relative to the executable's folder):
  the settings hold the categories Global and Default plus the cue variables; the wave bank one
  0.1 s silent 16-bit PCM wave; the sound bank one simple cue per name, all on that wave.

Cue names, variables, categories and paths are collected from src/ (SoundControl.cs and the callers
of ISoundInterface), not listed by hand. Layouts follow MonoGame 3.8.3's readers (AudioEngine,
WaveBank, SoundBank, XactSound, ContentReader, SongReader). Run from anywhere: python3
tools/make_sound_placeholders.py; it rewrites the files in place.
"""

import re
import struct
import subprocess
from pathlib import Path

ROOT = Path(__file__).resolve().parent.parent
SRC = ROOT / "src"

RATE = 22050
WAVE_SAMPLES = RATE // 10
SONG_SECONDS = 1
VOLUME_0DB = 180  # XACT's volume byte for 0 dB


def source(name):
    return (SRC / name).read_text(encoding="utf-8-sig")


def all_sources():
    return "\n".join(p.read_text(encoding="utf-8-sig") for p in sorted(SRC.glob("*.cs")))


def cue_names():
    """Every cue name SoundControl can ask the sound bank for."""
    sc = source("SoundControl.cs")
    names = re.findall(r'(?:GetCue|Play2DCue|Play2DEngine|Play2DSW)\(\s*"([^"]+)"\s*[,)]', sc)

    # Interjections: GetCueName's base names, each with the three speakers' suffixes.
    body = sc[sc.index("String GetCueName("):]
    body = body[:body.index("return s;")]
    bases = re.findall(r's = "([^"]+)";', body)
    speakers = re.findall(r'GetCueName\(.*?\)\s*\+\s*"([^"]+)"', sc)
    names += [b + s for b in bases for s in speakers]

    # Mission stories: prefix + (missionNo + 1), for every mission number the callers pass: the
    # story missions 0..15 (MenuManager steps currentMission up only while it is below 15) and the
    # literal ones (16 for the end of the story; a negative number plays "shop", collected above).
    prefix = re.search(r'GetCue\("([^"]+)"\s*\+\s*\(missionNo \+ 1\)\)', sc).group(1)
    code = all_sources()
    numbers = [int(n) for n in re.findall(r"PlayMissionStory\((-?\d+)\)", code)]
    numbers += [int(n) for n in re.findall(r"currentMission < (\d+)", source("MenuManager.cs"))]
    names += [prefix + str(m + 1) for m in range(max(numbers) + 1)]

    return list(dict.fromkeys(names))


def cue_variables():
    """The variables the code sets on cues, plus the two MonoGame's Cue.Apply3D writes."""
    code = all_sources()
    names = re.findall(r'(?:SetVariable|GetVariable)\("([^"]+)"', code)
    return list(dict.fromkeys(["Distance", "OrientationAngle"] + names))


def categories():
    found = re.findall(r'GetCategory\("([^"]+)"', all_sources())
    return list(dict.fromkeys(["Global", "Default"] + found))


def xact_paths():
    sc = source("SoundControl.cs")
    def path(cls):
        p = re.search(r'new %s\([^"]*@"([^"]+)"\)' % cls, sc).group(1)
        return ROOT / p.replace("\\", "/")
    return path("AudioEngine"), path("WaveBank"), path("SoundBank")


def song_names():
    return re.findall(r'Load<Song>\(@"([^"]+)"\)', all_sources())


# --- XACT -----------------------------------------------------------------------------------

def settings_file(cats, variables):
    """XGS as AudioEngine reads it: header, categories, variables, then the two name tables."""
    header_size = 4 + 2 * 3 + 4 * 2 + 1 + 2 * 7 + 4 * 11
    cats_offset = header_size
    vars_offset = cats_offset + 10 * len(cats)
    cat_names_offset = vars_offset + 13 * len(variables)
    cat_names = b"".join(c.encode("ascii") + b"\0" for c in cats)
    var_names_offset = cat_names_offset + len(cat_names)
    var_names = b"".join(v.encode("ascii") + b"\0" for v in variables)

    out = b"XGSF" + struct.pack("<HHHIIB", 46, 42, 0, 0, 0, 1)
    out += struct.pack("<7H", len(cats), len(variables), 0, 0, 0, 0, 0)
    out += struct.pack("<11I", cats_offset, vars_offset, 0, 0, 0, 0,
                       cat_names_offset, var_names_offset, 0, 0, 0)
    for i, _ in enumerate(cats):
        # no instance limit (255), no fades, parent Global (none for Global itself), 0 dB, public
        out += struct.pack("<BHHBHBB", 255, 0, 0, 0, 0xFFFF if i == 0 else 0, VOLUME_0DB, 2)
    for v in variables:
        # cue instance (4) and public (1); Distance and OrientationAngle also reserved (8)
        flags, maximum = (13, 180.0) if v == "OrientationAngle" else (13, 1.0e6) if v == "Distance" else (5, 100.0)
        out += struct.pack("<Bfff", flags, 0.0, 0.0, maximum)
    return out + cat_names + var_names


def wave_bank_file(bank_name, samples):
    """XWB (version 46) as WaveBank reads it: one in-memory 16-bit mono PCM entry."""
    data = struct.pack("<%dh" % len(samples), *samples)
    bank_data_offset = 4 + 4 + 4 + 5 * 8
    bank_data_size = 4 + 4 + 64 + 4 * 3
    meta_offset = bank_data_offset + bank_data_size
    meta_size = 24
    play_offset = meta_offset + meta_size
    play_offset += -play_offset % 4
    # segments: bank data, entry metadata, seek tables, entry names, wave data
    segments = [(bank_data_offset, bank_data_size), (meta_offset, meta_size), (0, 0), (0, 0), (play_offset, len(data))]
    out = b"WBND" + struct.pack("<ii", 46, 44)
    for offset, length in segments:
        out += struct.pack("<ii", offset, length)
    out += struct.pack("<ii", 0, 1) + bank_name.encode("ascii").ljust(64, b"\0")
    out += struct.pack("<iii", meta_size, 0, 4)
    # format: PCM codec 0, 1 channel, rate, block align 2, 16-bit
    fmt = (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)
    out += struct.pack("<IIiiii", len(samples) << 4, fmt, 0, len(data), 0, 0)
    out = out.ljust(play_offset, b"\0")
    return out + data


def sound_bank_file(wave_bank_name, cues):
    """XSB as SoundBank reads it: simple cues, each on one simple sound playing wave 0."""
    header_size = 4 + 2 * 3 + 4 * 2 + 1 + 2 * 4 + 1 + 2 * 3 + 4 * 10
    wave_banks_offset = header_size
    cue_names = b"".join(c.encode("ascii") + b"\0" for c in cues)
    names_offset = wave_banks_offset + 64
    cues_offset = names_offset + len(cue_names)
    sound_offset = cues_offset + 5 * len(cues)

    out = b"SDBK" + struct.pack("<HHHIIB", 46, 43, 0, 0, 0, 1)
    out += struct.pack("<HHHHBHHH", len(cues), 0, 0, len(cues), 1, 1, len(cue_names), 0)
    out += struct.pack("<10I", cues_offset, 0, names_offset, 0, 0, 0, wave_banks_offset, 0, 0, sound_offset)
    out += wave_bank_name.encode("ascii").ljust(64, b"\0")
    out += cue_names
    for _ in cues:
        out += struct.pack("<BI", 0, sound_offset)
    # simple sound: flags 0, category Default (1), 0 dB, pitch 0, priority 0, entry length,
    # track 0 of wave bank 0
    return out + struct.pack("<BHBhBHHB", 0, 1, VOLUME_0DB, 0, 0, 12, 0, 0)


# --- Songs ----------------------------------------------------------------------------------

def xnb_string(s):
    raw = s.encode("utf-8")
    n, prefix = len(raw), b""
    while n >= 0x80:
        prefix += bytes([n & 0x7F | 0x80])
        n >>= 7
    return prefix + bytes([n]) + raw


def song_xnb(ogg_name, duration_ms):
    """XNB for DesktopGL ('d'), version 5, uncompressed: readers SongReader and Int32Reader."""
    body = bytes([2])
    body += xnb_string("Microsoft.Xna.Framework.Content.SongReader, Microsoft.Xna.Framework") + struct.pack("<i", 0)
    body += xnb_string("Microsoft.Xna.Framework.Content.Int32Reader, Microsoft.Xna.Framework") + struct.pack("<i", 0)
    body += bytes([0])  # shared resources
    body += bytes([1]) + xnb_string(ogg_name) + bytes([2]) + struct.pack("<i", duration_ms)
    return b"XNBd" + bytes([5, 0]) + struct.pack("<i", 10 + len(body)) + body


def write_songs():
    for name in song_names():
        xnb = ROOT / "Content" / (name.replace("\\", "/") + ".xnb")
        ogg = xnb.with_suffix(".ogg")
        xnb.parent.mkdir(parents=True, exist_ok=True)
        # -R: repeatable output (fixed Ogg serial number)
        subprocess.run(["sox", "-R", "-n", "-r", str(RATE), "-c", "1", str(ogg), "trim", "0", str(SONG_SECONDS)], check=True)
        xnb.write_bytes(song_xnb(ogg.name, SONG_SECONDS * 1000))
        print(xnb.relative_to(ROOT), ogg.relative_to(ROOT))


def write_xact(samples):
    xgs, xwb, xsb = xact_paths()
    xgs.parent.mkdir(parents=True, exist_ok=True)
    cues = cue_names()
    xgs.write_bytes(settings_file(categories(), cue_variables()))
    xwb.write_bytes(wave_bank_file(xwb.stem, samples))
    xsb.write_bytes(sound_bank_file(xwb.stem, cues))
    for f in (xgs, xwb, xsb):
        print(f.relative_to(ROOT))
    print("%d cues: %s" % (len(cues), " ".join(cues)))


if __name__ == "__main__":
    write_songs()
    write_xact([0] * WAVE_SAMPLES)
