#!/usr/bin/env bash
# Starts the notification service under mono-service with the database stand-in and the mail
# sink; scripts/notificador.sh stop stops it. Mails: .run/mail.log; SMS outbox:
# 003_Notificador/src/bin/Debug/net48/sms-outbox.txt; event log: .run/eventlog/.
set -e
cd "$(dirname "$0")/.."
RAIZ=$(pwd)
LOCK=$RAIZ/.run/notificador.lock
if [ "${1:-start}" = stop ]; then
    [ -f "$LOCK" ] && kill "$(cat "$LOCK")" 2>/dev/null && while [ -f "$LOCK" ]; do sleep 0.2; done
    rm -f "$LOCK"; exit 0
fi
. scripts/deps.sh
deps mono-complete
scripts/db.sh
scripts/mail.sh
dotnet build 003_Notificador/src -v q -nologo
# A lock left by a process that is gone makes mono-service exit at once.
[ -f "$LOCK" ] && ! kill -0 "$(cat "$LOCK")" 2>/dev/null && rm -f "$LOCK"
cd 003_Notificador/src/bin/Debug/net48
LANG=pt_BR.UTF-8 MONO_EVENTLOG_TYPE=local:$RAIZ/.run/eventlog mono-service -l:"$LOCK" Notificador.exe
echo "Notificador started; mails in .run/mail.log, SMS in $(pwd)/sms-outbox.txt, event log in .run/eventlog/"
