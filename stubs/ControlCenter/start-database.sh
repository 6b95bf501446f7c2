#!/usr/bin/env bash
# Starts a throwaway MariaDB on 127.0.0.1 (port $1, default 33061) holding the host's schema in database labtech,
# and prints the connection string for the host stand-in (CONTROLCENTER_DB).
set -euo pipefail
port=${1:-33061}
dir=/tmp/valtarix-mariadb-$port
socket=$dir/mariadb.sock
if ! mariadb-admin --socket="$socket" -u root ping >/dev/null 2>&1; then
    rm -rf "$dir" && mkdir -p "$dir"
    mariadb-install-db --user=root --datadir="$dir/data" >/dev/null
    nohup mariadbd --user=root --datadir="$dir/data" --socket="$socket" --port="$port" --bind-address=127.0.0.1 >"$dir/log" 2>&1 &
    until mariadb-admin --socket="$socket" -u root ping >/dev/null 2>&1; do sleep 0.2; done
fi
mariadb --socket="$socket" -u root -e "CREATE DATABASE IF NOT EXISTS labtech;
    CREATE USER IF NOT EXISTS 'labtech'@'127.0.0.1' IDENTIFIED BY 'labtech';
    GRANT ALL ON labtech.* TO 'labtech'@'127.0.0.1';"
mariadb --socket="$socket" -u root labtech < "$(dirname "$0")/schema.sql"
echo "Server=127.0.0.1;Port=$port;User ID=labtech;Password=labtech;Database=labtech"
