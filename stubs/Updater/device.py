#!/usr/bin/env python3
"""Stand-in for the devices App.Updater flashes over COM0 (115200 8N1): the power board (CPPI
address 1: running mode, flash erase and hex-record write, pedestal link), the junction modules
(CPPI address 1-4, then their raw bootloader), the pedestals (CPPI address 12-14, then their ASCII
bootloader) and the LPC1549 bootloader. They share one serial line; this program answers on one end
of a socat pty pair whose other end is the port the updater opens.

The installed versions come from the [Versions] section of the update-info file. What the
updater writes is kept in the store folder: power-board.hex (the records of the last factory-mode
session), junction-N.txt (TI-TXT), pedestal-N.bin, lpc1549.bin, and device.log (one line per
command). A module that was flashed answers its version from the written image.

usage: device.py PORT INFO_FILE STORE_DIR
"""
import configparser
import os
import select
import sys
import time
import tty

HEADER = bytes([0x55, 0xAA, 0x5A, 0xA5])
END = bytes([0xA5, 0x5A, 0xAA, 0x55])
FACTORY, USER = 0x46, 0x55
FPGA_START, FLASH_END = 0x200000, 0x400000
IDLE = 0.3  # seconds without data that end a raw image


def crc16_ccitt_false(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b << 8
        for _ in range(8):
            crc = ((crc << 1) ^ 0x1021) & 0xFFFF if crc & 0x8000 else (crc << 1) & 0xFFFF
    return crc


def cppi_frame(address, code, block=b"", status=0):
    body = HEADER + bytes([address, code >> 8, code & 0xFF, status, len(block) >> 8, len(block) & 0xFF]) + block
    crc = crc16_ccitt_false(body)
    return body + bytes([crc >> 8, crc & 0xFF]) + END


def version_in(image, tag):
    """The text from tag up to the first NUL in image, or None."""
    at = image.find(tag)
    if at < 0:
        return None
    end = image.find(b"\0", at)
    return image[at:end if end >= 0 else len(image)].decode("ascii", "replace")


def checked_part(image):
    """The bytes the loaders sum: the first 255 and everything from 0x1100 on."""
    return image[:255] + image[0x1100:]


def byte_sum(image):
    return sum(checked_part(image)) & 0xFFFF


def word_sum(image):
    data = checked_part(image)
    total = 0
    for i in range(0, len(data), 2):
        total += (data[i] << 8) | (data[i + 1] if i + 1 < len(data) else 0)
    return total & 0xFFFF


class Device:
    def __init__(self, fd, info_file, store):
        self.fd, self.store = fd, store
        info = configparser.RawConfigParser(strict=False)
        info.read(info_file, encoding="utf-8-sig")
        versions = info["Versions"] if info.has_section("Versions") else {}
        # address -> firmware version text; a module without hardware version is not fitted
        self.versions = {}
        for n in range(1, 5):
            if versions.get("JunctionModule%dHWVersion" % n, "").strip():
                self.versions[n] = versions.get("JunctionModule%dFWVersion" % n, "").strip()
        for n in range(1, 4):
            if versions.get("Pedestal%dHWVersion" % n, "").strip():
                self.versions[11 + n] = versions.get("Pedestal%dFWVersion" % n, "").strip()
        self.mode = USER
        self.erased = []
        self.records = []
        self.pedestal_link = False
        self.loader = None      # None, ("junction", n), ("pedestal", n) or ("lpc1549", 0)
        self.flash = {}         # junction bootloader: address -> byte
        self.image = None       # bytearray while a raw image comes in
        self.last_data = 0.0
        self.buffer = bytearray()

    def log(self, text):
        with open(os.path.join(self.store, "device.log"), "a") as f:
            f.write("%s %s\n" % (time.strftime("%H:%M:%S"), text))

    def send(self, data):
        os.write(self.fd, data)

    def run(self):
        while True:
            ready, _, _ = select.select([self.fd], [], [], 0.05)
            if ready:
                try:
                    data = os.read(self.fd, 4096)
                except OSError:
                    data = b""
                if not data:
                    time.sleep(0.05)
                    continue
                self.last_data = time.time()
                if self.image is not None:
                    self.image += data
                    continue
                self.buffer += data
                self.parse()
            elif self.image and time.time() - self.last_data > IDLE:
                self.image_done()

    # ---- framing ----

    def parse(self):
        buf = self.buffer
        while buf:
            if buf[0] == 0x55 and (len(buf) < 2 or buf[1] == 0xAA):
                if len(buf) < 10:
                    return
                total = ((buf[8] << 8) | buf[9]) + 16
                if len(buf) < total:
                    return
                self.cppi(bytes(buf[:total]))
                del buf[:total]
            elif buf[0] == 0x80:
                if len(buf) < 4:
                    return
                total = buf[2] + 5
                if buf[1] != 0x7F or (buf[3] ^ buf[2]) != 0xFF:
                    del buf[0]
                    continue
                if len(buf) < total:
                    return
                self.junction_loader(bytes(buf[:total]))
                del buf[:total]
            elif 0x20 <= buf[0] < 0x7F:
                end = buf.find(b"\r\n")
                if end < 0:
                    return
                self.ascii(buf[:end].decode("ascii", "replace"))
                del buf[:end + 2]
                if self.image is not None:
                    self.image += buf
                    buf.clear()
            else:
                del buf[0]

    # ---- CPPI: power board and module application firmware ----

    def cppi(self, frame):
        address, code, length = frame[4], (frame[5] << 8) | frame[6], (frame[8] << 8) | frame[9]
        block = frame[10:10 + length]
        crc = (frame[10 + length] << 8) | frame[11 + length]
        if frame[-4:] != END or crc != crc16_ccitt_false(frame[:10 + length]):
            self.log("CPPI frame with bad CRC or end, dropped")
            return
        if code == 6 or code == 999:
            self.module(address, code)
            return
        if address != 1:
            return
        status, reply = 0, b""
        if code == 900:
            reply = bytes([self.mode])
        elif code == 901 and block:
            if block[0] == FACTORY and self.mode != FACTORY:
                self.erased, self.records = [], []
            self.mode = block[0] if block[0] in (FACTORY, USER) else self.mode
            self.log("power board: mode %s" % ("factory" if self.mode == FACTORY else "user"))
        elif code == 902 and len(block) == 8:
            start, count = int.from_bytes(block[:4], "big"), int.from_bytes(block[4:], "big")
            if self.mode != FACTORY or start < FPGA_START or start + count > FLASH_END or start % 0x10000 or count % 0x10000:
                status = 1
            else:
                self.erased.append((start, count))
            self.log("power board: erase 0x%06X+0x%X %s" % (start, count, "ok" if status == 0 else "refused"))
        elif code == 903:
            records = [":" + r for r in block.decode("ascii", "replace").split(":") if r]
            if self.mode != FACTORY or not self.erased or not all(self.record_ok(r) for r in records):
                status = 1
                self.log("power board: %d records refused" % len(records))
            else:
                self.records += records
                self.log("power board: %d records written (%d in all)" % (len(records), len(self.records)))
                with open(os.path.join(self.store, "power-board.hex"), "w") as f:
                    f.write("\n".join(self.records) + "\n")
        elif code == 519 and block:
            self.pedestal_link = block[0] == 1
            self.log("power board: pedestal link %s" % ("on" if self.pedestal_link else "off"))
        else:
            status = 1
        self.send(cppi_frame(address, code, reply, status))

    @staticmethod
    def record_ok(record):
        """A record is ':', a type digit, then hex bytes that sum to 0 (mod 256)."""
        try:
            data = bytes.fromhex(record[2:])
        except ValueError:
            return False
        return len(data) > 0 and sum(data) & 0xFF == 0

    def module(self, address, code):
        if address not in self.versions:
            return
        if code == 999:
            self.loader = ("junction", address) if address <= 4 else ("pedestal", address)
            self.flash = {}
            self.log("module %d: reset into its bootloader" % address)
            self.send(cppi_frame(address, code))
        else:
            self.send(cppi_frame(address, code, self.versions[address].encode("ascii")))

    # ---- junction module bootloader (raw frames with an XOR check byte) ----

    def junction_loader(self, frame):
        if not self.loader or self.loader[0] != "junction":
            return
        n = self.loader[1]
        check = 0
        for b in frame[:-1]:
            check ^= b
        command = frame[4:6]
        if check != frame[-1]:
            self.log("junction %d: frame with bad check byte" % n)
            self.send(self.junction_reply(command, 0x00))
        elif command == b"\x22\x45":
            self.send(bytes([0x80, 0x7F, 0x08, 0xF7, 0x10]) + b"UPDATE" + bytes([0x00]))
        elif command == b"\x3a\x69":
            self.flash = {}
            self.log("junction %d: chip erased" % n)
            self.send(self.junction_reply(command, 0x30))
        elif command == b"\x4d\xa5":
            address = frame[6] | (frame[7] << 8)
            for i, b in enumerate(frame[8:-1]):
                self.flash[address + i] = b
            self.send(self.junction_reply(command, 0x40))
        elif command == b"\xe5\xc6":
            self.junction_run(n)
            self.send(self.junction_reply(command, 0x70))

    @staticmethod
    def junction_reply(command, ack):
        reply = bytearray([0x80, 0x7F, 0x07, 0xF8, 0x10]) + command + bytes([0, 0, 0, ack, 0])
        for b in reply[:-1]:
            reply[-1] ^= b
        return bytes(reply)

    def junction_run(self, n):
        """Starts the written image: keeps it as TI-TXT and takes its version."""
        lines, count, prev = [], 0, None
        for address in sorted(self.flash):
            if prev is None or address != prev + 1:
                lines.append("@%04X" % address)
                count = 0
            if count % 16 == 0:
                lines.append("")
            lines[-1] += "%02X " % self.flash[address]
            count, prev = count + 1, address
        with open(os.path.join(self.store, "junction-%d.txt" % n), "w") as f:
            f.write("\n".join(line.rstrip() for line in lines) + "\nq\n")
        image = bytes(self.flash[a] for a in sorted(self.flash))
        version = version_in(image, b"LANTAFEN-M")
        if version:
            self.versions[n] = version
        self.log("junction %d: %d bytes written, runs %s" % (n, len(image), self.versions[n]))
        self.loader = None

    # ---- ASCII bootloaders: pedestals (after a CPPI reset) and the LPC1549 ----

    def ascii(self, line):
        if line == "Update":
            if not self.loader or self.loader[0] != "lpc1549":
                self.log("lpc1549: bootloader entered by command")
            self.loader = ("lpc1549", 0)
            self.send(b"!")
        elif not self.loader or self.loader[0] == "junction":
            return
        elif line == "?":
            name = "Pedestal" if self.loader[0] == "pedestal" else "LPC1549"
            self.send(("%s Bootloader V01.00\r\n" % name).encode("ascii"))
        elif line == "#":
            self.log("%s %d: chip erased" % self.loader)
            self.image = bytearray()
            self.send(b"Chip erased #\r\n")

    def image_done(self):
        kind, n = self.loader
        image, self.image = bytes(self.image), None
        name = "pedestal-%d.bin" % n if kind == "pedestal" else "lpc1549.bin"
        with open(os.path.join(self.store, name), "wb") as f:
            f.write(image)
        total = byte_sum(image) if kind == "pedestal" else word_sum(image)
        if kind == "pedestal":
            version = version_in(image, b"LANTAFEN-M")
            if version:
                self.versions[n] = version
        self.log("%s %d: %d bytes written, sum 0x%04X" % (kind, n, len(image), total))
        self.loader = None
        self.send(bytes([0x00, 0xAA, 0x55, total >> 8, total & 0xFF, 0x55, 0xAA]))


def main():
    if len(sys.argv) != 4:
        sys.exit(__doc__)
    port, info_file, store = sys.argv[1:]
    os.makedirs(store, exist_ok=True)
    fd = os.open(port, os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd)
    Device(fd, info_file, store).run()


if __name__ == "__main__":
    main()
