#!/usr/bin/env bash
# Starts the device stand-in on 127.0.0.1 and then the program under Mono
# (under xvfb-run -a where there is no display). The stand-in is stopped when the program exits.
# STANDIN_PORT (default 5020) is the TCP port of the stand-in; a saved TCP connection
# "127.0.0.1,<port>" in the program's connection list reaches it. STANDIN_ARGS: more arguments
# of the stand-in (register files "-f FILE", "-v", "key=value" lines; see stubs/DeviceStandIn).
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
port="${STANDIN_PORT:-5020}"
dotnet build stubs/Stubs.slnx -c Debug -v q -nologo || exit 1
dotnet build src/VK_UTSW_Ver8.csproj -c Debug -v q -nologo || exit 1
# Mono's SerialPort opens a pty (serial line, modem) only with the modem-line shim preloaded.
mkdir -p stubs/ptyshim/bin
gcc -shared -fPIC -O2 -o stubs/ptyshim/bin/libptyshim.so stubs/ptyshim/ptyshim.c -ldl || exit 1
export LD_PRELOAD="$PWD/stubs/ptyshim/bin/libptyshim.so"
standin=stubs/DeviceStandIn/bin/Debug/net48/DeviceStandIn.exe
pid=
if [ -f "$standin" ]; then
    log=$(mktemp /tmp/standin.XXXXXX.log)
    mono "$standin" "$port" ${STANDIN_ARGS:-} >"$log" 2>&1 &
    pid=$!
    trap 'kill "$pid" 2>/dev/null; rm -f "$log"' EXIT
    # its first line is "listening on 127.0.0.1:<port>"
    for i in $(seq 50); do
        grep -q '^listening on' "$log" && break
        kill -0 "$pid" 2>/dev/null || break
        sleep 0.2
    done
    head -n 1 "$log"
else
    echo "device stand-in not built (stubs/DeviceStandIn): starting the program alone" >&2
fi
exe=src/bin/Debug/net48/VK_UTSW_Ver8.exe
if [ -n "${DISPLAY:-}" ]; then
    mono "$exe" "$@"
else
    xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
fi
