#!/usr/bin/env bash
# Runs App.Updater.exe on the sample service package as on the instrument: lays out a run folder
# (the package with its generated binary images, the instrument's application folder, the
# update-info file), starts the devices behind COM0 (a socat pty pair, COM0 being a link to one
# end in the working folder, and device.py on the other), then the updater under Xvfb (or on
# $DISPLAY when set) with MONO_IOMAP=all. What the devices received is in RUN/device.
#   usage: stubs/Updater/start.sh [RUN [INFO]]   RUN defaults to /tmp/lantafen-updater, INFO (an
#          update-info file in which @RUN@ stands for the run folder) to stubs/Updater/update.info
# The updater's bin folder is App.Updater/bin/Debug/net48 (built when missing) or $UPDATER_BIN.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/../.." && pwd)
run=${1:-/tmp/lantafen-updater}
info=$(cd "$(dirname "${2:-$here/update.info}")" && pwd)/$(basename "${2:-$here/update.info}")
bin=${UPDATER_BIN:-$root/App.Updater/bin/Debug/net48}
[ -f "$bin/App.Updater.exe" ] || dotnet build "$root/App.Updater/App.Updater.csproj"

rm -rf "$run"
mkdir -p "$run/startup/Profiles" "$run/startup/Profile" "$run/device"
cp -r "$here/package" "$run/package"
sed "s|@RUN@|$run|g" "$info" > "$run/update.info"

# The binary images (pedestal and LPC1549 firmware, logo) are made, not kept.
python3 "$here/make_images.py" "$run/package"

# The instrument: its serial number, host profile and a file the package deletes.
printf '[Host]\nSerialNumber=LTF240123\n' > "$run/startup/Profile/Host.config"
printf '[Host]\nCategory=UniversalVersion\n' > "$run/startup/Profiles/LANTAFEN.Host"
echo "obsolete" > "$run/startup/Obsolete.txt"
# The logo goes to \FlashDisk, which MONO_IOMAP makes /FlashDisk; without it the logo is skipped.
mkdir -p /FlashDisk 2>/dev/null || echo "no /FlashDisk: the logo is not copied"
# The program's application, when built, is the package's application and starts after the update.
if [ -f "$root/LANTAFEN/bin/Debug/net48/LANTAFEN.exe" ]; then
    cp -r "$root/LANTAFEN/bin/Debug/net48/." "$run/package/Application/"
fi

# Mono 6.8's SerialPort sets DTR/RTS on open, which a pty refuses (ENOTTY): this Mono config maps
# that call to a harmless one of the same library, for this run only.
sed 's|</configuration>|\t<dllmap dll="MonoPosixHelper" target="$mono_libdir/libMonoPosixHelper.so" os="!windows">\n\t\t<dllentry dll="libMonoPosixHelper.so" name="set_signal" target="is_baud_rate_legal"/>\n\t</dllmap>\n</configuration>|' \
    /etc/mono/config > "$run/mono.config"

socat pty,raw,echo=0,link="$run/COM0" pty,raw,echo=0,link="$run/device/port" &
socat_pid=$!
for _ in $(seq 50); do [ -e "$run/device/port" ] && [ -e "$run/COM0" ] && break; sleep 0.1; done
python3 "$here/device.py" "$run/device/port" "$run/update.info" "$run/device" &
device_pid=$!
trap 'kill $device_pid $socat_pid 2>/dev/null || true' EXIT

cd "$run"
export MONO_IOMAP=all MONO_CONFIG="$run/mono.config"
status=0
if [ -n "${DISPLAY:-}" ]; then
    mono "$bin/App.Updater.exe" "$run/update.info" || status=$?
else
    xvfb-run -a -s "-screen 0 1280x800x24" mono "$bin/App.Updater.exe" "$run/update.info" || status=$?
fi

echo "== App.Updater exited ($status); the devices' log ($run/device/device.log):"
cat "$run/device/device.log" 2>/dev/null || true
echo "== update log: $run/startup/UpdateLog/Update.log; update time:"
cat "$run/startup/Profiles/UpdateTime.inf" 2>/dev/null || echo "(no UpdateTime.inf)"
[ -f "$run/startup/LANTAFEN.exe" ] || echo "LANTAFEN.exe is not in $run/startup: there was none to start"
