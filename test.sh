#!/usr/bin/env bash
# Installs what is missing, builds every part and runs the tests under Mono and Xvfb, each with a
# fresh HOME for the registry. Ends with the line "N passed, N failed".
set -u
cd "$(dirname "$0")"
. tools/setup.sh
dotnet build PhotoToCartoon.sln -v q -nologo || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
export HOME=$(mktemp -d)
mono "$runner" tests/bin/Debug/net48/Tests.dll -parallel none -xml "$HOME/xunit.xml" "$@"
status=$?
passed=$(grep -o 'passed="[0-9]*"' "$HOME/xunit.xml" | head -1 | tr -dc 0-9)
failed=$(grep -o 'failed="[0-9]*"' "$HOME/xunit.xml" | head -1 | tr -dc 0-9)
echo "${passed:-0} passed, ${failed:-0} failed"
exit $status
