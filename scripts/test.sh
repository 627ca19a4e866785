#!/usr/bin/env bash
# Installs what is missing, starts the database stand-in, builds everything and runs all tests.
set -e
cd "$(dirname "$0")/.."
. scripts/deps.sh
deps mono-complete
export LANG=pt_BR.UTF-8
scripts/db.sh
dotnet build ControleAcesso.slnx
dotnet test ControleAcesso.slnx --no-build
