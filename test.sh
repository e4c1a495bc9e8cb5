#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, runs the tests under Mono and Xvfb,
# and prints one plain line: N passed, N failed. Exits with the runner's code.
set -u
cd "$(dirname "$0")"
dotnet build stubs/Stubs.slnx -c Debug -v q -nologo || exit 1
dotnet build tests/VK_UTSW_Ver8.Tests/VK_UTSW_Ver8.Tests.csproj -c Debug -v q -nologo || exit 1
# Mono's SerialPort opens the fake modem's pty only with the modem-line shim preloaded.
mkdir -p stubs/ptyshim/bin
gcc -shared -fPIC -O2 -o stubs/ptyshim/bin/libptyshim.so stubs/ptyshim/ptyshim.c -ldl || exit 1
out=tests/VK_UTSW_Ver8.Tests/bin/Debug/net48
xml=$(mktemp /tmp/vk_tests.XXXXXX.xml)
export MONO_IOMAP=all
xvfb-run -a -s "-screen 0 1600x1000x24" env LD_PRELOAD="$PWD/stubs/ptyshim/bin/libptyshim.so" mono "$out/xunit.console.exe" "$out/VK_UTSW_Ver8.Tests.dll" \
    -noshadow -parallel none -xml "$xml" "$@"
rc=$?
python3 - "$xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    asm = ET.parse(sys.argv[1]).getroot().findall('assembly')
except Exception:
    asm = []
p = sum(int(a.get('passed', 0)) for a in asm)
f = sum(int(a.get('failed', 0)) for a in asm)
s = sum(int(a.get('skipped', 0)) for a in asm)
print(f"{p} passed, {f} failed, {s} skipped")
PY
exit $rc
