#!/bin/bash
# Starts the site: PostgreSQL with the schema loaded afresh, the SQL Server stand-in,
# fastcgi-mono-server4 and nginx, then waits for http://127.0.0.1:8080/Login.aspx.
# "./run.sh test" then runs the tests against it.
set -e
cd "$(dirname "$0")"
mkdir -p build
nginx -p "$PWD/" -c nginx.conf -s stop 2>/dev/null || true
pkill -f 'fastcgi-mono-server4|SqlServer.dll' || true
service postgresql start
su postgres -c "psql -q -v ON_ERROR_STOP=1" < db/schema.sql 2>build/schema.log
dotnet build stubs/SqlServer -o build/SqlServer -v q
dotnet build/SqlServer/SqlServer.dll 1433 "Host=127.0.0.1;Username=postgres;Password=postgres" >build/SqlServer.log 2>&1 &
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 >build/fastcgi.log 2>&1 &
nginx -p "$PWD/" -c nginx.conf
until curl -sf -o /dev/null http://127.0.0.1:8080/Login.aspx; do sleep 1; done
echo "The site is up: http://127.0.0.1:8080/Login.aspx"
if [ "$1" = test ]; then dotnet test tests; fi
