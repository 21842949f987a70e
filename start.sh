#!/usr/bin/env bash
# Starts the program as a user would: builds, starts the SQL Server stand-in (its sample database
# is built on the first run), then the POS stand-in, which loads the add-in, on $DISPLAY. The SQL
# Server stand-in stops when the POS window closes.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build RALVITRO4POS.slnx -nologo -v q -clp:NoSummary
export MONO_IOMAP=all
# The add-in looks for the packing-list helper under %ProgramFiles%.
export ProgramFiles="$PWD/stubs/PrintPicklist/bin/ProgramFiles"
mono stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe &
sql=$!
trap 'kill $sql 2>/dev/null' EXIT
for _ in $(seq 100); do
  (echo >/dev/tcp/127.0.0.1/14330) 2>/dev/null && break
  sleep 0.2
done
mono stubs/PosHost/bin/Debug/net48/PosStandIn.exe
