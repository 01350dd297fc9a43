#!/usr/bin/env bash
# Starts the stand-in ME17 transmitter on a socat pty pair whose other end is /dev/ttyUSB<N>
# (default 7), then the program with the pty ioctl library preloaded. Needs root (for /dev),
# socat, gcc, mono and a display (run it inside `xvfb-run -a` where there is none).
set -eu
cd "$(dirname "$0")/.."
n=${1:-7}
dotnet build Pelnenix.csproj -nologo -v q
mkdir -p stubs/bin
gcc -shared -fPIC -o stubs/bin/pty_ioctl.so stubs/pty_ioctl.c -ldl
mcs -out:stubs/bin/Me17Transmitter.exe stubs/Me17Transmitter.cs
socat PTY,link=/dev/ttyUSB$n,raw,echo=0 PTY,link=stubs/bin/me17-pty,raw,echo=0 &
socat_pid=$!
trap 'kill $socat_pid $(jobs -p) 2>/dev/null; rm -f /dev/ttyUSB$n' EXIT
while [ ! -e stubs/bin/me17-pty ]; do sleep 0.1; done
export LD_PRELOAD=$PWD/stubs/bin/pty_ioctl.so
mono stubs/bin/Me17Transmitter.exe stubs/bin/me17-pty stubs/me17-pages.txt &
LANG=de_DE.UTF-8 mono bin/Debug/net48/Pelnenix.exe
