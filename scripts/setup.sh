#!/usr/bin/env bash
# Installs what the build and the run need, then starts the database: Mono with its class libraries
# (mono-devel brings System.Web, System.Web.Services, System.Data, ... and the netstandard facade that
# Npgsql's dependencies load) and PostgreSQL 15.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
need=()
for p in mono-devel postgresql-15; do
  dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq --no-install-recommends "${need[@]}" >/dev/null
fi
bash "$here/db.sh"
