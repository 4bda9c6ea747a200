#!/usr/bin/env bash
# Starts the stand-in server and the app on the host runner, which then reads commands from standard input.
# Usage: ./start.sh [--app nats|guardian] [--state DIR] [--location LAT,LNG]   (Drone Assist by default)
set -euo pipefail
cd "$(dirname "$0")"
run=$(mktemp -d)
for project in stubs/Host/Host.csproj stubs/Server/Server.csproj; do
  dotnet build "$project" -nologo -v q >"$run/build.log" 2>&1 || { cat "$run/build.log"; exit 1; }
done
state=device-state; previous=
for arg in "$@"; do [ "$previous" = --state ] && state=$arg; previous=$arg; done
mkdir -p "$state"
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --port 0 --cert-out "$run/server.pem" --auth-state "$state/server-auth.json" >"$run/server.log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -rf "$run"' EXIT
until grep -qs listening "$run/server.log"; do kill -0 $server || { cat "$run/server.log"; exit 1; }; sleep 0.2; done
port=$(sed -n 's/^listening https:\/\/127\.0\.0\.1:\([0-9]*\).*/\1/p' "$run/server.log")
echo "server at https://127.0.0.1:$port (certificate $run/server.pem, log $run/server.log); type help for the commands" >&2
SSL_CERT_FILE="$run/server.pem" GUARDIAN_SERVER="127.0.0.1:$port" dotnet stubs/Host/bin/Debug/net10.0/Host.dll "$@"
