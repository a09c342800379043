#!/usr/bin/env bash
# Builds everything and runs the xunit tests in tests/ under the 32-bit Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
scripts/setup.sh
dotnet build tests -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
# The tests' registry keys go to a registry of their own.
export MONO_REGISTRY_PATH=$(mktemp -d)
trap 'rm -rf "$MONO_REGISTRY_PATH"' EXIT
.mono32/usr/bin/mono-sgen --config .mono32/etc/mono/config \
  "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.x86.exe" tests/bin/Debug/net48/Tests.dll -noshadow
