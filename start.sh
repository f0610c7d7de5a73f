#!/bin/bash
# Starts the site in the foreground: the SQL Server stand-in (stubs/), fastcgi-mono-server4 for src/
# and nginx on http://127.0.0.1:8080. Ctrl-C or TERM stops all three.
# YX_DB: the stand-in's database file, made from db/YX_Shop.sql when it is missing.
cd "$(dirname "$0")"
root=$(pwd)
db=${YX_DB:-$root/db/YX_Shop.db}
run=$(mktemp -d) && chmod 755 "$run"
pids=""
stop() { trap - EXIT INT TERM; kill $pids 2>/dev/null; wait; rm -rf "$run"; exit 0; }
trap stop EXIT INT TERM
python3 stubs/sqlserver.py --db "$db" --schema db/YX_Shop.sql --port 1433 & pids="$pids $!"
MONO_IOMAP=all fastcgi-mono-server4 --applications=/:"$root/src" --socket=tcp:127.0.0.1:9081 & pids="$pids $!"
sed "s|@SRC@|$root/src|; s|@RUN@|$run|g" nginx.conf > "$run/nginx.conf"
nginx -p "$run" -c "$run/nginx.conf" & pids="$pids $!"
wait
