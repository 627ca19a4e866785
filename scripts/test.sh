#!/usr/bin/env bash
# Installs what is missing, starts the database stand-in, the mail sink and the web application, builds
# everything and runs all tests.
set -e
cd "$(dirname "$0")/.."
. scripts/deps.sh
deps mono-complete
export LANG=pt_BR.UTF-8
scripts/db.sh
scripts/mail.sh
# The web application (002 built by it) for the page tests.
scripts/web.sh
dotnet build ControleAcesso.slnx
# One test project at a time: the notification service that tests/Notificador.Tests runs sends every
# pending row of the shared database, the rows of the other projects' tests too.
dotnet test ControleAcesso.slnx --no-build -m:1
