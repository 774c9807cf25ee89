#!/bin/bash
# Installs what is missing, builds, loads a fresh database, starts the site and runs the tests.
. "$(dirname "$0")/common.sh"
install_missing
build
trap 'site_stop; pg_stop' EXIT
db_reset
site_start
export WEB_URL=http://127.0.0.1:$WEB_PORT
echo "== dotnet test"
dotnet test "$ROOT/tests/WebRoot.Tests/WebRoot.Tests.csproj" --no-build
