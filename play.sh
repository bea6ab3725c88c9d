#!/usr/bin/env bash
# Starts the game: builds it, runs the game server stand-in on 127.0.0.1:$PORT (default 5080) in the
# background, then the game on the start scene (or the scene named as the first argument), reading
# typed commands from standard input: wait S, click PATH, drag DX DY, screen, pause, resume, quit. The
# server keeps the players in $GAME_DATA_DIR/server-players.json and stops with the game.
set -euo pipefail
cd "$(dirname "$0")"
DOTNET=${DOTNET:-dotnet}
PORT=${PORT:-5080}
OUT=host/bin/Debug/net10.0
export GAME_DATA_DIR=${GAME_DATA_DIR:-$OUT/userdata}
LOG="${TMPDIR:-/tmp}/gameserver-$PORT.log"
if (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; then
    echo "port $PORT is in use; choose another with PORT=..." >&2
    exit 1
fi
$DOTNET build stubs/GameServer/GameServer.csproj -v q -nologo >&2
$DOTNET build host/Host.csproj -v q -nologo >&2
echo "{\"url\": \"http://127.0.0.1:$PORT\"}" >$OUT/Resources/Settings/Server.json
mkdir -p "$GAME_DATA_DIR"
: >"$LOG"
stubs/GameServer/bin/Debug/net10.0/GameServer $PORT "$GAME_DATA_DIR/server-players.json" >"$LOG" 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null; wait $SERVER 2>/dev/null || true' EXIT
for _ in $(seq 100); do
    grep -q listening "$LOG" && break
    sleep 0.1
done
$OUT/Host "$@"
