#!/usr/bin/env bash
# Attaches a stand-in for the Sync-Rite Plus panel (and the recorder behind it) where its USB serial port
# would be: socat makes a pair of pseudo-terminals, NordaLia's end linked at /dev/ttyUSB0, and
# stubs/DeviceStandIn answers at the other end. NordaLia must run with LD_PRELOAD=stubs/libptyfix.so
# (stubs/with-device.sh does that) so Mono can open a pseudo-terminal as a serial port.
#
#   stubs/device.sh [--link /dev/ttyUSB0] [stand-in options]   start (again) in the background
#   stubs/device.sh stop [--link /dev/ttyUSB0]                   stop it
#   stand-in options: --volts V --amps A --max-current A --rate SPS|stopped --password NAME --locked
#                     --no-panel --no-sensor --starts N --clock-offset SECONDS --quiet
#
# The stand-in's own end is $DEVICE_END (default $DEVICE_STATE_DIR/<link name>/device); its log, socat's
# log and the pids are in $DEVICE_STATE_DIR/<link name>/ (default /tmp/nordalia-device/ttyUSB0/).
set -euo pipefail

here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
action=start
if [ "${1:-}" = stop ]; then action=stop; shift; fi
link=/dev/ttyUSB0
args=()
while [ $# -gt 0 ]; do
    case "$1" in
        --link) link="$2"; shift 2 ;;
        --link=*) link="${1#--link=}"; shift ;;
        *) args+=("$1"); shift ;;
    esac
done
state="${DEVICE_STATE_DIR:-/tmp/nordalia-device}/$(basename "$link")"
DEVICE_END="${DEVICE_END:-$state/device}"
exe="$here/DeviceStandIn/bin/Debug/net48/DeviceStandIn.exe"
mkdir -p "$state"
exec 9>"$state/lock"
flock 9   # one start or stop at a time per link (children get 9>&- so they do not hold it)

stop() {
    local f pid
    for f in standin socat; do
        if [ -f "$state/$f.pid" ]; then
            pid="$(cat "$state/$f.pid")"
            kill "$pid" 2>/dev/null || true
            for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
            kill -9 "$pid" 2>/dev/null || true
            if [ "$(cat "$state/$f.pid" 2>/dev/null)" = "$pid" ]; then rm -f "$state/$f.pid"; fi
        fi
    done
    if [ -L "$link" ] && [ ! -e "$link" ]; then rm -f "$link"; fi   # left by a socat that was killed hard
}

if [ "$action" = stop ]; then stop; exit 0; fi

# build what is missing or stale
if [ ! -f "$here/libptyfix.so" ] || [ "$here/ptyfix.c" -nt "$here/libptyfix.so" ]; then
    gcc -shared -fPIC -o "$here/libptyfix.so" "$here/ptyfix.c" -ldl
fi
if [ ! -f "$exe" ] || [ -n "$(find "$here/DeviceStandIn" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$exe")" ]; then
    if ! dotnet build "$here/DeviceStandIn/DeviceStandIn.csproj" >"$state/build.log" 2>&1 9>&-; then
        grep -E 'error|Error' "$state/build.log" | head -20 >&2
        echo "device.sh: building the stand-in failed, see $state/build.log" >&2
        exit 1
    fi
fi

stop
mkdir -p "$(dirname "$DEVICE_END")"
rm -f "$DEVICE_END"
if [ -e "$link" ] && [ ! -L "$link" ]; then echo "device.sh: $link exists and is not a link" >&2; exit 1; fi
rm -f "$link"

socat -d pty,raw,echo=0,link="$link" pty,raw,echo=0,link="$DEVICE_END" >"$state/socat.log" 2>&1 9>&- &
echo $! >"$state/socat.pid"
for _ in $(seq 50); do [ -e "$link" ] && [ -e "$DEVICE_END" ] && break; sleep 0.1; done
if [ ! -e "$link" ] || [ ! -e "$DEVICE_END" ]; then
    cat "$state/socat.log" >&2; stop
    echo "device.sh: socat did not make $link and $DEVICE_END" >&2; exit 1
fi

mono "$exe" --port "$DEVICE_END" "${args[@]}" >"$state/device.log" 2>&1 9>&- &
echo $! >"$state/standin.pid"
for _ in $(seq 100); do grep -q "ready on" "$state/device.log" 2>/dev/null && break; kill -0 "$(cat "$state/standin.pid")" 2>/dev/null || break; sleep 0.1; done
if ! grep -q "ready on" "$state/device.log"; then
    cat "$state/device.log" >&2; stop
    echo "device.sh: the stand-in did not start" >&2; exit 1
fi
echo "device.sh: stand-in attached at $link (log $state/device.log)"
