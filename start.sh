#!/usr/bin/env bash
# Starts the blog on http://127.0.0.1:$PORT/ (default 8080): Mono's fastcgi-mono-server4 on $FCGI_PORT
# (default PORT+1) behind nginx. Builds first when web/bin/telrevex.dll is missing, and creates the database
# App_Data/telrevex.db from App_Data/telrevex.sql when it is missing. SITE_DIR, when set, is a folder that
# receives a copy of web/ the first time and is served instead of web/ (the tests use it).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1))}
[ -f "$here/web/bin/telrevex.dll" ] || dotnet build "$here/telrevex.csproj" -nologo -v q
root="$here/web"
if [ -n "${SITE_DIR:-}" ]; then
  [ -f "$SITE_DIR/Web.config" ] || { mkdir -p "$SITE_DIR"; cp -r "$here/web/." "$SITE_DIR/"; rm -f "$SITE_DIR/App_Data/telrevex.db"; }
  root=$(cd "$SITE_DIR" && pwd)
fi
mkdir -p "$root/uploads" "$root/dbback"
if [ ! -f "$root/App_Data/telrevex.db" ]; then
  python3 - "$root/App_Data" "http://127.0.0.1:$PORT/" <<'PY'
import sqlite3, sys
db = sqlite3.connect(sys.argv[1] + '/telrevex.db')
db.executescript(open(sys.argv[1] + '/telrevex.sql', encoding='utf-8').read())
db.execute('UPDATE blog_Settings SET baseURL = ?', (sys.argv[2],))
db.commit()
PY
fi
run=$(mktemp -d); chmod 755 "$run"
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run/body; fastcgi_temp_path $run/fastcgi; proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi; scgi_temp_path $run/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$PORT;
    root $root;
    location = / { rewrite ^ /Default.aspx last; }
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$FCGI_PORT /printlog=false &
fcgi=$!
trap 'kill $fcgi 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
nginx -c "$run/nginx.conf" &
wait $!
