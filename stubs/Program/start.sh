#!/usr/bin/env bash
# Starts LANTAFEN.exe as on the instrument, with the stand-ins: copies the program to RUN/app
# (its profiles and databases stay there between runs), writes the settings that point it at the
# stand-ins (the remote link COM1, the virtual bath's port and rate, the address of this
# machine for the heat source stored on first start, and the sample transmitters stored into an
# empty transducer library), starts the remote link (a socat pty pair:
# the program opens RUN/COM1, a remote controller uses RUN/remote), then the program under Xvfb
# (or on $DISPLAY when set) with MONO_IOMAP=all.
#   usage: stubs/Program/start.sh [RUN]   RUN defaults to /tmp/lantafen
#   remote command:  socat - RUN/remote,raw,echo=0   then type e.g. TDAT:COUN:SE? and Enter
# The program's bin folder is LANTAFEN/bin/Debug/net48 (built when missing) or $LANTAFEN_BIN.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/../.." && pwd)
run=${1:-/tmp/lantafen}
bin=${LANTAFEN_BIN:-$root/LANTAFEN/bin/Debug/net48}
[ -f "$bin/LANTAFEN.exe" ] || dotnet build "$root/LANTAFEN/LANTAFEN.csproj"

mkdir -p "$run/app/Profiles/Config"
cp -r "$bin/." "$run/app/"
printf '[SerialPort]\nPortName=%s\n' "$run/COM1" > "$run/app/Profiles/Config/Serialport.config"
printf '[VirtualBath]\nPort=%s\nRate=%s\nAddress=127.0.0.1\n' "${BATH_PORT:-5100}" "${BATH_RATE:-1}" > "$run/app/Profiles/Config/VirtualBath.config"
printf '[Transducers]\nList=TT-200,TX-001,Current,0,200,4,20;TT-260,TX-002,Current,-40,260,4,20\n' > "$run/app/Profiles/Config/Transducers.config"

# Mono 6.8's SerialPort sets DTR/RTS on open, which a pty refuses (ENOTTY): as stubs/Updater/start.sh,
# this Mono config maps that call to a harmless one of the same library, for this run only.
sed 's|</configuration>|\t<dllmap dll="MonoPosixHelper" target="$mono_libdir/libMonoPosixHelper.so" os="!windows">\n\t\t<dllentry dll="libMonoPosixHelper.so" name="set_signal" target="is_baud_rate_legal"/>\n\t</dllmap>\n</configuration>|' \
    /etc/mono/config > "$run/mono.config"

rm -f "$run/COM1" "$run/remote"
socat pty,raw,echo=0,link="$run/COM1" pty,raw,echo=0,link="$run/remote" &
socat_pid=$!
trap 'kill $socat_pid 2>/dev/null || true' EXIT
for _ in $(seq 50); do [ -e "$run/COM1" ] && [ -e "$run/remote" ] && break; sleep 0.1; done

cd "$run/app"
export MONO_IOMAP=all MONO_CONFIG="$run/mono.config"
if [ -n "${DISPLAY:-}" ]; then
    mono LANTAFEN.exe
else
    xvfb-run -a -s "-screen 0 1280x800x24" mono LANTAFEN.exe
fi
