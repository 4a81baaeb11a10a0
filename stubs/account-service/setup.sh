#!/usr/bin/env bash
# Setup for the account service stand-in (stands in for the provider's https://services.provider.example):
# points services.provider.example at 127.0.0.1 in /etc/hosts, makes a self-signed certificate for that
# name (once, in /etc/cirrostore-stand-in/), and makes the machine and Mono trust it
# (update-ca-certificates, then cert-sync for Mono's store). Needs root; downloads nothing; idempotent.
set -euo pipefail
NAME=services.provider.example
DIR=/etc/cirrostore-stand-in
CA=/usr/local/share/ca-certificates/cirrostore-$NAME.crt

grep -qE "^[^#]*[[:space:]]$NAME([[:space:]]|\$)" /etc/hosts || echo "127.0.0.1 $NAME" >> /etc/hosts

mkdir -p "$DIR"
if [ ! -s "$DIR/$NAME.crt" ] || [ ! -s "$DIR/$NAME.key" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=$NAME" \
        -addext "subjectAltName=DNS:$NAME" -keyout "$DIR/$NAME.key" -out "$DIR/$NAME.crt" 2>/dev/null
fi

if ! cmp -s "$DIR/$NAME.crt" "$CA"; then
    mkdir -p "$(dirname "$CA")"
    cp "$DIR/$NAME.crt" "$CA"
    update-ca-certificates >/dev/null
    cert-sync /etc/ssl/certs/ca-certificates.crt >/dev/null
fi
echo "account service stand-in setup done: $NAME -> 127.0.0.1, certificate $DIR/$NAME.crt trusted"
