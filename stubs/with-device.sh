#!/usr/bin/env bash
# Runs a command with the Sync-Rite Plus stand-in attached (stubs/device.sh) and LD_PRELOAD set to
# stubs/libptyfix.so, stops the stand-in afterwards and exits with the command's code.
#
#   stubs/with-device.sh [DEVICE-OPTIONS --] CMD...
#   stubs/with-device.sh mono bin/Debug/net48/NordaLia.exe
#   stubs/with-device.sh --no-panel --volts 300 -- xvfb-run -a dotnet test
#
# DEVICE-OPTIONS go to device.sh (--link PATH and the stand-in's options). CMD sees DEVICE_LINK, the port
# NordaLia should open, and DEVICE_LOG, the stand-in's log.
set -uo pipefail

here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
dev=()
if [[ "${1:-}" == --* ]]; then
    while [ $# -gt 0 ] && [ "$1" != -- ]; do dev+=("$1"); shift; done
    if [ $# -eq 0 ]; then echo "with-device.sh: device options must end with --" >&2; exit 2; fi
    shift
fi
if [ $# -eq 0 ]; then echo "usage: with-device.sh [DEVICE-OPTIONS --] CMD..." >&2; exit 2; fi

link=/dev/ttyUSB0
for ((i = 0; i < ${#dev[@]}; i++)); do
    case "${dev[i]}" in
        --link) link="${dev[i + 1]:-$link}" ;;
        --link=*) link="${dev[i]#--link=}" ;;
    esac
done

"$here/device.sh" "${dev[@]}" >&2 || exit $?
trap '"$here/device.sh" stop --link "$link"' EXIT
trap 'exit 130' INT
trap 'exit 143' TERM

export DEVICE_LINK="$link"
export DEVICE_LOG="${DEVICE_STATE_DIR:-/tmp/nordalia-device}/$(basename "$link")/device.log"
export LD_PRELOAD="$here/libptyfix.so${LD_PRELOAD:+:$LD_PRELOAD}"
"$@"
