#!/usr/bin/env bash
# Starts the program under Mono: builds it when needed, sets up the printer, and uses an Xvfb display
# on :99 when no DISPLAY is set. Arguments are handed on (one argument: a document to open).
cd "$(dirname "$0")"
exe=002_CymetoKnowledgeBlocks/bin/Debug/net48/Cymeto.KnowledgeBlocks.exe
[ -f "$exe" ] || dotnet build CymetoKnowledgeBlocks.sln -c Debug -nologo -v q || exit 1
bash .ci/printer.sh
if [ -z "${DISPLAY:-}" ]; then
	export DISPLAY=:99
	pgrep -f "Xvfb :99" >/dev/null || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 2; }
fi
exec mono "$exe" "$@"
