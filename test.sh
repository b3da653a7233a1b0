#!/usr/bin/env bash
# Builds the library and passes its tests on a clean machine: installs what is missing, starts
# MariaDB, loads db/, starts the SQL Server and push stand-ins on loopback, runs `dotnet test`,
# and stops the stand-ins it started. Run as root from the checkout: bash test.sh
# With "example" as first argument it runs the example program instead of the tests.
set -euo pipefail
cd "$(dirname "$0")"
SQL_PORT=14330
PUSH_PORT=14331
export MONO_IOMAP=all DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

need=()
command -v mono >/dev/null || need+=(mono-complete)
[ -e /usr/lib/libgdiplus.so ] || ls /usr/lib/*/libgdiplus.so* >/dev/null 2>&1 || need+=(libgdiplus)
command -v mariadbd >/dev/null || [ -x /usr/sbin/mariadbd ] || need+=(mariadb-server)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi

mysqladmin ping >/dev/null 2>&1 || service mariadb start >/dev/null
mysql -e "CREATE DATABASE IF NOT EXISTS wedding CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'wedding'@'localhost' IDENTIFIED BY 'wedding';
  CREATE USER IF NOT EXISTS 'wedding'@'127.0.0.1' IDENTIFIED BY 'wedding';
  GRANT ALL ON wedding.* TO 'wedding'@'localhost'; GRANT ALL ON wedding.* TO 'wedding'@'127.0.0.1';"
mysql --default-character-set=utf8mb4 wedding < db/schema.sql
mysql --default-character-set=utf8mb4 wedding < db/seed.sql

dotnet build stubs/SqlServer -c Release -o .build/SqlServer -v q -nologo >/dev/null
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
dotnet .build/SqlServer/SqlServerStandIn.dll $SQL_PORT \
  "Server=127.0.0.1;Port=3306;Database=wedding;User ID=wedding;Password=wedding" > .build/sqlserver.log 2>&1 &
pids+=($!)
python3 stubs/Push/push.py $PUSH_PORT .build/push.log > /dev/null 2>&1 &
pids+=($!)
for port in $SQL_PORT $PUSH_PORT; do
  for i in $(seq 60); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.5; done
done

if [ "${1:-}" = example ]; then
  dotnet build examples -v q -nologo >/dev/null
  (cd examples/bin/Debug/net48 && mono Example.exe)
else
  dotnet test tests/Event.Tests -nologo
fi
