#!/usr/bin/env bash
# Builds everything and runs the tests under Mono with the xunit console runner, on $DISPLAY
# (Windows Forms needs an X server: Xvfb will do). Ends with one line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build RALVITRO4POS.slnx -nologo -v q -clp:NoSummary || exit 1
export MONO_IOMAP=all
out=tests/bin/Debug/net48
# The add-in's own debug lines go to the log only.
mono "$out/xunit.console.exe" "$out/RALVITRO4POS.Tests.dll" -parallel none -noshadow "$@" | tee /tmp/ralvitro-tests.log | grep -v ' DEBUG: '
status=${PIPESTATUS[0]}
summary=$(grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' /tmp/ralvitro-tests.log | tail -1)
read -r total errors failed skipped <<<"$(echo "$summary" | grep -Eo '[0-9]+' | tr '\n' ' ')"
echo "tests: $((${total:-0} - ${errors:-0} - ${failed:-0} - ${skipped:-0})) passed, $((${errors:-0} + ${failed:-0})) failed"
[ -n "$summary" ] && exit "$status" || exit 1
