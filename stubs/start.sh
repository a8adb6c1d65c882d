#!/usr/bin/env bash
# The start: builds, starts the stand-in server, then the game through the Android launcher (under Xvfb when there is no display).
# Console answers for the game's dialogs are read from this script's standard input.
set -euo pipefail
cd "$(dirname "$0")/.."
HTTP_PORT=${HTTP_PORT:-8089}
dotnet build RallaVia.slnx -v q -nologo >/dev/null
out=stubs/Server/bin/Debug/net10.0
dotnet "$out/Server.dll" --http-port "$HTTP_PORT" > >(sed 's/^/[server] /') 2>&1 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
for i in $(seq 1 100); do
  (exec 3<>/dev/tcp/127.0.0.1/9933) 2>/dev/null && break
  sleep 0.2
done
# Every http:// request of the game goes to the stand-in server.
export http_proxy=http://127.0.0.1:$HTTP_PORT
game=stubs/Launcher/bin/Debug/net10.0/Launcher.dll
if [ -z "${DISPLAY:-}" ]; then
  # No display and no sound card: Xvfb, and OpenAL's null output.
  ALSOFT_DRIVERS=null xvfb-run -a -s "-screen 0 480x800x24" dotnet "$game"
else
  dotnet "$game"
fi
