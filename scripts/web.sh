#!/usr/bin/env bash
# Starts the web application: the database stand-in, the mail sink, then fastcgi-mono-server4
# serving 002_ControleAcesso/src at /ControleAcesso behind nginx on WEB_HOST:WEB_PORT
# (scripts/settings.env).   scripts/web.sh [start] | stop
set -e
cd "$(dirname "$0")/.."
RAIZ=$(pwd)
RUN=$RAIZ/.run
. scripts/settings.env
if [ "${1:-start}" = stop ]; then
    [ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
    [ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true
    rm -f "$RUN/nginx.pid" "$RUN/fastcgi.pid"; exit 0
fi
. scripts/deps.sh
deps mono-complete mono-fastcgi-server4 nginx-light curl
scripts/db.sh
scripts/mail.sh
dotnet build 002_ControleAcesso/src -v q -nologo
mkdir -p "$RUN/nginx"
cat >"$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/nginx; fastcgi_temp_path $RUN/nginx; proxy_temp_path $RUN/nginx;
    uwsgi_temp_path $RUN/nginx; scgi_temp_path $RUN/nginx;
    server {
        listen $WEB_HOST:$WEB_PORT;
        location /ControleAcesso {
            charset utf-8;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
if ! { [ -f "$RUN/fastcgi.pid" ] && kill -0 "$(cat "$RUN/fastcgi.pid")" 2>/dev/null; }; then
    LANG=pt_BR.UTF-8 MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/ControleAcesso:"$RAIZ/002_ControleAcesso/src" \
        /socket=tcp:127.0.0.1:$FASTCGI_PORT >>"$RUN/fastcgi.log" 2>&1 &
    echo $! >"$RUN/fastcgi.pid"
fi
if [ -f "$RUN/nginx.pid" ] && kill -0 "$(cat "$RUN/nginx.pid")" 2>/dev/null; then
    nginx -c "$RUN/nginx.conf" -s reload
else
    nginx -c "$RUN/nginx.conf"
fi
URL=http://$WEB_HOST:$WEB_PORT/ControleAcesso/Login/Login.aspx
# Waits until fastcgi-mono-server4 answers through nginx.
for i in $(seq 240); do
    case $(curl -s -o /dev/null -w '%{http_code}' "$URL") in 000|502) sleep 0.5 ;; *) break ;; esac
done
echo "$URL"
