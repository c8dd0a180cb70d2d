#!/usr/bin/env bash
# Starts the host example on a script (or standard input), on a freshly loaded database.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/scripts/setup.sh" >/dev/null
dotnet build "$root/example/AssetValuationHost/AssetValuationHost.csproj" -v q -nologo >/dev/null
dotnet build "$root/stubs/LedgerService/LedgerService.csproj" -v q -nologo >/dev/null
bash "$root/scripts/ledger.sh" >/dev/null
mono "$root/example/AssetValuationHost/bin/Debug/net48/AssetValuationHost.exe" "$@"
