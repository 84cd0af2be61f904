#!/usr/bin/env bash
# One command each for what the README lists:
#   bash run.sh install            what a new Debian machine lacks (as root)
#   bash run.sh test               build, then run the tests under Mono and Xvfb
#   bash run.sh start [folder|-U|-US]   build, then start the program
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
# The Windows hosts' stand-ins (stubs/): Shell32 and user32 as libraries, explorer.exe on PATH.
export LD_LIBRARY_PATH=$PWD/stubs/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}
export PATH=$PWD/stubs:$PATH

stubs() {
    mkdir -p stubs/bin
    gcc -shared -fPIC -O2 -o stubs/bin/libShell32.so stubs/shell32.c
    gcc -shared -fPIC -O2 -o stubs/bin/libuser32.so stubs/user32.c
}

case "${1:-}" in
install)
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb gcc openssl python3
    ;;
test)
    stubs
    dotnet build tests -c Release -nologo -v q -clp:NoSummary -p:WarningLevel=0
    runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
    rm -rf tests/bin/Release/net48/{Art,Icons,Emblems,cfsinc.xml,CustomFolderCheck.LOG}
    export HOME=$(mktemp -d)
    export AppData=$HOME/AppData
    # The update server's stand-in, serving a folder the tests fill.
    export CF_CARPETA_ACTUALIZACIONES=$HOME/actualizaciones
    mkdir -p "$CF_CARPETA_ACTUALIZACIONES/cf/update"
    stubs/update-server/serve "$CF_CARPETA_ACTUALIZACIONES" >/dev/null 2>&1 &
    trap 'kill $! 2>/dev/null' EXIT
    set +e
    xvfb-run -a mono "$runner" tests/bin/Release/net48/CustomFolder3.Tests.dll -parallel none -noshadow -noappdomain | tee /tmp/cf3-tests.log
    rc=${PIPESTATUS[0]}
    set -e
    sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/cf3-tests.log |
        awk '{ printf "%d passed, %d failed, %d skipped\n", $1-$2-$3-$4, $2+$3, $4 }'
    exit $rc
    ;;
start)
    shift
    stubs
    export AppData=${AppData:-$HOME/.config}
    dotnet build src -c Release -nologo -v q
    exe=src/bin/Release/net48/CustomFolder3.exe
    if [ -n "${DISPLAY:-}" ]; then mono "$exe" "$@"; else xvfb-run -a mono "$exe" "$@"; fi
    ;;
*)
    echo "usage: bash run.sh install | test | start [folder|-U|-US]" >&2
    exit 2
    ;;
esac
