#!/usr/bin/env bash
# Starts the host stand-in with the plug-in: a throwaway MariaDB, the connector API replacement with its sample
# data on port ${CONNECTOR_API_PORT:-8080}, and the MspConfigurationParameters setting that points the plug-in at it.
# The database and the replacement are started only when nothing answers on their ports, and keep running when the
# host closes, so that a registration made in one start is still known at the next.
set -euo pipefail
cd "$(dirname "$0")/../.."
dotnet build ValtaRix.slnx >/dev/null
export CONTROLCENTER_DB=$(stubs/ControlCenter/start-database.sh)
port=${CONNECTOR_API_PORT:-8080}
if ! (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null; then
    nohup mono stubs/ConnectorApi/bin/Debug/net48/ConnectorApi.exe "$port" stubs/ConnectorApi/sample-data.json \
        >"/tmp/valtarix-connector-api-$port.log" 2>&1 &
fi
msp=${XDG_DATA_HOME:-$HOME/.local/share}/Lannoto/LabTech/Msp
mkdir -p "$msp"
echo "{\"ConnectorApiBaseUrl\":\"http://127.0.0.1:$port/api\",\"ConnectorApiKey\":\"local-connector-key\"}" > "$msp/MspConfigurationParameters.json"
mono stubs/ControlCenter/bin/Debug/net48/ControlCenter.exe
