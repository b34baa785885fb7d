#!/bin/sh
# Builds the whole solution, then runs the xunit tests under Mono (through xvfb, for the WinForms controls).
set -e
cd "$(dirname "$0")/.."
dotnet build BrameVel.sln -v q -nologo -clp:NoSummary
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
# -noappdomain: in an application domain of the runner's, the program would find no entry assembly
# (its version is the installed version the update check sends).
MONO_IOMAP=all xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/BrameVel.Tests/bin/Debug/net48/BrameVel.Tests.dll -noappdomain
