#!/usr/bin/env bash
# Installs the Debian packages when they are missing, starts a throwaway MariaDB, builds everything and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
packages="mono-devel libmono-system-windows-forms4.0-cil libmono-system-web4.0-cil xvfb xauth mariadb-server"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi
export CONTROLCENTER_DB=$(stubs/ControlCenter/start-database.sh 2>/dev/null)
xvfb-run -a dotnet test ValtaRix.slnx
