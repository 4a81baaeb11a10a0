#!/usr/bin/env python3
# Stand-in for the provider's account web service (https://services.provider.example/AccountService,
# SOAP 1.1, contract in 002_AlteTecCirroStoreBackup/src/AccountServiceReference), which KeyUploadProcess
# calls. It answers SetPublicKey(username, publicKey) by registering the key for that user on the
# stand-in backup server (a line appended to <provider root>/<user>/authorized_keys) and answering "ok";
# an empty or unusable user name or key gets an answer that does not start with "ok".
# Provider root, as for the ssh/rsync stand-ins: $CIRROSTORE_PROVIDER_ROOT, else <repo>/out/provider.
# Run setup.sh first (host name, certificate, trust). Python standard library only.
#   python3 account_service.py [--port 443] [--cert F --key F]
import argparse, os, socket, ssl, sys
import xml.etree.ElementTree as ET
from http.server import HTTPServer, BaseHTTPRequestHandler
from socketserver import ThreadingMixIn
from xml.sax.saxutils import escape

NS = "https://services.provider.example/cirrostore"
ACTION = NS + "/SetPublicKey"
HERE = os.path.dirname(os.path.abspath(__file__))
CERT_DIR = "/etc/cirrostore-stand-in"


def provider_root():
    return os.environ.get("CIRROSTORE_PROVIDER_ROOT") or os.path.join(HERE, "..", "..", "out", "provider")


def set_public_key(user, key):
    user, key = (user or "").strip(), (key or "").strip()
    if not user or not key:
        return "error: user name and public key are required"
    if "/" in user or user in (".", "..") or "\n" in key:
        return "error: invalid user name or public key"
    folder = os.path.join(provider_root(), user)
    os.makedirs(os.path.join(folder, "daily"), exist_ok=True)
    with open(os.path.join(folder, "authorized_keys"), "a") as f:
        f.write(key + "\n")
    return "ok"


def local(tag):
    return tag.rsplit("}", 1)[-1]


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        action = (self.headers.get("SOAPAction") or "").strip('"')
        if self.path.rstrip("/") != "/AccountService" or action != ACTION:
            return self.reply(404 if action == ACTION else 500, fault("Unknown operation " + action))
        try:
            values = {local(e.tag): e.text for e in ET.fromstring(body).iter()}
        except ET.ParseError as e:
            return self.reply(500, fault("Bad request: %s" % e))
        result = set_public_key(values.get("username"), values.get("publicKey"))
        self.log_message("SetPublicKey(%r) -> %s", values.get("username"), result)
        self.reply(200, envelope('<SetPublicKeyResponse xmlns="%s"><SetPublicKeyResult>%s</SetPublicKeyResult>'
                                 '</SetPublicKeyResponse>' % (NS, escape(result))))

    def reply(self, code, text):
        data = text.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def envelope(inner):
    return ('<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/">'
            '<s:Body>%s</s:Body></s:Envelope>' % inner)


def fault(text):
    return envelope('<s:Fault><faultcode>s:Client</faultcode><faultstring>%s</faultstring></s:Fault>' % escape(text))


class Server(ThreadingMixIn, HTTPServer):
    daemon_threads = True
    allow_reuse_address = True


def main():
    p = argparse.ArgumentParser(description="Account service stand-in (HTTPS, SOAP 1.1 SetPublicKey)")
    p.add_argument("--host", default="127.0.0.1")
    p.add_argument("--port", type=int, default=443)
    p.add_argument("--cert", default=os.path.join(CERT_DIR, "services.provider.example.crt"))
    p.add_argument("--key", default=os.path.join(CERT_DIR, "services.provider.example.key"))
    a = p.parse_args()
    with socket.socket() as s:  # SO_REUSEADDR (kept for quick restarts) must not hide a running one
        if s.connect_ex((a.host, a.port)) == 0:
            sys.exit("account service stand-in: %s:%d is already in use" % (a.host, a.port))
    ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    ctx.load_cert_chain(a.cert, a.key)
    server = Server((a.host, a.port), Handler)
    server.socket = ctx.wrap_socket(server.socket, server_side=True)
    print("account service stand-in on https://%s:%d/AccountService, provider root %s"
          % (a.host, a.port, os.path.abspath(provider_root())), file=sys.stderr, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
