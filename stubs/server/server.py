#!/usr/bin/env python3
"""Stand-in for the player server that the TALVERIO programs talk to (the real one commands the
players and is not part of this project). Python 3 standard library, bound to 127.0.0.1.

    python3 stubs/server/server.py PORT DATA_FOLDER

DATA_FOLDER holds settings.json, schedules/<date>.json or schedules/any.json, files/ (what
download.php and plain GETs serve, the RSS feed among them) and, when an update is offered,
update.json, offered until a player reports that version. "{server}" in settings, schedules and the update stands for this server's own
address. A schedule's "pl" and "rss" lists are one cycle that is repeated to cover the day.
Uploaded logs are written to DATA_FOLDER/uploads/. Every request answered is logged on stdout.
"""
import json
import os
import re
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

DAY = 86400


class Store:
    def __init__(self, data, address):
        self.data = data
        self.address = address
        self.lock = threading.Lock()
        self.statistics = []
        self.system = []
        self.installed = {}

    def read_json(self, *path):
        name = os.path.join(self.data, *path)
        if not os.path.isfile(name):
            return None
        with open(name, encoding="utf-8") as f:
            return json.loads(f.read().replace("{server}", self.address))

    def settings(self):
        return self.read_json("settings.json")

    def schedule(self, date):
        sched = self.read_json("schedules", date + ".json") or self.read_json("schedules", "any.json")
        if sched is not None:
            sched["pl"] = cover_day(sched["pl"], sched)
            sched["rss"] = cover_day(sched["rss"], sched)
        return sched


def cover_day(cycle, sched):
    """Repeats one cycle of entries until it lasts a whole day: a black entry is minus its
    seconds, a content entry lasts its "t" or its material's czas_trwania."""
    lengths = {m["id"]: float(m["czas_trwania"]) for m in sched["index"]}

    def seconds(entry):
        if not isinstance(entry, dict):
            return -float(entry)
        return float(entry.get("t", lengths[str(entry["m"])]))

    total = sum(seconds(e) for e in cycle)
    if total <= 0:
        return cycle
    return cycle * (int(DAY // total) + 1)


def split_multipart(body, boundary):
    """Fields and files of the log agent's multipart body: {name: bytes}."""
    parts = {}
    for part in body.split(b"\r\n--" + boundary)[1:]:
        head, sep, content = part.partition(b"\r\n\r\n")
        if not sep:
            continue
        name = re.search(rb'name="([^"]*)"', head)
        if name:
            parts[name.group(1).decode()] = content
    return parts


class Handler(BaseHTTPRequestHandler):
    store = None

    def log_message(self, fmt, *args):
        pass

    def answer(self, body, note, status=200, kind="text/plain; charset=utf-8"):
        if isinstance(body, str):
            body = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        # logged before the answer leaves, so whoever got the answer finds it in the log
        print("[server] %s %s -> %d %s" % (self.command, self.script, status, note), flush=True)
        self.wfile.write(body)

    def do_GET(self):
        url = urlsplit(self.path)
        self.script = re.sub("/+", "/", url.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        if self.script == "/download.php":
            name = os.path.basename(query.get("download_file", ""))
            note = "%s for player %s" % (name, query.get("id"))
        else:
            name = os.path.basename(self.script)
            note = name
        path = os.path.join(self.store.data, "files", name)
        if not name or not os.path.isfile(path):
            return self.answer("no such file", note, 404)
        with open(path, "rb") as f:
            self.answer(f.read(), note, kind="application/octet-stream")

    def do_POST(self):
        self.script = re.sub("/+", "/", urlsplit(self.path).path)
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        kind = self.headers.get("Content-Type", "")
        if kind.startswith("multipart/form-data"):
            boundary = kind.split("boundary=", 1)[1].encode()
            return self.upload_logs(split_multipart(body, boundary))
        form = {k: v[0] for k, v in parse_qs(body.decode("ascii", "replace"), keep_blank_values=True).items()}
        handler = SCRIPTS.get(self.script)
        if handler is None:
            return self.answer("unknown script", str(form), 404)
        handler(self, form)

    def licence(self, form):
        self.answer("-1|licencja odrzucona||||", "licence refused: %s" % form.get("data"))

    def stats(self, form):
        with self.store.lock:
            if form.get("action") == "add":
                rows = json.loads(form.get("data", "[]"))
                self.store.statistics.extend(rows)
                return self.answer("ok", "kept %d rows: %s" % (len(rows), rows))
            count = len(self.store.statistics)
        self.answer(str(count), "info: %d rows" % count)

    def schedule(self, form):
        date, time = form.get("date", ""), form.get("time", "")
        sched = self.store.schedule(date)
        if sched is None or sched["time"] <= time:
            return self.answer('"-1"', "no newer schedule for %s (player has %s)" % (date, time))
        self.answer(json.dumps(sched), "schedule %s of %s (%d entries)" % (date, sched["time"], len(sched["pl"])))

    def settings(self, form):
        settings = self.store.settings()
        if form.get("action") == "timestamp":
            return self.answer(json.dumps({"ostatni_dostep": settings["ostatni_dostep"]}), "timestamp " + settings["ostatni_dostep"])
        self.answer(json.dumps(settings), "settings of " + settings["ostatni_dostep"])

    def ping(self, form):
        self.answer("1", "ping from player %s" % form.get("id"))

    def logs(self, form):
        names = json.loads(form.get("get", "[]"))
        held = {}
        for name in names:
            path = os.path.join(self.store.data, "uploads", os.path.basename(name))
            if os.path.isfile(path):
                held[name] = os.path.getsize(path)
        self.answer(json.dumps(held), "holds %s" % held)

    def upload_logs(self, parts):
        offsets = json.loads(parts.pop("set", b"{}").decode())
        parts.pop("id", None)
        parts.pop("installation", None)
        folder = os.path.join(self.store.data, "uploads")
        os.makedirs(folder, exist_ok=True)
        got = {}
        for name, content in parts.items():
            path = os.path.join(folder, os.path.basename(name))
            with open(path, "ab") as f:
                f.truncate(offsets.get(name, 0))
                f.write(content)
            got[name] = len(content)
        self.answer("ok", "logs appended: %s from %s" % (got, offsets))

    def system(self, form):
        with self.store.lock:
            self.store.system.append(form)
        self.answer("ok", "process figures: %s" % form)

    def get_update(self, form):
        update = self.store.read_json("update.json")
        if update is None or update["version"] == self.store.installed.get(form.get("id")):
            return self.answer("", "no update")
        self.answer(json.dumps(update), "update %s" % update["version"])

    def update_done(self, form):
        self.store.installed[form.get("id")] = form.get("version")
        self.answer("ok", "player %s runs version %s" % (form.get("id"), form.get("version")))


SCRIPTS = {
    "/json/setup.php": Handler.licence,
    "/json/stats.php": Handler.stats,
    "/harmonogram.php": Handler.schedule,
    "/json/get_player_settings.php": Handler.settings,
    "/json/count_active.php": Handler.ping,
    "/logs.php": Handler.logs,
    "/system.php": Handler.system,
    "/json/get_player_update.php": Handler.get_update,
    "/json/update.php": Handler.update_done,
}


def main():
    if len(sys.argv) != 3:
        sys.exit("usage: server.py PORT DATA_FOLDER")
    port, data = int(sys.argv[1]), os.path.abspath(sys.argv[2])
    Handler.store = Store(data, "http://127.0.0.1:%d" % port)
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("[server] serving %s on http://127.0.0.1:%d" % (data, port), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
