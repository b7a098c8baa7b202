#!/usr/bin/env bash
# Starts ZalvoVia under Mono with the stand-ins it talks to: the ZENTEFEN server (stubs/zentefen_server.py,
# 127.0.0.1:8877) and the maker's web service (stubs/contoso_web.py, 127.0.0.1:80). The stand-ins stop
# when ZalvoVia ends. Needs .ci/setup to have run (it maps www.contoso.example to 127.0.0.1).
set -euo pipefail
cd "$(dirname "$0")"
if ! getent hosts www.contoso.example | grep -q '^127\.0\.0\.1'; then
    echo "www.contoso.example must map to 127.0.0.1 in /etc/hosts: run 'sudo bash .ci/setup' first" >&2
    exit 1
fi
[ -f ZalvoVia/bin/Debug/net48/ZalvoVia.exe ] || dotnet build ZalvoVia/ZalvoVia.csproj
python3 stubs/zentefen_server.py --port 8877 & zentefen=$!
python3 stubs/contoso_web.py --port 80 & web=$!
trap 'kill $zentefen $web 2>/dev/null' EXIT
sleep 1
DISPLAY="${DISPLAY:-:99}" MONO_IOMAP=all mono ZalvoVia/bin/Debug/net48/ZalvoVia.exe
