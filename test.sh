#!/usr/bin/env bash
# Builds everything and runs the tests under Mono; exits non-zero when the build or a test fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Security.sln -nologo -v q
# the registry the tests write (Mono keeps it in files): theirs, not the machine's /etc/mono/registry
export MONO_REGISTRY_PATH="$PWD/tests/Security.Tests/bin/Debug/net48/registry"
# the controls' tests draw on an X display: Xvfb's when none is set
x=(); [ -n "${DISPLAY:-}" ] || x=(xvfb-run -a)
# Mono's net.tcp listener can miss a new connection at random (about 1 run in 5), and the client then waits
# for ever in Open: a run still going after 10 minutes is ended (its directory stand-ins with it) and run again
for try in 1 2 3 4; do
  rc=0
  timeout -k 10 600 "${x[@]}" mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/Security.Tests/bin/Debug/net48/Security.Tests.dll -noappdomain "$@" || rc=$?
  [ "$rc" -eq 124 ] || [ "$rc" -eq 137 ] || exit "$rc"  # 137: ended by the KILL that -k sends
  echo "test run $try stopped after 10 minutes: run again" >&2
  pkill -f "slapd -f ${TMPDIR:-/tmp}/gardalin-ldap-" || true
done
exit 124
