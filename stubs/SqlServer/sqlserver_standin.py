#!/usr/bin/env python3
"""Stand-in for Microsoft SQL Server, for the SqlClient flavour of Prirolor.DataHandle and its example.

No SQL Server and no TDS server can be had here, and Mono's System.Data.SqlClient speaks TDS over TCP. This
plain stand-in listens on 127.0.0.1 (--port, default 14330), answers the pre-login and the TDS 7.4 login (no
encryption), runs SQL batches and the parameterised commands that SqlClient sends as sp_executesql, and runs
the stored procedures created through it (RPC calls with their parameters and output values). SQLite does the
work; the stand-in rewrites only what SQLite does not read (SELECT TOP n, INT IDENTITY, GETDATE(), procedures
and their @variables) and answers rows, row counts and errors the way SqlClient reads them. Only what this
library and its example send is here.
"""
import argparse
import re
import socketserver
import sqlite3
import struct
import threading

TYPE_INTN, TYPE_FLOATN, TYPE_NVARCHAR = 0x26, 0x6D, 0xE7
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
PROCEDURE_IDS = {10: 'sp_executesql'}
FIXED_SIZES = {0x30: 1, 0x32: 1, 0x34: 2, 0x38: 4, 0x7F: 8, 0x3B: 4, 0x3E: 8, 0x1F: 0}


def ucs2(text):
    return text.encode('utf-16-le')


def b_varchar(text):
    return bytes([len(text)]) + ucs2(text)


def us_varchar(text):
    return struct.pack('<H', len(text)) + ucs2(text)


class SqlError(Exception):
    pass


class Database:
    """One SQLite database shared by every connection, and the stored procedures created in it."""

    def __init__(self, path):
        self.sqlite = sqlite3.connect(path, check_same_thread=False, isolation_level=None)
        self.lock = threading.Lock()
        self.procedures = {}

    def run_statements(self, sql, variables):
        procedure = re.match(r"\s*create\s+proc(?:edure)?\s+(\w+)\s*(.*?)\bas\b(.*)$", sql, re.I | re.S)
        if procedure:
            parameters = [(name, bool(output)) for name, output in
                          re.findall(r"@(\w+)\s+[\w()]+(?:\s*=\s*\S+)?\s*(out(?:put)?)?", procedure.group(2), re.I)]
            self.procedures[procedure.group(1).lower()] = (parameters, procedure.group(3))
            return [(None, None, 0)]
        dropped = re.match(r"\s*drop\s+proc(?:edure)?\s+(if\s+exists\s+)?(\w+)\s*;?\s*$", sql, re.I)
        if dropped:
            if not self.procedures.pop(dropped.group(2).lower(), None) and not dropped.group(1):
                raise SqlError("Cannot drop the procedure '%s', because it does not exist." % dropped.group(2))
            return [(None, None, 0)]
        results = []
        for statement in split_statements(sql):
            assignment = re.match(r"\s*(?:select|set)\s+@(\w+)\s*=\s*(.*)$", statement, re.I | re.S)
            if assignment:
                rows = self.execute('SELECT ' + assignment.group(2), variables)[1]
                variables[assignment.group(1)] = rows[0][0] if rows else None
            else:
                results.append(self.execute(statement, variables))
        return results

    def execute(self, statement, variables):
        try:
            cursor = self.sqlite.execute(to_sqlite(statement), variables)
            if cursor.description is None:
                return (None, None, cursor.rowcount)
            rows = cursor.fetchall()
            return ([d[0] for d in cursor.description], rows, len(rows))
        except sqlite3.Error as e:
            raise SqlError(str(e))

    def run_procedure(self, name, arguments):
        """Runs a stored procedure, or sp_executesql (@stmt, @params, then the values), with its arguments."""
        if name == 'sp_executesql':
            return self.run_statements(arguments[0][1], dict(arguments[2:])), []
        if name.lower() not in self.procedures:
            raise SqlError("Could not find stored procedure '%s'." % name)
        parameters, body = self.procedures[name.lower()]
        given = {key.lower(): value for key, value in arguments}
        variables = {p: given.get(p.lower()) for p, _ in parameters}
        results = self.run_statements(body, variables)
        return results, [(p, variables[p]) for p, output in parameters if output]


def split_statements(sql):
    parts = re.findall(r"(?:[^;']|'(?:[^']|'')*')+", sql)
    return [p for p in parts if p.strip()]


def to_sqlite(statement):
    top = re.match(r"\s*select\s+top\s+(\d+)\s+(.*?)\s*$", statement, re.I | re.S)
    if top:
        statement = 'SELECT %s LIMIT %s' % (top.group(2), top.group(1))
    statement = re.sub(r"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s+primary\s+key", 'INTEGER PRIMARY KEY AUTOINCREMENT', statement, flags=re.I)
    return re.sub(r"\bgetdate\s*\(\s*\)", "datetime('now', 'localtime')", statement, flags=re.I)


