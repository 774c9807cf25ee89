#!/bin/bash
# Stops the site (nginx, fastcgi-mono-server4) and the private PostgreSQL cluster.
. "$(dirname "$0")/common.sh"
site_stop
pg_stop
echo "stopped"
