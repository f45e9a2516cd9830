#!/usr/bin/env python3
# Stand-in for the workflow (DingTalk) service that QcIssueResultManager.GetProcessNo calls (setting DingTalk:ProcessUrl).
# POST /process/start with the QC issue as JSON starts an approval instance and answers, as the service does,
# a line of time and status followed by the JSON {"InstanceId": ...} of the new instance.
# Start: python3 stubs/DingTalk/server.py [port]   (default 10068, on 127.0.0.1)
import json, sys, uuid
from datetime import datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/process/start":
            self.send_error(404)
            return
        json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))) or b"{}")
        instance_id = uuid.uuid4().hex
        body = f'{datetime.now():%Y-%m-%d %H:%M:%S} status:200 res:{json.dumps({"InstanceId": instance_id})}'.encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 10068), Handler).serve_forever()
