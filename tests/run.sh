#!/usr/bin/env bash
# Builds the whole solution and runs every test, with a private MariaDB server on 127.0.0.1
# (data folder in a temporary directory) for the MySQL tests; the server is stopped afterwards.
set -euo pipefail
cd "$(dirname "$0")/.."

mariadbd=$(command -v mariadbd || command -v mysqld || ls /usr/sbin/mariadbd 2>/dev/null || true)
[ -n "$mariadbd" ] || { echo "mariadbd not found: install mariadb-server" >&2; exit 1; }
install_db=$(command -v mariadb-install-db || command -v mysql_install_db)

dir=$(mktemp -d)
port=${CODEGEN_MYSQL_PORT:-33061}
cleanup() {
    [ -f "$dir/mariadb.pid" ] && kill "$(cat "$dir/mariadb.pid")" 2>/dev/null || true
    sleep 1
    rm -rf "$dir"
}
trap cleanup EXIT

"$install_db" --no-defaults --user="$(id -un)" --datadir="$dir/data" --auth-root-authentication-method=normal >"$dir/install.log" 2>&1 \
    || { cat "$dir/install.log" >&2; exit 1; }
"$mariadbd" --no-defaults --user="$(id -un)" --datadir="$dir/data" --bind-address=127.0.0.1 --port="$port" \
    --socket="$dir/mariadb.sock" --pid-file="$dir/mariadb.pid" --skip-name-resolve >"$dir/server.log" 2>&1 &
for i in $(seq 1 60); do
    [ -S "$dir/mariadb.sock" ] && break
    sleep 1
done
[ -S "$dir/mariadb.sock" ] || { cat "$dir/server.log" >&2; exit 1; }

# The tests log in as codegen/codegen over TCP.
mariadb --no-defaults --socket="$dir/mariadb.sock" -uroot -e \
    "CREATE USER 'codegen'@'127.0.0.1' IDENTIFIED BY 'codegen'; GRANT ALL ON *.* TO 'codegen'@'127.0.0.1';"

export CODEGEN_MYSQL="Server=127.0.0.1;Port=$port;Uid=codegen;Pwd=codegen;SslMode=Disabled;AllowPublicKeyRetrieval=true"
dotnet build CodeGeneration.sln
dotnet test CodeGeneration.sln --no-build
