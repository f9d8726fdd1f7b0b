#!/bin/bash
# Starts the game: builds it and the server stand-in, starts the server on a free loopback port with its data
# file, then runs the game, which reads the player's commands from standard input (see README). The server stops
# when the game ends.
#   ./start.sh [SCENE]           SCENE: another scene to boot instead of the boot scene
#   SERVER_DATA=path             the server's data file (default ./server-data.json)
#   GAME_PLAYERPREFS=path        the game's PlayerPrefs file (default ./playerprefs.json)
#   GAME_RESOURCES=path          the Resources folder the game reads (default ./Resources)
set -e
cd "$(dirname "$0")"
root=$(pwd)

dotnet build Game.csproj -nologo -v:q -clp:ErrorsOnly >&2
dotnet build stubs/server/Server.csproj -nologo -v:q -clp:ErrorsOnly >&2

port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
log=$(mktemp)
dotnet stubs/server/bin/Debug/net10.0/Server.dll --port "$port" --data "${SERVER_DATA:-$root/server-data.json}" > "$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
until grep -q "listening" "$log"; do
	kill -0 $server 2>/dev/null || { cat "$log" >&2; exit 1; }
	sleep 0.1
done

export GAME_SERVER="http://127.0.0.1:$port"
export GAME_PLAYERPREFS="${GAME_PLAYERPREFS:-$root/playerprefs.json}"
export GAME_RESOURCES="${GAME_RESOURCES:-$root/Resources}"
dotnet bin/Debug/net10.0/Game.dll "$@"
