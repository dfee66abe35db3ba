#!/usr/bin/env bash
# Builds and starts the site as start.sh does, runs the tests against it, stops what it started
# and exits with the tests' status.
cd "$(dirname "$0")"
top=$(pwd)

stop() {
    while read -r what pid; do
        case "$what" in
            pid) kill "$pid" 2> /dev/null ;;
            nginx) nginx -c "$top/run/nginx.conf" -s stop 2> /dev/null ;;
            mariadb) service mariadb stop > /dev/null ;;
        esac
    done < run/started
}

./start.sh || { stop; exit 1; }
dotnet test tests
status=$?
stop
exit $status
