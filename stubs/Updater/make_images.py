#!/usr/bin/env python3
"""Adds the binary files of the sample service package (stubs/Updater/package) to a copy of it:
Pedestal/PD_V01.03.bin and LPC1549/CB_V02.01.bin, firmware images of 6144 bytes carrying their
firmware and hardware versions as text (the loaders' checks skip bytes 255 to 0x10FF, so an image
has at least 0x1100 bytes), and Logo/logo.bmp.

usage: make_images.py PACKAGE_DIR
"""
import os
import struct
import sys


def image(versions, size=6144):
    data = bytearray((i * 7 + 3) & 0xFF for i in range(size))
    data[0x200:0x200 + len(versions)] = versions
    return bytes(data)


def bitmap(w, h):
    pixels = b"".join(bytes((x * 4, y * 8, 160)) for y in range(h) for x in range(w))
    header = struct.pack("<IHHIIiiHHIIiiII", 54 + len(pixels), 0, 0, 54, 40, w, h, 1, 24, 0, len(pixels), 2835, 2835, 0, 0)
    return b"BM" + header + pixels


def main():
    if len(sys.argv) != 2:
        sys.exit(__doc__)
    package = sys.argv[1]
    files = {
        ("Pedestal", "PD_V01.03.bin"): image(b"LANTAFEN-M3 V01.03\0LANTAFEN-M3 V01.00.00.01\0"),
        ("LPC1549", "CB_V02.01.bin"): image(b"LTF-CB V02.01\0LTF-CB V01.00.00.01\0"),
        ("Logo", "logo.bmp"): bitmap(64, 32),
    }
    for (folder, name), data in files.items():
        os.makedirs(os.path.join(package, folder), exist_ok=True)
        with open(os.path.join(package, folder, name), "wb") as f:
            f.write(data)


if __name__ == "__main__":
    main()
