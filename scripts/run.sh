#!/usr/bin/env bash
# Starts the host example on the built DLL: scripts/run.sh <EntryPoint> [PROPERTY=VALUE ...]
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
"$root/scripts/setup.sh" >&2
dotnet build "$root/host" -nologo -v q >&2
exec "$root/.mono32/usr/bin/mono-sgen" --config "$root/.mono32/etc/mono/config" "$root/host/bin/Debug/net48/Host.exe" "$@"
