#!/usr/bin/env bash
# Stand-in for the SQL Server database: installs MariaDB from Debian if missing, starts it,
# creates database eip and its user, and loads db/schema.sql. Safe to run again.
set -e
cd "$(dirname "$0")/.."
if ! command -v mariadbd >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS eip;
CREATE USER IF NOT EXISTS 'eip'@'localhost' IDENTIFIED BY 'eip';
CREATE USER IF NOT EXISTS 'eip'@'127.0.0.1' IDENTIFIED BY 'eip';
GRANT ALL ON eip.* TO 'eip'@'localhost';
GRANT ALL ON eip.* TO 'eip'@'127.0.0.1';"
mariadb eip < db/schema.sql
