#!/usr/bin/env bash
# Starts NDV on http://127.0.0.1:$PORT/ : Mono's fastcgi-mono-server4 behind a private nginx.
# Makes the database from App_Data/schema.sql and sample.sql when it is missing.
set -euo pipefail
PORT=${PORT:-8080}
FCGI_PORT=$((PORT + 1))
here=$(cd "$(dirname "$0")/.." && pwd)
root=$here/src/MapMvc
run=$here/run
mkdir -p "$run/tmp"
db=$root/App_Data/NDV.sqlite
if [ ! -f "$db" ]; then
    cat "$root/App_Data/schema.sql" "$root/App_Data/sample.sql" | sqlite3 "$db"
fi
grep -v HTTP_HOST /etc/nginx/fastcgi_params > "$run/fastcgi_params"
sed -e "s|@PORT@|$PORT|g" -e "s|@FCGI_PORT@|$FCGI_PORT|g" -e "s|@ROOT@|$root|g" -e "s|@RUN@|$run|g" \
    "$here/deploy/nginx.conf" > "$run/nginx.conf"
TMPDIR=$run/tmp nohup fastcgi-mono-server4 --applications=/:"$root" --socket=tcp:127.0.0.1:$FCGI_PORT \
    > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx.conf" -p "$run"
echo "NDV: http://127.0.0.1:$PORT/"
