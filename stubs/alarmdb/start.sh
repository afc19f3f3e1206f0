#!/usr/bin/env bash
# Stands in for the SQL Server that holds the alarm database and the historian's Runtime database: starts MariaDB
# (installed from Debian if missing) on 127.0.0.1, with sql_mode=MSSQL, and (re)loads alarmdb.sql. Safe to run again:
# a running server is kept and the databases are loaded anew.
# Settings (environment): ALARMDB_PORT (3306), ALARMDB_DIR (/tmp/alarmdb-PORT), ALARMDB_USER/ALARMDB_PASSWORD
# (alarmuser/alarmpass: owns WWAlmDb, may create its views, reads Runtime and sets its Live values), ALARMDB_READER
# (alarmreader, same password: may only read), ALARMDB_HISTORIAN_USER (histuser, same password: reads Runtime, writes
# its annotations and their users). The server's root signs in through the socket ALARMDB_DIR/mysqld.sock.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${ALARMDB_PORT:-3306}
dir=${ALARMDB_DIR:-/tmp/alarmdb-$port}
user=${ALARMDB_USER:-alarmuser}
reader=${ALARMDB_READER:-alarmreader}
historian=${ALARMDB_HISTORIAN_USER:-histuser}
pass=${ALARMDB_PASSWORD:-alarmpass}
if ! command -v mariadbd >/dev/null; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mariadb-server
fi
sql() { mariadb --no-defaults --socket="$dir/mysqld.sock" -uroot "$@"; }
if ! mariadb-admin --no-defaults --socket="$dir/mysqld.sock" -uroot ping >/dev/null 2>&1; then
  mkdir -p "$dir"
  [ -d "$dir/data/mysql" ] || mariadb-install-db --no-defaults --user=root --datadir="$dir/data" \
    --auth-root-authentication-method=socket --skip-test-db >"$dir/install.log"
  setsid mariadbd --no-defaults --user=root --datadir="$dir/data" --socket="$dir/mysqld.sock" \
    --pid-file="$dir/mysqld.pid" --port="$port" --bind-address=127.0.0.1 --sql-mode=MSSQL \
    --log-error="$dir/error.log" </dev/null >/dev/null 2>&1 &
  for _ in $(seq 60); do
    mariadb-admin --no-defaults --socket="$dir/mysqld.sock" -uroot ping >/dev/null 2>&1 && break
    sleep 0.5
  done
fi
sql -e "SET GLOBAL sql_mode = 'MSSQL'"
sql < "$here/alarmdb.sql"
sql <<SQL
DELETE FROM mysql.global_priv WHERE User = '';
FLUSH PRIVILEGES;
CREATE OR REPLACE USER '$user'@'%' IDENTIFIED BY '$pass';
CREATE OR REPLACE USER '$reader'@'%' IDENTIFIED BY '$pass';
CREATE OR REPLACE USER '$historian'@'%' IDENTIFIED BY '$pass';
GRANT ALL ON WWAlmDb.* TO '$user'@'%';
GRANT SELECT ON Runtime.* TO '$user'@'%', '$reader'@'%';
GRANT SELECT ON dbo.* TO '$user'@'%', '$reader'@'%';
GRANT UPDATE ON Runtime.Live TO '$user'@'%';
GRANT SELECT ON WWAlmDb.* TO '$reader'@'%';
GRANT SELECT ON Runtime.* TO '$historian'@'%';
GRANT INSERT, UPDATE, DELETE ON Runtime.Annotation TO '$historian'@'%';
GRANT INSERT ON Runtime.UserDetail TO '$historian'@'%';
SQL
echo "alarmdb: MariaDB on 127.0.0.1:$port (users $user, $reader, $historian)"
