#!/bin/sh
# Stand-in for the desktop's opener (xdg-open) and for the Windows programs the toolbar starts
# (Explorer.exe, IEXPLORE.EXE, Wps.exe): it opens nothing and only records what it was asked to open,
# one line "program arguments" a call, in $MELRONIX_OPENED (default /tmp/melronix-opened.log).
printf '%s %s\n' "$(basename "$0")" "$*" >> "${MELRONIX_OPENED:-/tmp/melronix-opened.log}"
