#!/usr/bin/env python3
"""Stand-in for the push-notification service that Guest.GuestXMLJson.SendNotification posts to.

It cannot be had here, so this listener on 127.0.0.1 accepts every POST, answers 200 and records
the body as one line in the log file given on the command line (and on its output). A GET answers
the lines recorded so far, one per line, so a run can show what was sent.
usage: push.py PORT LOGFILE
"""
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PORT, LOG = int(sys.argv[1]), sys.argv[2]
open(LOG, "w").close()


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        line = " ".join(body.split())
        with open(LOG, "a", encoding="utf-8") as log:
            log.write(line + "\n")
        print("push: " + line, flush=True)
        self.answer(b'{"success":1}')

    def do_GET(self):
        with open(LOG, "rb") as log:
            self.answer(log.read())

    def answer(self, data):
        self.send_response(200)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
