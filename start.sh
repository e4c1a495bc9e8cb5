#!/usr/bin/env bash
# Starts the device stand-in on 127.0.0.1 and then the program under Mono
# (under xvfb-run -a where there is no display). The stand-in is stopped when the program exits.
# STANDIN_PORT (default 5020) is the TCP port of the stand-in; a saved TCP connection
# "127.0.0.1,<port>" in the program's connection list reaches it.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
port="${STANDIN_PORT:-5020}"
dotnet build stubs/Stubs.slnx -c Debug -v q -nologo || exit 1
dotnet build src/VK_UTSW_Ver8.csproj -c Debug -v q -nologo || exit 1
standin=$(ls stubs/DeviceStandIn/bin/Debug/net48/*.exe 2>/dev/null | head -n 1)
pid=
if [ -n "$standin" ]; then
    mono "$standin" 127.0.0.1 "$port" &
    pid=$!
    trap 'kill "$pid" 2>/dev/null' EXIT
else
    echo "device stand-in not built (stubs/DeviceStandIn): starting the program alone" >&2
fi
exe=src/bin/Debug/net48/VK_UTSW_Ver8.exe
if [ -n "${DISPLAY:-}" ]; then
    mono "$exe" "$@"
else
    xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
fi
