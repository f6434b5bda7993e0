#!/usr/bin/env bash
# Builds WellaNo and starts it as on the device. The stand-in device lives under $WELLANO_DEVICE
# (default /tmp/wellano-device): root/ is the device's root folder and the program's working
# folder, with one memory card, "STORAGE CARD", a symbolic link to card/; registry/ is a fresh
# copy of the stand-in device registry (stubs/registry), whose installed program, the stand-in
# Viewer, is copied to root/Windows. The stand-in update service runs beside it. The program gets
# the device screen's 192 dpi (stubs/device-screen.Xresources). Without a display it runs under
# xvfb-run.
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
dev=${WELLANO_DEVICE:-/tmp/wellano-device}
dotnet build "$top/WellaNo.sln" -nologo -v q
if [ ! -d "$dev/root" ]; then
  mkdir -p "$dev/root/My Documents" "$dev/card/My Pictures"
  echo "WellaNo" > "$dev/root/My Documents/readme.txt"
  ln -s "$dev/card" "$dev/root/STORAGE CARD"
fi
mkdir -p "$dev/root/Windows"
cp "$top/stubs/Viewer/bin/Debug/net48/Viewer.exe" "$dev/root/Windows/"
rm -rf "$dev/registry"
cp -r "$top/stubs/registry" "$dev/registry"
# The stand-in update service, which the program reaches through its proxy setting; it serves
# $WELLANO_UPDATE_PACKAGE as version $WELLANO_UPDATE_VERSION when they are given.
port=${WELLANO_UPDATE_PORT:-8631}
mono "$top/stubs/UpdateService/bin/Debug/net48/UpdateService.exe" "$port" ${WELLANO_UPDATE_PACKAGE:+"$WELLANO_UPDATE_PACKAGE" "${WELLANO_UPDATE_VERSION:-1.0.1}"} &
trap "kill $!" EXIT
cd "$dev/root"
export MONO_IOMAP=all MONO_REGISTRY_PATH="$dev/registry" http_proxy="http://127.0.0.1:$port" XENVIRONMENT="$top/stubs/device-screen.Xresources"
exe="$top/WellaNo/bin/Debug/net48/WellaNo.exe"
if [ -n "${DISPLAY:-}" ]; then mono "$exe"; else xvfb-run -a -s "-screen 0 480x640x24" mono "$exe"; fi
