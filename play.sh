#!/usr/bin/env bash
# Starts the game: builds it, runs the game server stand-in on 127.0.0.1:5080 in the background, then
# the game on the start scene (or the scene named as the first argument), reading typed commands
# from standard input: wait S, click PATH, drag DX DY, screen, quit. The server stops with the game.
set -euo pipefail
cd "$(dirname "$0")"
DOTNET=${DOTNET:-dotnet}
$DOTNET build stubs/GameServer/GameServer.csproj -v q -nologo >&2
$DOTNET build host/Host.csproj -v q -nologo >&2
stubs/GameServer/bin/Debug/net10.0/GameServer 5080 >"${TMPDIR:-/tmp}/gameserver.log" 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for _ in $(seq 50); do
    (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null && break
    sleep 0.1
done
host/bin/Debug/net10.0/Host "$@"
