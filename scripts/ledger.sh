#!/usr/bin/env bash
# Starts the ledger stand-in (stubs/LedgerService, built with the solution) on 127.0.0.1 when it does not answer.
# Debian's xsp4 does not start on this Mono, so the stand-in's own small web server hosts the .asmx through ASP.NET.
# Its URL is the setting //RUN/POSTJOURNALS/@URL of src/AssetValuation.config.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
port=${WELRIRIX_LEDGER_PORT:-55480}
url=http://127.0.0.1:$port/assetvaluation.asmx
if ! curl -sf "$url" >/dev/null 2>&1; then
  nohup mono "$root/stubs/LedgerService/bin/Welririx.LedgerService.dll" "$root/stubs/LedgerService" "$port" >/tmp/assetvaluation-ledger.log 2>&1 &
  for i in $(seq 1 100); do curl -sf "$url" >/dev/null 2>&1 && break; sleep 0.3; done
fi
curl -sf "$url" >/dev/null && echo "ledger stand-in on $url"
