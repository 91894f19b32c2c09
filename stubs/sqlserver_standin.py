#!/usr/bin/env python3
"""Stand-in for SQL Server, which can't be had on these machines.

It speaks just enough TDS for System.Data.SqlClient: PRELOGIN and LOGIN7 without encryption, then
SQL batches, which run on a SQLite database file. Rows go back as NVARCHAR text columns, and a
failing batch gets an ERROR token. The one piece of SQL Server's dialect that the project sends,
sys.tables, is answered from the file's real tables.

    python3 stubs/sqlserver_standin.py PORT DATABASE_FILE

It listens on 127.0.0.1 only.
"""
import socketserver
import sqlite3
import struct
import sys

PRELOGIN, LOGIN7, SQL_BATCH, ATTENTION, REPLY = 0x12, 0x10, 0x01, 0x06, 0x04
DONE_COUNT, DONE_ERROR, DONE_ATTN = 0x10, 0x02, 0x20
SYS_TABLES = "(select name from sqlite_master where type = 'table')"


def ucs2(text):
    return text.encode("utf-16-le")


def b_varchar(text):
    return bytes([len(text)]) + ucs2(text)


def us_varchar(text):
    return struct.pack("<H", len(text)) + ucs2(text)


def done(status=0, count=0):
    return struct.pack("<BHHQ", 0xFD, status, 0xC1, count)


def envchange(kind, new, old=""):
    body = bytes([kind]) + b_varchar(new) + b_varchar(old)
    return struct.pack("<BH", 0xE3, len(body)) + body


def prelogin_reply():
    # Options: VERSION, ENCRYPTION (not supported, so nothing is encrypted), then the terminator.
    version = bytes([15, 0, 0, 0, 0, 0])
    header = struct.pack(">BHH", 0, 11, len(version)) + struct.pack(">BHH", 1, 11 + len(version), 1) + b"\xff"
    return header + version + b"\x02"


def login_reply(database):
    program = b_varchar("SQLite stand-in")
    loginack = bytes([1]) + bytes([0x74, 0, 0, 4]) + program + bytes([15, 0, 0, 0])
    return (envchange(1, database or "master", "master")
            + envchange(4, "4096", "4096")
            + struct.pack("<BH", 0xAD, len(loginack)) + loginack
            + done())


def error(message):
    body = (struct.pack("<iBB", 50000, 1, 16) + us_varchar(message)
            + b_varchar("sqlserver-standin") + b_varchar("") + struct.pack("<i", 1))
    return struct.pack("<BH", 0xAA, len(body)) + body + done(DONE_ERROR)


def results(cursor):
    if cursor.description is None:
        return done(DONE_COUNT, max(cursor.rowcount, 0))
    out = [struct.pack("<BH", 0x81, len(cursor.description))]
    for column in cursor.description:
        # User type, nullable flag, NVARCHAR(4000) with a default collation, then the name.
        out.append(struct.pack("<IHBH", 0, 1, 0xE7, 8000) + b"\x09\x04\xd0\x00\x34" + b_varchar(column[0]))
    count = 0
    for row in cursor:
        out.append(b"\xd1")
        for value in row:
            if value is None:
                out.append(b"\xff\xff")
            else:
                data = ucs2(str(value))[:8000]
                out.append(struct.pack("<H", len(data)) + data)
        count += 1
    out.append(done(DONE_COUNT, count))
    return b"".join(out)


def login_database(payload):
    # LOGIN7 keeps offset/length pairs after its 36-byte fixed part; the database is the ninth.
    offset, length = struct.unpack_from("<HH", payload, 36 + 8 * 4)
    return payload[offset:offset + 2 * length].decode("utf-16-le")


class Session(socketserver.BaseRequestHandler):
    def read_message(self):
        payload = b""
        while True:
            header = self.read_exactly(8)
            if header is None:
                return None, None
            kind, status, length = struct.unpack(">BBH", header[:4])
            payload += self.read_exactly(length - 8)
            if status & 0x01:
                return kind, payload

    def read_exactly(self, size):
        data = b""
        while len(data) < size:
            chunk = self.request.recv(size - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send(self, payload, size=4096):
        chunks = [payload[i:i + size - 8] for i in range(0, len(payload), size - 8)] or [b""]
        for number, chunk in enumerate(chunks):
            last = number == len(chunks) - 1
            header = struct.pack(">BBHHBB", REPLY, 1 if last else 0, len(chunk) + 8, 0, number + 1, 0)
            self.request.sendall(header + chunk)

    def handle(self):
        db = sqlite3.connect(self.server.database, isolation_level=None)
        try:
            while True:
                kind, payload = self.read_message()
                if kind is None:
                    return
                if kind == PRELOGIN:
                    self.send(prelogin_reply())
                elif kind == LOGIN7:
                    self.send(login_reply(login_database(payload)))
                elif kind == SQL_BATCH:
                    # The batch starts with ALL_HEADERS, whose first four bytes give its length.
                    skip = struct.unpack_from("<I", payload)[0]
                    self.send(self.run(db, payload[skip:].decode("utf-16-le")))
                elif kind == ATTENTION:
                    self.send(done(DONE_ATTN))
                else:
                    self.send(error("Only SQL batches are supported"))
        finally:
            db.close()

    def run(self, db, sql):
        sql = sql.replace("sys.tables", SYS_TABLES)
        try:
            return results(db.execute(sql))
        except (sqlite3.Error, sqlite3.Warning) as exc:
            return error(str(exc))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    port, database = int(sys.argv[1]), sys.argv[2]
    server = Server(("127.0.0.1", port), Session)
    server.database = database
    server.serve_forever()


if __name__ == "__main__":
    main()
