#!/usr/bin/env bash
# Starts one program with what it needs from stubs/, under Xvfb when no display is set:
#   ./start.sh Tutorial | ./start.sh Photo | ./start.sh ColoringExample | ./start.sh BubblerExample
set -u
cd "$(dirname "$0")"
. tools/setup.sh
case "${1:-}" in
  Tutorial) dotnet build 002_Tutorial/Tutorial.csproj -v q -nologo >/dev/null && exec mono 002_Tutorial/bin/Debug/net48/Tutorial.exe ;;
  *) echo "usage: ./start.sh Tutorial"; exit 2 ;;
esac
