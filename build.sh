#!/usr/bin/env bash
# Builds every part and runs all tests under Mono. Needs MariaDB with the test users of .ci/run
# and an X display (Xvfb) for the WinForms tests.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Plugins.slnx -nologo -v q
runner=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
set +e
mono "$runner" tests/bin/Debug/Tests.dll -noappdomain -parallel none | tee tests/bin/xunit.out
code=${PIPESTATUS[0]}
awk -F'[:,]' '/Total:/ { printf "xunit: %d passed, %d failed, %d skipped\n", $2 - $4 - $6 - $8, $4 + $6, $8 }' tests/bin/xunit.out
exit $code
