#!/usr/bin/env bash
# Starts the host stand-in with the plug-in: a throwaway MariaDB, the connector API replacement with its sample
# data on port ${CONNECTOR_API_PORT:-8080}, and the MspConfigurationParameters setting that points the plug-in at it.
set -euo pipefail
cd "$(dirname "$0")/../.."
dotnet build ValtaRix.slnx >/dev/null
export CONTROLCENTER_DB=$(stubs/ControlCenter/start-database.sh)
port=${CONNECTOR_API_PORT:-8080}
mono stubs/ConnectorApi/bin/Debug/net48/ConnectorApi.exe "$port" stubs/ConnectorApi/sample-data.json &
trap 'kill $!' EXIT
msp=${XDG_DATA_HOME:-$HOME/.local/share}/Lannoto/LabTech/Msp
mkdir -p "$msp"
echo "{\"ConnectorApiBaseUrl\":\"http://127.0.0.1:$port/api\",\"ConnectorApiKey\":\"local-connector-key\"}" > "$msp/MspConfigurationParameters.json"
mono stubs/ControlCenter/bin/Debug/net48/ControlCenter.exe
