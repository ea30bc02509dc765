#!/usr/bin/env bash
# ./run.sh test     installs what is missing (mono-devel, mariadb-server), starts MariaDB with a new
#                   database from db/schema.sql and the SQL Server stand-in of stubs/, then builds
#                   and runs the tests.
# ./run.sh example  the same, then runs the example program instead.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || [ ! -x /usr/sbin/mariadbd ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel mariadb-server
fi
service mariadb start >/dev/null
mariadb -e "DROP DATABASE IF EXISTS accomodation; CREATE DATABASE accomodation;
  CREATE USER IF NOT EXISTS accomodation@localhost IDENTIFIED BY 'accomodation';
  GRANT ALL ON accomodation.* TO accomodation@localhost;"
mariadb accomodation < db/schema.sql

dotnet build stubs -v quiet -nologo
STANDIN_PORT=14330 dotnet stubs/bin/Debug/net10.0/TdsStandIn.dll &
standin=$!
trap 'kill $standin' EXIT
for _ in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null && break; sleep 0.2; done

case "${1:-test}" in
  example)
    dotnet build example -v quiet -nologo
    mono example/bin/Debug/net48/Example.exe ;;
  test)
    dotnet test tests -nologo | tee /tmp/accomodation-tests.log
    # The summary again, in the plain form 'N passed, N failed'.
    sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/tests: \2 passed, \1 failed/p' /tmp/accomodation-tests.log ;;
esac
