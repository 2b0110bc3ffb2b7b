#!/usr/bin/env bash
# Builds the program and its tests and runs the tests under Mono and Xvfb, installing first what
# a clean Debian machine lacks. Usage: bash tests/run.sh
set -euo pipefail
cd "$(dirname "$0")/.."
need=()
for pkg in mono-complete xvfb xauth fonts-dejavu-core dovecot-imapd gcc libc6-dev; do
    dpkg -s "$pkg" >/dev/null 2>&1 || need+=("$pkg")
done
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
dotnet build tests/PSTConverterWizard.Tests.csproj -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
home=$(mktemp -d)
# libgdiplus's calls go through one lock (see tests/gdiplus-lock.c for what that avoids).
nm -D --defined-only /usr/lib/libgdiplus.so.0 | awk '$2 == "T" && $3 ~ /^Gdip/ { print "LOCKED(" $3 ")" }' > "$home/gdiplus-names.h"
gcc -shared -fPIC -o "$home/libgdiplus-lock.so" -DNAMES="\"$home/gdiplus-names.h\"" tests/gdiplus-lock.c \
    -Wl,--no-as-needed -L/usr/lib -l:libgdiplus.so.0 -ldl -lpthread
sed "s#target=\"libgdiplus.so.0\"#target=\"$home/libgdiplus-lock.so\"#" /etc/mono/config > "$home/mono.config"
grep -q libgdiplus-lock "$home/mono.config"
export PATH="$PWD/stubs/bin:$PATH" MONO_IOMAP=all STUB_OPEN_LOG="$home/stub-open.log" IMAP_TEST_PORT=10143 MONO_CONFIG="$home/mono.config"
imap=$(bash tests/imap.sh "$IMAP_TEST_PORT")
trap 'kill "$(cat "$imap/run/master.pid")" 2>/dev/null' EXIT
status=0
HOME="$home" xvfb-run -a -s "-screen 0 1280x900x24" mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/PSTConverterWizard.Tests.dll -noshadow -xml "$home/results.xml" || status=$?
if [ -f "$home/results.xml" ]; then
    python3 - "$home/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
fi
exit $status
