#!/usr/bin/env bash
# Starts the program: builds the snap-in with the stand-ins, starts the EIS services stand-in on the
# port of src/MMC.SMM.dll.config, then opens the MMC console stand-in with the snap-in (under
# xvfb-run where there is no display). Closing the console stops the server.
set -e
cd "$(dirname "$0")"
dotnet build stubs/EisServer/EisServer.csproj -nologo -v q
dotnet build stubs/MMCConsole/MMCConsole.csproj -nologo -v q
mono stubs/EisServer/bin/Debug/net48/EisServer.exe < /dev/null &
server=$!
trap 'kill $server' EXIT
sleep 3
console="mono stubs/MMCConsole/bin/Debug/net48/MMCConsole.exe src/bin/Debug/net48/MMC.SMM.dll"
if [ -n "$DISPLAY" ]; then $console; else xvfb-run -a -s "-screen 0 1024x768x24" $console; fi
