#!/usr/bin/env bash
# Installs Mono when missing, then builds and runs the library's example.
set -e
cd "$(dirname "$0")/.."
. scripts/deps.sh
deps mono-complete
dotnet run --project examples/UtilsExample
