#!/usr/bin/env bash
# Stops the MariaDB server that start.sh started (same ALARMDB_PORT / ALARMDB_DIR settings).
port=${ALARMDB_PORT:-3306}
dir=${ALARMDB_DIR:-/tmp/alarmdb-$port}
mariadb-admin --no-defaults --socket="$dir/mysqld.sock" -uroot shutdown 2>/dev/null || true
