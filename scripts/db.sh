#!/bin/bash
# The database that stands in for Oracle: a PostgreSQL cluster in .run/pgdata, listening on
# DB_HOST:DB_PORT (scripts/settings.env), with the database, its user, the stand-in SQL
# (stubs/oracompat.sql), the schema and the seed data (002_ControleAcesso/db/).
#   scripts/db.sh [start]   installs PostgreSQL when missing, creates/starts the cluster, loads the
#                           database once; a running cluster is reused.
#   scripts/db.sh stop      stops it.
set -euo pipefail
RAIZ="$(cd "$(dirname "$0")/.." && pwd)"
. "$RAIZ/scripts/settings.env"
mkdir -p "$RAIZ/.run"
DADOS="$RAIZ/.run/pgdata"

. "$RAIZ/scripts/deps.sh"
deps postgresql
BIN="$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)"
# PostgreSQL refuses to run as root: as root, the server and its tools run as user postgres.
como_pg() { if [ "$(id -u)" = 0 ]; then (cd / && runuser -u postgres -- "$@"); else "$@"; fi; }
# Where user postgres can't reach the checkout (a private home folder), the cluster goes to /tmp.
como_pg test -x "$RAIZ/.run" || DADOS="/tmp/controleacesso-pgdata-$(echo "$RAIZ" | cksum | cut -d ' ' -f 1)"

if [ "${1:-start}" = stop ]; then
    if [ -f "$DADOS/PG_VERSION" ] && como_pg "$BIN/pg_ctl" -D "$DADOS" status >/dev/null 2>&1; then
        como_pg "$BIN/pg_ctl" -D "$DADOS" -m fast -w stop
    else
        echo "database not running"
    fi
    exit 0
fi

if ! [ -f "$DADOS/PG_VERSION" ]; then
    mkdir -p "$DADOS"
    [ "$(id -u)" = 0 ] && chown postgres: "$DADOS"
    chmod 700 "$DADOS"
    como_pg "$BIN/initdb" -D "$DADOS" -U postgres -E UTF8 --locale=C.UTF-8 --auth-local=peer --auth-host=scram-sha-256 >/dev/null
fi
if ! como_pg "$BIN/pg_ctl" -D "$DADOS" status >/dev/null 2>&1; then
    como_pg "$BIN/pg_ctl" -D "$DADOS" -l "$DADOS/server.log" -w \
        -o "-p $DB_PORT -c listen_addresses=$DB_HOST -k $DADOS" start >/dev/null
fi

psql_pg() { como_pg "$BIN/psql" -h "$DADOS" -p "$DB_PORT" -U postgres -X -q -v ON_ERROR_STOP=1 \
    -v usuario="$DB_USER" -v senha="$DB_PASSWORD" -v banco="$DB_NAME" "$@"; }

psql_pg -d postgres <<'SQL'
SELECT format('CREATE ROLE %I LOGIN', :'usuario') WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = :'usuario') \gexec
ALTER ROLE :"usuario" LOGIN PASSWORD :'senha';
SELECT format('CREATE DATABASE %I OWNER %I', :'banco', :'usuario') WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = :'banco') \gexec
SQL

# Loaded once, in one transaction: the stand-in SQL as superuser, the schema and seed as the user.
if [ "$(psql_pg -d "$DB_NAME" -At -c "SELECT to_regclass('usuario') IS NULL")" = t ]; then
    { cat "$RAIZ/stubs/oracompat.sql"
      echo 'SET ROLE :"usuario";'
      cat "$RAIZ/002_ControleAcesso/db/schema.sql" "$RAIZ/002_ControleAcesso/db/seed.sql"
    } | psql_pg -d "$DB_NAME" -1 -o /dev/null -f -
fi
echo "database on $DB_HOST:$DB_PORT/$DB_NAME (user $DB_USER)"
