#!/usr/bin/env bash
# Starts the stand-in for SQL Server: Debian's PostgreSQL on 127.0.0.1:5432, database drug,
# role postgres with password postgres, loaded with stubs/sqlserver.sql and Common/schema.sql.
# Run as root; it may run again.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v pg_ctlcluster >/dev/null; then
    apt-get update && apt-get install -y postgresql
fi
service postgresql start
su postgres -c "psql -q -c \"ALTER ROLE postgres PASSWORD 'postgres'\""
su postgres -c "psql -lqt" | cut -d '|' -f 1 | grep -qw drug || su postgres -c "createdb drug"
PGPASSWORD=postgres PGOPTIONS="-c client_min_messages=warning" psql -q -h 127.0.0.1 -U postgres -d drug -v ON_ERROR_STOP=1 \
    -f stubs/sqlserver.sql -f Common/schema.sql
