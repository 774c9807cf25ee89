#!/bin/bash
# Installs what is missing, builds, creates the database if missing, starts the site and leaves it running.
. "$(dirname "$0")/common.sh"
install_missing
build
db_ensure
site_start
echo
echo "Site:          http://127.0.0.1:$WEB_PORT/Default.aspx"
echo "Administrator: account admin, password admin"
echo "Stop with:     scripts/stop.sh"
