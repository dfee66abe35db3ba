#!/usr/bin/env bash
# Installs what this machine lacks to build, run and test the site; safe to run again.
set -e
cd "$(dirname "$0")"
missing=""
for package in mono-complete mono-fastcgi-server4 nginx-light mariadb-server; do
    dpkg -s "$package" > /dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi
(cd src && npm ci --no-audit --no-fund)
