#!/bin/bash
# Builds CalviMex when needed and starts it: ./start.sh [file.apk]
here="$(cd "$(dirname "$0")" && pwd)"
apk="${1:+$(realpath "$1")}"
dotnet build "$here/src" -nologo -v q >&2 || exit 1
# The code joins paths with backslashes, and Program writes its helper to %TEMP%.
export MONO_IOMAP=all TEMP="${TEMP:-${TMPDIR:-/tmp}}"
if [ -n "$DISPLAY" ]; then run=(); else run=(xvfb-run -a); fi
exec "${run[@]}" mono "$here/src/bin/Debug/net48/CalviMex.exe" ${apk:+"$apk"}
