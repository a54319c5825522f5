#!/usr/bin/env bash
# Builds everything and runs the tests under Mono; exits non-zero when the build or a test fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Security.sln -nologo -v q
# the registry the tests write (Mono keeps it in files): theirs, not the machine's /etc/mono/registry
export MONO_REGISTRY_PATH="$PWD/tests/Security.Tests/bin/Debug/net48/registry"
# the controls' tests draw on an X display: Xvfb's when none is set
x=(); [ -n "${DISPLAY:-}" ] || x=(xvfb-run -a)
"${x[@]}" mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/Security.Tests/bin/Debug/net48/Security.Tests.dll -noappdomain "$@"
