#!/usr/bin/env bash
# Starts the stand-in game server, runs the Player on standard input, and stops the server after.
# Usage: Player/run.sh [file of input lines]     (without a file, type the lines; the end of input quits)
cd "$(dirname "$0")/.." || exit 1
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >&2 && dotnet build Player/Player.csproj -v q -nologo >&2 || exit 1
export GAME_SERVER_PORT="${GAME_SERVER_PORT:-8661}"
export GAME_SERVER_URL="${GAME_SERVER_URL:-http://127.0.0.1:$GAME_SERVER_PORT/sgame}"
dotnet run --no-build --project stubs/GameServer >&2 &
server=$!
trap 'kill $server 2>/dev/null; wait $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$GAME_SERVER_PORT") 2>/dev/null; do
  kill -0 $server 2>/dev/null || exit 1
  sleep 0.2
done
if [ -n "$1" ]; then dotnet run --no-build --project Player < "$1"; else dotnet run --no-build --project Player; fi