# --- answers, as TDS 7.4 tokens ---

def column_kind(values):
    present = [v for v in values if v is not None]
    if present and all(isinstance(v, int) for v in present):
        return TYPE_INTN, 4 if all(-2 ** 31 <= v < 2 ** 31 for v in present) else 8
    if present and all(isinstance(v, (int, float)) for v in present):
        return TYPE_FLOATN, 8
    return TYPE_NVARCHAR, 8000


def type_info(kind, size):
    if kind == TYPE_NVARCHAR:
        return bytes([kind]) + struct.pack('<H', size) + COLLATION
    return bytes([kind, size])


def value_bytes(kind, size, value):
    if kind == TYPE_NVARCHAR:
        if value is None:
            return b'\xff\xff'
        data = ucs2(value if isinstance(value, str) else value.hex() if isinstance(value, bytes) else str(value))
        return struct.pack('<H', len(data)) + data
    if value is None:
        return b'\x00'
    if kind == TYPE_FLOATN:
        return b'\x08' + struct.pack('<d', value)
    return bytes([size]) + struct.pack('<i' if size == 4 else '<q', value)


def result_set(columns, rows):
    kinds = [column_kind([row[i] for row in rows]) for i in range(len(columns))]
    out = b'\x81' + struct.pack('<H', len(columns))
    for name, (kind, size) in zip(columns, kinds):
        out += struct.pack('<IH', 0, 0x0009) + type_info(kind, size) + b_varchar(name)
    for row in rows:
        out += b'\xd1' + b''.join(value_bytes(kind, size, v) for (kind, size), v in zip(kinds, row))
    return out


def done(token, more=False, count=None, select=False, error=False):
    status = (0x01 if more else 0) | (0x02 if error else 0) | (0x10 if count is not None else 0)
    return bytes([token]) + struct.pack('<HHQ', status, 0xC1 if select else 0, count or 0)


def error(message):
    body = struct.pack('<IBB', 50000, 1, 16) + us_varchar(message) + b_varchar('standin') + b_varchar('') + struct.pack('<I', 1)
    return b'\xaa' + struct.pack('<H', len(body)) + body


def env_change(kind, new, old):
    body = bytes([kind]) + new + old
    return b'\xe3' + struct.pack('<H', len(body)) + body


def results_tokens(results, token, more_after):
    out = b''
    for i, (columns, rows, count) in enumerate(results):
        more = more_after or i < len(results) - 1
        if columns is not None:
            out += result_set(columns, rows) + done(token, more, count, select=True)
        else:
            out += done(token, more, max(count, 0))
    return out


def return_value(ordinal, name, value):
    kind, size = column_kind([value])
    return (b'\xac' + struct.pack('<H', ordinal) + b_varchar('@' + name) + b'\x01' + struct.pack('<IH', 0, 0)
            + type_info(kind, size) + value_bytes(kind, size, value))


# --- requests ---

class Reader:
    def __init__(self, data):
        self.data, self.pos = data, 0

    def take(self, n):
        self.pos += n
        return self.data[self.pos - n:self.pos]

    def number(self, n):
        return int.from_bytes(self.take(n), 'little')

    def skip_all_headers(self):
        self.take(self.number(4) - 4)


def read_rpc(data):
    """The procedure name and the (name, value) parameters of an RPC request."""
    reader = Reader(data)
    reader.skip_all_headers()
    length = reader.number(2)
    name = PROCEDURE_IDS.get(reader.number(2)) if length == 0xFFFF else reader.take(length * 2).decode('utf-16-le')
    reader.take(2)
    arguments = []
    while reader.pos < len(data):
        pname = reader.take(reader.number(1) * 2).decode('utf-16-le').lstrip('@')
        reader.take(1)
        arguments.append((pname, read_value(reader)))
    return name, arguments


def read_value(reader):
    kind = reader.number(1)
    if kind in FIXED_SIZES:
        return decode_value(kind, reader.take(FIXED_SIZES[kind]))
    if kind in (0xE7, 0xA7, 0xEF, 0xAF, 0xA5, 0xAD):
        size = reader.number(2)
        if kind in (0xE7, 0xA7, 0xEF, 0xAF):
            reader.take(5)
        if size == 0xFFFF:
            total = reader.number(8)
            if total == 0xFFFFFFFFFFFFFFFF:
                return None
            raw = b''
            for chunk in iter(lambda: reader.number(4), 0):
                raw += reader.take(chunk)
            return decode_value(kind, raw)
        length = reader.number(2)
        return None if length == 0xFFFF else decode_value(kind, reader.take(length))
    if kind in (0x29, 0x2A, 0x2B):
        reader.take(1)
    elif kind != 0x28:
        reader.take(1)
        if kind in (0x6A, 0x6C):
            reader.take(2)
    length = reader.number(1)
    return None if length == 0 else decode_value(kind, reader.take(length))


