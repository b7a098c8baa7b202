#!/usr/bin/env python3
"""Stand-in for the maker's web service at www.contoso.example (mapped to 127.0.0.1 in /etc/hosts).

POST /error  records a crash report (the posted form) as one JSON line in --log;
GET  /error  gives back every report recorded so far, one JSON object a line;
/licenza     refuses every licence request (403);
anything else is 404.

    python3 stubs/contoso_web.py [--port 80] [--log /tmp/contoso-errors.jsonl]
"""
import argparse
import json
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


class Servizio(BaseHTTPRequestHandler):
    def rispondi(self, codice, testo):
        corpo = testo.encode("utf-8")
        self.send_response(codice)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(corpo)))
        self.end_headers()
        self.wfile.write(corpo)

    def do_GET(self):
        percorso = urllib.parse.urlparse(self.path).path
        if percorso == "/error":
            try:
                with open(self.server.log, encoding="utf-8") as f:
                    self.rispondi(200, f.read())
            except FileNotFoundError:
                self.rispondi(200, "")
        elif percorso == "/licenza":
            self.rispondi(403, "NEGATA")
        else:
            self.rispondi(404, "")

    def do_POST(self):
        percorso = urllib.parse.urlparse(self.path).path
        corpo = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8", "replace")
        if percorso == "/error":
            campi = urllib.parse.parse_qsl(corpo, keep_blank_values=True)
            with open(self.server.log, "a", encoding="utf-8") as f:
                f.write(json.dumps(campi) + "\n")
            self.rispondi(200, "OK")
        elif percorso == "/licenza":
            self.rispondi(403, "NEGATA")
        else:
            self.rispondi(404, "")


if __name__ == "__main__":
    a = argparse.ArgumentParser()
    a.add_argument("--port", type=int, default=80)
    a.add_argument("--log", default="/tmp/contoso-errors.jsonl")
    args = a.parse_args()
    srv = ThreadingHTTPServer(("127.0.0.1", args.port), Servizio)
    srv.log = args.log
    print("contoso web stand-in listening on 127.0.0.1:%d" % args.port, flush=True)
    srv.serve_forever()
