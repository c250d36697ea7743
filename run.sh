#!/usr/bin/env bash
# Starts the program against the VRM stand-in over a socat pty pair; stops both when the window
# closes. It uses the DISPLAY it is given: on a machine without one, xvfb-run -a ./run.sh
set -e
cd "$(dirname "$0")"
./setup.sh
dotnet build src -nologo -v q
dotnet build stubs/VrmDevice -nologo -v q
line=$(mktemp -d)
socat pty,raw,echo=0,link="$line/program" pty,raw,echo=0,link="$line/vrm" &
socat_pid=$!
trap 'kill $vrm_pid $socat_pid 2>/dev/null' EXIT
while [ ! -e "$line/program" ] || [ ! -e "$line/vrm" ]; do sleep 0.1; done
export LD_PRELOAD="$PWD/stubs/tiocm.so"
mono stubs/VrmDevice/bin/Debug/net48/VrmDevice.exe "$line/vrm" &
vrm_pid=$!
echo "Port to type into the window: $line/program"
mono src/bin/Debug/net48/WindowsFormsApplication1.exe
