#!/usr/bin/env bash
# Installs what this machine is missing (Debian's packages) and builds the pty shim from stubs/.
set -e
cd "$(dirname "$0")"
packages="mono-devel libmono-system-windows-forms4.0-cil socat xvfb xauth gcc libc6-dev"
missing=$(for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi
gcc -shared -fPIC -o stubs/tiocm.so stubs/tiocm.c -ldl
