#!/usr/bin/env bash
# Installs Mono, Xvfb and PostgreSQL when missing, starts PostgreSQL and creates the database (default processdirective).
set -e
db=${1:-processdirective}
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v pg_ctlcluster >/dev/null \
	|| [ ! -e /usr/lib/mono/4.5/I18N.CJK.dll ] || [ ! -e /usr/lib/mono/4.5/System.Windows.Forms.dll ]; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel libmono-system-windows-forms4.0-cil libmono-i18n-cjk4.0-cil xvfb xauth postgresql fonts-ipafont-gothic
fi
if ! pg_isready -q; then
	# left behind by a server that no longer runs; their PIDs may now belong to other processes
	rm -f /var/lib/postgresql/15/main/postmaster.pid /var/run/postgresql/.s.PGSQL.5432.lock
	pg_ctlcluster 15 main start
fi
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\""
if [ -z "$(su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = '$db'\"")" ]; then
	su postgres -c "createdb $db"
	cat db/schema.sql db/sample.sql | su postgres -c "psql -q -v ON_ERROR_STOP=1 -d $db"
fi
