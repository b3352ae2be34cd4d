#!/usr/bin/env bash
# Builds the solution and runs every test under Mono; ends with a line "N passed, N failed".
set -eo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build FieldSheet.sln -nologo -v:q -clp:NoSummary
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
mono "$runner" tests/FieldSheet.Tests/bin/Debug/net48/FieldSheet.Tests.dll -noshadow "$@" | tee /tmp/fieldsheet-tests.$$.log
code=${PIPESTATUS[0]}
set -e
summary="$(grep -E 'Total: [0-9]+' /tmp/fieldsheet-tests.$$.log | tail -1)"
rm -f /tmp/fieldsheet-tests.$$.log
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
exit $code
