#!/usr/bin/env bash
# Builds WebPo and starts it on http://127.0.0.1:8080/ with the stand-ins from stubs/;
# "bash run.sh test" runs the tests against it instead of waiting.
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q src/WebPo
mkdir -p stubs/bin
mcs -nologo -out:stubs/bin/SqlServer.exe -r:System.Data -r:Mono.Data.Sqlite stubs/SqlServer.cs
mcs -nologo -out:stubs/bin/SapXi.exe stubs/SapXi.cs
trap 'kill $(jobs -p) 2>/dev/null' EXIT
mono stubs/bin/SqlServer.exe &
mono stubs/bin/SapXi.exe &
fastcgi-mono-server4 /applications=/:$PWD/src/WebPo,/BizTalk:$PWD/stubs/BizTalk /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -c src/nginx.conf &
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8080/ && break; sleep 1; done
echo "WebPo: http://127.0.0.1:8080/"
if [ "$1" = test ]; then dotnet test tests; else wait; fi
