#!/usr/bin/env bash
# Starts one program with what it needs from stubs/, under Xvfb when no display is set:
#   ./start.sh Tutorial | ./start.sh Photo | ./start.sh ColoringExample | ./start.sh BubblerExample
set -u
cd "$(dirname "$0")"
. tools/setup.sh
case "${1:-}" in
  Tutorial) dotnet build Tutorial/Tutorial.csproj -v q -nologo >/dev/null && exec mono Tutorial/bin/Debug/net48/Tutorial.exe ;;
  Photo) dotnet build Photo_to_Cartoon/PhotoToCartoon.csproj -v q -nologo >/dev/null && exec mono Photo_to_Cartoon/bin/Debug/net48/PhotoToCartoon.exe ;;
  ColoringExample) dotnet build ColoringExample/ColoringExample.csproj -v q -nologo >/dev/null && exec mono ColoringExample/bin/Debug/net48/ColoringExample.exe bin/examples ;;
  BubblerExample) dotnet build BubblerExample/BubblerExample.csproj -v q -nologo >/dev/null && exec mono BubblerExample/bin/Debug/net48/BubblerExample.exe bin/examples ;;
  *) echo "usage: ./start.sh Tutorial|Photo|ColoringExample|BubblerExample"; exit 2 ;;
esac
