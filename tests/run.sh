#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono on an Xvfb display; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
bash .ci/printer.sh
if [ -z "${DISPLAY:-}" ]; then
	export DISPLAY=:99
	pgrep -f "Xvfb :99" >/dev/null || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 2; }
fi
dotnet build CymetoKnowledgeBlocks.sln -c Debug -nologo -v q || exit 1
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=$(mktemp)
mono "$runner" tests/bin/Debug/net48/Cymeto.Tests.dll -noappdomain 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
sum=$(grep -E "Total: [0-9]+" "$out" | tail -1)
total=$(echo "$sum" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$sum" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$sum" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$sum" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((${total:-0} - ${failed:-0} - ${skipped:-0})) passed, $((${failed:-0} + ${errors:-0})) failed"
[ -n "$sum" ] || exit 1
exit $rc
