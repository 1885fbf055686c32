#!/usr/bin/env bash
# Starts the stand-in domain controller (slapd, on 127.0.0.1 at the port given, 3890 by default)
# with a new database in a temporary folder loaded from domain.ldif; prints slapd's process id.
set -e
cd "$(dirname "$0")"
port=${1:-3890}
db=$(mktemp -d)
sed "s|DATABASE|$db|; s|pidfile slapd.pid|pidfile $db/slapd.pid|" slapd.conf > "$db/slapd.conf"
cp ad.schema rootdse.ldif "$db/"
slapadd -f "$db/slapd.conf" -l domain.ldif >/dev/null 2>&1 || { slapadd -f "$db/slapd.conf" -l domain.ldif; exit 1; }
(cd "$db" && /usr/sbin/slapd -f "$db/slapd.conf" -h "ldap://127.0.0.1:$port/")
for i in $(seq 50); do [ -s "$db/slapd.pid" ] && break; sleep 0.1; done
cat "$db/slapd.pid"
