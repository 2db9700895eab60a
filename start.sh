#!/usr/bin/env bash
# Serves a site folder of this project at http://127.0.0.1:PORT/ until stopped:
# fastcgi-mono-server4 runs the site, nginx passes it every request; both listen on this machine only.
# Usage: bash start.sh SITE_FOLDER PORT
set -euo pipefail
[ $# -eq 2 ] || { echo "usage: bash start.sh SITE_FOLDER PORT" >&2; exit 2; }
site=$(cd "$1" && pwd)
port=$2

# A clean checkout has no build yet.
if ! ls "$site"/bin/*.dll >/dev/null 2>&1; then
    dotnet build "$site" >&2
fi

run=$(mktemp -d)
chmod 755 "$run"
pids=()
stop() {
    trap - EXIT INT TERM
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done
    wait 2>/dev/null || true
    rm -rf "$run"
}
trap stop EXIT INT TERM

cat > "$run/nginx.conf" <<CONF
user $(id -un);
worker_processes 1;
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            fastcgi_pass unix:$run/fastcgi.sock;
            fastcgi_index Default.aspx;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF

fastcgi-mono-server4 /applications=/:"$site" /socket=unix:"$run/fastcgi.sock" >"$run/fastcgi.log" 2>&1 &
pids+=($!)
nginx -e "$run/error.log" -p "$run" -c "$run/nginx.conf" &
pids+=($!)

for _ in $(seq 1 120); do
    if curl -sf -o /dev/null "http://127.0.0.1:$port/"; then
        echo "http://127.0.0.1:$port/"
        wait -n "${pids[@]}" || true
        exit 1
    fi
    sleep 1
done
echo "the site did not answer; fastcgi said:" >&2
cat "$run/fastcgi.log" >&2
exit 1
