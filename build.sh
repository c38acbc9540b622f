#!/usr/bin/env bash
# The one command of the README: installs what is missing (Mono, Xvfb, gcc and the X11 headers
# from Debian's packages), builds every part and the host stand-in library, and runs the tests
# under mono with an X display.
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v Xvfb >/dev/null || need+=(xvfb)
command -v gcc >/dev/null || need+=(gcc)
[ -e /usr/include/X11/Xlib.h ] || need+=(libx11-dev)
[ -e /usr/lib/libgdiplus.so ] || [ -e /usr/lib/libgdiplus.so.0 ] || ls /usr/lib/*/libgdiplus.so* >/dev/null 2>&1 || need+=(libgdiplus)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends "${need[@]}"
fi

dotnet build TALVERIO.sln
gcc -shared -fPIC -O2 -Wall -o bin/libwinhost.so stubs/winhost.c -ldl -lX11

# The tests get a home of their own (registry, %APPDATA%) and an X display.
home=$(mktemp -d)
trap 'kill $xvfb 2>/dev/null || true; rm -rf "$home"' EXIT
Xvfb :78 -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
xvfb=$!
for _ in $(seq 50); do [ -e /tmp/.X11-unix/X78 ] && break; sleep 0.1; done
runner=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
HOME=$home DISPLAY=:78 PATH=$PWD/stubs/shell:$PATH MONO_IOMAP=all LD_PRELOAD=$PWD/bin/libwinhost.so LD_LIBRARY_PATH=$PWD/bin \
    mono "$runner" tests/bin/TALVERIO.Tests.dll -parallel none -noshadow
