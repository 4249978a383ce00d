#!/bin/sh
# Starts the program as a user runs it: the replacement server in the background (with its
# certificate), then the phone stand-in with the app, its first server pointed at that server.
# stubs/PhoneHost/run.sh [httpPort] [httpsPort]
cd "$(dirname "$0")/../.."
HTTPS_PORT=${2:-5443}
dotnet build -v q stubs/Server >/dev/null && dotnet build -v q stubs/PhoneHost >/dev/null || exit 1
stubs/Server/start.sh "${1:-5080}" "$HTTPS_PORT" >/dev/null 2>&1 &
trap 'pkill -f "HttpsPort=$HTTPS_PORT"' EXIT
until curl -s -o /dev/null --cacert stubs/Server/.cert/server.crt "https://localhost:$HTTPS_PORT/"; do sleep 1; done
PHONEHOST_DATA=${PHONEHOST_DATA:-stubs/PhoneHost/.data} SSL_CERT_FILE=stubs/Server/.cert/server.crt LORMENEX_SERVERADDRESS="https://localhost:$HTTPS_PORT/" \
  dotnet run --no-build --project stubs/PhoneHost
