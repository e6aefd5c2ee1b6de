#!/bin/bash
# Installs MariaDB from Debian's packages if missing, starts it, and creates the myvisit database, its user and the schema.
set -e
if ! command -v mariadbd >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start >/dev/null
if ! mariadb -e 'use myvisit' 2>/dev/null; then
  mariadb -e "CREATE DATABASE myvisit; CREATE USER IF NOT EXISTS 'myvisit'@'localhost' IDENTIFIED BY 'myvisit';
    GRANT ALL ON myvisit.* TO 'myvisit'@'localhost';"
  mariadb myvisit < "$(dirname "$0")/schema.sql"
fi