def decode_value(kind, raw):
    if kind in (0x26, 0x30, 0x34, 0x38, 0x7F):
        return int.from_bytes(raw, 'little', signed=kind != 0x30)
    if kind in (0x6D, 0x3E, 0x3B):
        return struct.unpack('<d' if len(raw) == 8 else '<f', raw)[0]
    if kind in (0x68, 0x32):
        return raw[0]
    if kind in (0xE7, 0xEF):
        return raw.decode('utf-16-le')
    if kind in (0xA7, 0xAF):
        return raw.decode('utf-8')
    raise SqlError('Parameters of TDS type 0x%02x are not served by the stand-in.' % kind)


def prelogin_answer():
    options = [(0x00, bytes([14, 0, 0x07, 0xD0, 0, 0])), (0x01, b'\x02'), (0x02, b'\x00'), (0x03, b''), (0x04, b'\x00')]
    offset = len(options) * 5 + 1
    head, body = b'', b''
    for token, data in options:
        head += struct.pack('>BHH', token, offset + len(body), len(data))
        body += data
    return head + b'\xff' + body


class Connection(socketserver.BaseRequestHandler):
    packet_size = 4096

    def read_message(self):
        payload = b''
        while True:
            header = self.read_exactly(8)
            if header is None:
                return None, None
            payload += self.read_exactly(struct.unpack('>H', header[2:4])[0] - 8) or b''
            if header[1] & 0x01:
                return header[0], payload

    def read_exactly(self, n):
        data = b''
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send(self, payload):
        step = self.packet_size - 8
        chunks = [payload[i:i + step] for i in range(0, len(payload), step)] or [b'']
        for number, chunk in enumerate(chunks):
            last = number == len(chunks) - 1
            self.request.sendall(struct.pack('>BBHHBB', 0x04, 1 if last else 0, len(chunk) + 8, 0, (number + 1) % 256, 0) + chunk)

    def login(self, payload):
        self.packet_size = max(512, min(struct.unpack('<I', payload[8:12])[0] or 4096, 32767))
        ack = b'\x01' + b'\x74\x00\x00\x04' + b_varchar('SQL Server stand-in') + bytes([14, 0, 0x07, 0xD0])
        size = str(self.packet_size)
        return (env_change(1, b_varchar('example'), b_varchar('master'))
                + env_change(7, bytes([5]) + COLLATION, b'\x00')
                + b'\xad' + struct.pack('<H', len(ack)) + ack
                + env_change(4, b_varchar(size), b_varchar(size)) + done(0xFD))

    def handle(self):
        database = self.server.database
        while True:
            kind, payload = self.read_message()
            if kind is None:
                return
            try:
                if kind == 0x12:
                    self.send(prelogin_answer())
                elif kind == 0x10:
                    self.send(self.login(payload))
                elif kind == 0x01:
                    reader = Reader(payload)
                    reader.skip_all_headers()
                    with database.lock:
                        results = database.run_statements(payload[reader.pos:].decode('utf-16-le'), {})
                    self.send(results_tokens(results, 0xFD, False))
                elif kind == 0x03:
                    name, arguments = read_rpc(payload)
                    with database.lock:
                        results, outputs = database.run_procedure(name, arguments)
                    body = results_tokens(results, 0xFF, True) + b'\x79' + struct.pack('<i', 0)
                    ordinals = [n.lower() for n, _ in arguments]
                    body += b''.join(return_value(ordinals.index(n.lower()) if n.lower() in ordinals else 0, n, v) for n, v in outputs)
                    self.send(body + done(0xFE))
                elif kind == 0x06:
                    self.send(b'\xfd' + struct.pack('<HHQ', 0x20, 0, 0))
                else:
                    raise SqlError('Packet type 0x%02x is not served by the stand-in.' % kind)
            except (SqlError, ValueError, IndexError, KeyError, UnicodeDecodeError) as e:
                self.send(error(str(e)) + done(0xFE if kind == 0x03 else 0xFD, error=True))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument('--port', type=int, default=14330)
    parser.add_argument('--database', default=':memory:', help='the SQLite file (default: in memory)')
    args = parser.parse_args()
    server = Server(('127.0.0.1', args.port), Connection)
    server.database = Database(args.database)
    print('SQL Server stand-in on 127.0.0.1:%d' % args.port, flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
