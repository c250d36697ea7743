#!/usr/bin/env bash
# Installs what is missing, builds, and runs the tests under Xvfb with the pty shim preloaded.
set -e
cd "$(dirname "$0")"
./setup.sh
LD_PRELOAD="$PWD/stubs/tiocm.so" xvfb-run -a dotnet test tests
