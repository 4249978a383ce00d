#!/bin/sh
# Starts the stand-in fleet server on loopback: stubs/Server/start.sh [http port] [https port]
# The https certificate is made here once; callers trust it through their environment
# (SSL_CERT_FILE=stubs/Server/.cert/server.crt), never by turning certificate checks off.
set -e
cd "$(dirname "$0")"
HTTP_PORT=${1:-${HttpPort:-5080}}
HTTPS_PORT=${2:-${HttpsPort:-5443}}
CERT_DIR=${CERT_DIR:-.cert}
CERT_SAN=${CERT_SAN:-IP:127.0.0.1,DNS:localhost}
mkdir -p "$CERT_DIR"
[ -f "$CERT_DIR/server.crt" ] || openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj "/CN=localhost" \
  -addext "subjectAltName=$CERT_SAN" -keyout "$CERT_DIR/server.key" -out "$CERT_DIR/server.crt" 2>/dev/null
echo "certificate: $CERT_DIR/server.crt"
exec dotnet run --project Server.csproj -- --HttpPort="$HTTP_PORT" --HttpsPort="$HTTPS_PORT" \
  --CertFile="$CERT_DIR/server.crt" --KeyFile="$CERT_DIR/server.key"
