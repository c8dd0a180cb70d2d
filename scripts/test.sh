#!/usr/bin/env bash
# The test command: installs what is needed, starts the database with the schema, builds, starts the ledger
# stand-in and runs the tests.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/scripts/setup.sh"
cd "$root"
dotnet build AssetValuation.sln
bash "$root/scripts/ledger.sh"
dotnet test AssetValuation.sln --no-build
