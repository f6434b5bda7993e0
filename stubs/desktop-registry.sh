#!/usr/bin/env bash
# Stand-in for the desktop registry that the installer reads: writes a Mono registry folder
# (select it with MONO_REGISTRY_PATH) holding ActiveSync's InstalledDir and the path of its
# application manager, CEAPPMGR.EXE.
# Usage: stubs/desktop-registry.sh REGISTRY_DIR ACTIVESYNC_DIR CEAPPMGR_EXE
set -e
reg=$1/LocalMachine/software/microsoft
mkdir -p "$reg/windows ce services" "$reg/windows/currentversion/app paths/ceappmgr.exe"
printf '<values>\n<value name="InstalledDir"\ntype="string">%s</value>\n</values>\n' "$2" > "$reg/windows ce services/values.xml"
printf '<values>\n<value name=""\ntype="string">%s</value>\n</values>\n' "$3" > "$reg/windows/currentversion/app paths/ceappmgr.exe/values.xml"
