#!/usr/bin/env bash
# Installs what is missing, builds Pelnenix and its tests, and runs the tests with the net48
# xunit console runner under Mono inside Xvfb. LANG=de_DE.UTF-8: the program parses and shows
# numbers with the German decimal comma.
set -eu
cd "$(dirname "$0")/.."
need=""
for p in mono:mono-complete xvfb-run:xvfb xauth:xauth socat:socat gcc:gcc; do
    command -v "${p%%:*}" >/dev/null || need="$need ${p#*:}"
done
if [ -n "$need" ]; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
fi
dotnet build tests/Pelnenix.Tests.csproj -nologo -v q
# The dialog tests talk to the stand-in transmitter over a pty (stubs/pty_ioctl.c).
mkdir -p stubs/bin
gcc -shared -fPIC -o stubs/bin/pty_ioctl.so stubs/pty_ioctl.c -ldl
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
LANG=de_DE.UTF-8 LD_PRELOAD=$PWD/stubs/bin/pty_ioctl.so xvfb-run -a mono "$runner" tests/bin/Debug/net48/Pelnenix.Tests.dll "$@"
