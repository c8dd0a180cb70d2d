#!/usr/bin/env bash
# Starts a private PostgreSQL 15 cluster when none answers (initdb as user postgres in a folder under /tmp,
# 127.0.0.1, trust auth), then creates the database anew and loads stubs/Schema, then src/Schema.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
port=${WELRIRIX_DB_PORT:-55432}
db=${WELRIRIX_DB_NAME:-assetvaluation}
bin=/usr/lib/postgresql/15/bin
data=/tmp/assetvaluation-pg
as_pg() { if [ "$(id -u)" = 0 ]; then su postgres -s /bin/sh -c "$*"; else sh -c "$*"; fi; }
if ! "$bin/pg_isready" -q -h 127.0.0.1 -p "$port"; then
  if [ ! -f "$data/PG_VERSION" ]; then
    mkdir -p "$data"; chown postgres "$data" 2>/dev/null || true
    as_pg "$bin/initdb -D $data -U postgres --auth=trust -E UTF8" >/dev/null
  fi
  as_pg "$bin/pg_ctl -D $data -l $data/log -w -o \"-h 127.0.0.1 -p $port -k /tmp\" start" >/dev/null
fi
export PGOPTIONS="-c client_min_messages=warning"
psql=(psql -q -h 127.0.0.1 -p "$port" -U postgres -v ON_ERROR_STOP=1)
"${psql[@]}" -d postgres -c "DROP DATABASE IF EXISTS $db WITH (FORCE)" -c "CREATE DATABASE $db" >/dev/null
for f in "$root"/stubs/Schema/*.sql "$root"/src/Schema/*.sql; do
  [ -f "$f" ] && "${psql[@]}" -d "$db" -f "$f" >/dev/null
done
echo "database $db ready on 127.0.0.1:$port"
