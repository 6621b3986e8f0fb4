#!/usr/bin/env python3
# Stand-in for HTML 11's licence server: a tiny local HTTP server that refuses every key.
# Usage: license-server.py [LOG]. It listens on a free port of localhost and prints that port;
# each request's method and path is appended to LOG. Point HTML11_LICENSE_SERVER at http://localhost:<port>/.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Refuse(BaseHTTPRequestHandler):
    def do_GET(self):
        self.refuse()

    def do_POST(self):
        self.refuse()

    def refuse(self):
        self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if len(sys.argv) > 1:
            with open(sys.argv[1], "a") as log:
                log.write(self.command + " " + self.path + "\n")
        body = b"invalid"
        self.send_response(403)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


server = HTTPServer(("localhost", 0), Refuse)
print(server.server_port, flush=True)
server.serve_forever()
