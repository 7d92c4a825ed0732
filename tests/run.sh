#!/usr/bin/env bash
# Builds the web app and its tests, then runs them under Mono with xunit's console runner.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/NDV.Tests -nologo -v q || exit 1
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net4*/xunit.console.exe | tail -n 1)
out=$(mktemp)
mono "$runner" tests/NDV.Tests/bin/NDV.Tests.dll -noshadow -parallel none | tee "$out"
rc=${PIPESTATUS[0]}
# xunit's summary as the plain closing line "N passed, N failed, N skipped"
sed -n 's/.*Total: \([0-9]*\), Errors: [0-9]*, Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3/p' "$out" | tail -n 1 |
    while read -r total failed skipped; do echo "tests: $((total - failed - skipped)) passed, $failed failed, $skipped skipped"; done
rm -f "$out"
exit "$rc"
