#!/usr/bin/env bash
# Prepares the module's PostgreSQL: installs the Debian package where it is absent, starts it,
# sets the password the connection setting uses, creates the database and applies the schema.
# Run as root. Settings: WCS_DB_NAME (default wcs), WCS_DB_PASSWORD (default wcs).
set -euo pipefail
cd "$(dirname "$0")/.."
DB_NAME="${WCS_DB_NAME:-wcs}"
DB_PASSWORD="${WCS_DB_PASSWORD:-wcs}"

if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
VERSION="$(ls /usr/lib/postgresql | sort -n | tail -1)"
pg_lsclusters -h | grep -q "^$VERSION main" || pg_createcluster "$VERSION" main
pg_ctlcluster "$VERSION" main start 2>/dev/null || pg_ctlcluster "$VERSION" main status >/dev/null

as_postgres() { runuser -u postgres -- "$@"; }
for _ in $(seq 1 30); do as_postgres pg_isready -q && break; sleep 1; done
as_postgres psql -q -c "ALTER USER postgres PASSWORD '$DB_PASSWORD';"
as_postgres psql -tAc "SELECT 1 FROM pg_database WHERE datname = '$DB_NAME'" | grep -q 1 \
  || as_postgres createdb "$DB_NAME"
as_postgres psql -q -v ON_ERROR_STOP=1 -d "$DB_NAME" < src/SysaTro.Module.WCS.Infrastructure/Sql/wcs.sql
echo "PostgreSQL $VERSION ready: database $DB_NAME on 127.0.0.1:5432"
