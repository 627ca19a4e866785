#!/usr/bin/env bash
# The SMTP sink on MAIL_HOST:MAIL_PORT (scripts/settings.env): every mail it receives is written
# to .run/mail.log.   scripts/mail.sh [start] | stop
set -e
cd "$(dirname "$0")/.."
. scripts/settings.env
. scripts/deps.sh
mkdir -p .run
PID=.run/mail.pid
if [ "${1:-start}" = stop ]; then
    [ -f $PID ] && kill "$(cat $PID)" 2>/dev/null; rm -f $PID; exit 0
fi
[ -f $PID ] && kill -0 "$(cat $PID)" 2>/dev/null && exit 0
deps python3-aiosmtpd
nohup /usr/bin/python3 -u -m aiosmtpd -n -l "$MAIL_HOST:$MAIL_PORT" >>.run/mail.log 2>&1 &
echo $! >$PID
for i in $(seq 50); do (exec 3<>/dev/tcp/$MAIL_HOST/$MAIL_PORT) 2>/dev/null && break; sleep 0.1; done
kill -0 "$(cat $PID)" 2>/dev/null || { cat .run/mail.log; exit 1; }
echo "mail sink on $MAIL_HOST:$MAIL_PORT, mails in .run/mail.log"
