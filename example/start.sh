#!/usr/bin/env bash
# Starts the score server stand-in on a loopback port and the example, which reaches it through the
# http_proxy setting; progress and high scores are kept in PLAYERPREFS_DIR.
set -e
cd "$(dirname "$0")/.."
dotnet build example/Example.csproj -v quiet -nologo > /dev/null
dotnet build stubs/ScoreServer/ScoreServer.csproj -v quiet -nologo > /dev/null
port=${SCORE_SERVER_PORT:-5055}
dotnet stubs/ScoreServer/bin/Debug/net10.0/ScoreServer.dll "$port" > /dev/null &
server=$!
trap 'kill $server' EXIT
sleep 1
http_proxy=http://127.0.0.1:$port no_proxy= PLAYERPREFS_DIR=${PLAYERPREFS_DIR:-$HOME/.game-playerprefs} \
	dotnet example/bin/Debug/net10.0/Example.dll
