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
# Mono's test host now and then crashes before it reports anything; such a run is repeated once
for try in 1 2; do
  dotnet test "$ROOT/tests/WebRoot.Tests/WebRoot.Tests.csproj" --no-build 2>&1 | tee "$RUN_DIR/test.log"
  rc=${PIPESTATUS[0]}
  [ $rc = 0 ] || grep -qE '^(Passed|Failed)!' "$RUN_DIR/test.log" && exit $rc
  echo "== the test host ended without a result; once more"
done
exit $rc
