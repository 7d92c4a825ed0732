#!/usr/bin/env bash
# Stops what deploy/start.sh started, by the process ids it wrote.
run=$(cd "$(dirname "$0")/.." && pwd)/run
for p in nginx fastcgi; do
    [ -f "$run/$p.pid" ] && kill "$(cat "$run/$p.pid")" 2>/dev/null
    rm -f "$run/$p.pid"
done
true
