#!/usr/bin/env bash
# Stand-in for the download server: serves the installer stand-in (stubs/Installer) under each
# installer file name of src/Altetro/Messages.resx on 127.0.0.1:8642 (downloadOkru), runs the
# command given to it while the server is up, then stops the server.
# Logs: stubs/bin/server.log (requests) and stubs/bin/installers.log (installers run).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
served=$here/bin/served

dotnet build "$here/Installer" -v q -nologo -o "$here/bin/Installer" >/dev/null
rm -rf "$served" && mkdir -p "$served"
for name in ChromeStandaloneSetup64.exe ndp48-x86-x64-allos-enu.exe SSCERuntime_x64-ENU.exe winrar-x64-701.exe; do
    cp "$here/bin/Installer/Installer.exe" "$served/$name"
done

python3 -m http.server 8642 --bind 127.0.0.1 --directory "$served" >"$here/bin/server.log" 2>&1 &
server=$!
trap 'kill $server' EXIT
until python3 -c "import urllib.request; urllib.request.urlopen('http://127.0.0.1:8642/')" 2>/dev/null; do kill -0 $server; sleep 0.2; done

export INSTALLER_LOG=$here/bin/installers.log
"$@"
