#!/usr/bin/env bash
# Builds the example, starts the SQL Server stand-in (stubs/SqlServer) on 127.0.0.1:14330, the port that
# App.config names, runs the example under Mono, and stops the stand-in.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/SqlClientExample.csproj" -nologo -v q >/dev/null
python3 "$here/../../stubs/SqlServer/sqlserver_standin.py" --port 14330 >/dev/null &
standin=$!
trap 'kill $standin' EXIT
for _ in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null && break; sleep 0.1; done
mono "$here/bin/SqlClientExample.exe"
