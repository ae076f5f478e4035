#!/bin/sh
# Builds the solution and runs every test with xunit's console runner under Mono
# (under Xvfb when there is no display). Prints "N passed, N failed" last.
set -e
cd "$(dirname "$0")"
dotnet build KeyGraph.sln -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
set +e
xvfb=""
[ -z "$DISPLAY" ] && xvfb="xvfb-run -a"
$xvfb mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -xml tests/bin/results.xml
status=$?
set -e
passed=$(grep -o '<assembly [^>]*' tests/bin/results.xml | sed -n 's/.* passed="\([0-9]*\)".*/\1/p')
failed=$(grep -o '<assembly [^>]*' tests/bin/results.xml | sed -n 's/.* failed="\([0-9]*\)".*/\1/p')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $status
