#!/usr/bin/env bash
# Stand-in for the company's SQL Server: a local MariaDB in its MSSQL mode on 127.0.0.1:3306.
# Makes its data folder on first use, starts the server when it is not running, and creates the
# database importanfe, its user and the tables of src/schema.sql when the database is not there yet.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=${IMPORTANFE_DB_DIR:-/var/tmp/importanfe-db}
sql() { mariadb -S "$dir/sock" -u root "$@"; }
if [ ! -d "$dir/mysql" ]; then
    mkdir -p "$dir"
    mariadb-install-db --datadir="$dir" --user=root --auth-root-authentication-method=normal >"$dir/install.log"
fi
if ! sql -e 'SELECT 1' >/dev/null 2>&1; then
    mariadbd --datadir="$dir" --user=root --socket="$dir/sock" --port=3306 --bind-address=127.0.0.1 \
        --sql-mode=MSSQL --character-set-server=utf8mb4 >"$dir/server.log" 2>&1 &
    for i in $(seq 60); do sql -e 'SELECT 1' >/dev/null 2>&1 && break; sleep 1; done
fi
if ! sql -e 'USE importanfe' 2>/dev/null; then
    sql -e "CREATE DATABASE importanfe CHARACTER SET utf8mb4;
        CREATE USER IF NOT EXISTS 'importanfe'@'127.0.0.1' IDENTIFIED BY 'importanfe';
        GRANT ALL ON importanfe.* TO 'importanfe'@'127.0.0.1';"
    sql --default-character-set=utf8mb4 importanfe <"$here/../src/schema.sql"
fi
