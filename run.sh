#!/usr/bin/env bash
# Starts the game server stand-in on 127.0.0.1 and the game, whose requests reach it through the
# HTTP_PROXY setting; typed commands go to the game (see README), and a scene's name opens that
# scene first. Ends the stand-in on exit.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${SERVER_PORT:-18080}"
dotnet build start/Start.csproj -nologo -v q >/dev/null
dotnet build stubs/Server/Server.csproj -nologo -v q >/dev/null
SERVER_PORT="$PORT" dotnet stubs/Server/bin/Debug/net10.0/GameServerStandIn.dll &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do
  (echo > /dev/tcp/127.0.0.1/"$PORT") 2>/dev/null && break
  sleep 0.1
done
HTTP_PROXY="http://127.0.0.1:$PORT" dotnet start/bin/Debug/net10.0/Start.dll "$@"
