# SQL Server stand-in for the YX member module: a TDS server that hands the SQL to SQLite.
# Not SQL Server: only what this project's code and db/YX_Shop.sql use.
# Usage: python3 stubs/sqlserver.py --db FILE --schema FILE [--port 1433]
import argparse, datetime, os, re, socket, sqlite3, struct, sys, threading

COLL = b'\x04\x08\xd0\x00\x00'  # Chinese_PRC_CI_AS: LCID 0x0804, flags CI|KI|WI, sort id 0 (code page 936)


# ---- T-SQL functions for SQLite ----
def _s(x):
    return '' if x is None else '%d' % x if isinstance(x, float) and x.is_integer() else str(x)


def opendb(path):
    db = sqlite3.connect(path, timeout=10, isolation_level=None, check_same_thread=False)
    db.create_function('concat', -1, lambda *a: ''.join(map(_s, a)))
    db.create_function('charindex', 2, lambda needle, hay: _s(hay).lower().find(_s(needle).lower()) + 1)
    return db


class P(dict):  # parameters by name, case-insensitive; missing ones bind NULL
    def __missing__(self, k):
        return self.get(k.lower())


# ---- SQL text handling ----
TR = re.compile(r"('(?:[^']|'')*')|\bN(?=')|\bdelete\s+(?!from\b)", re.I)


def _tr(m):
    return m.group(0) if m.group(1) else '' if m.group(0) in 'Nn' else 'delete from '


def translate(sql):
    return TR.sub(_tr, sql)


def stmts(sql):  # split on ';' (via sqlite3.complete_statement)
    parts, cur = [], ''
    for p in sql.split(';'):
        cur += p + ';'
        if sqlite3.complete_statement(cur):
            parts.append(cur)
            cur = ''
    return [s for s in parts + [cur] if s.strip(' ;\r\n')]


def table(s):  # CREATE TABLE in T-SQL -> SQLite
    s = re.sub(r'\bint\s+IDENTITY\(1,1\)\s+PRIMARY\s+KEY\b', 'INTEGER PRIMARY KEY AUTOINCREMENT', s, flags=re.I)
    return re.sub(r'\b(n?varchar\(\d+\))', r'\1 COLLATE NOCASE', s, flags=re.I)


PROC = re.compile(r'\bcreate\s+procedure\s+(\w+)\s.*?\bAS\b(.*)', re.I | re.S)


def load(schema, path):
    txt = open(schema, encoding='utf-8').read()
    db = opendb(path)
    db.execute('create table if not exists __procs(name text primary key, body text)')
    db.execute('begin')
    for batch in re.split(r'^\s*GO\s*$', txt, flags=re.M | re.I):
        m = PROC.search(batch)
        if m:
            db.execute('insert or replace into __procs values(?,?)', (m[1].lower(), m[2].strip()))
            continue
        for s in stmts(translate(batch)):
            try:
                db.execute(table(s) if re.search(r'^\s*create\s+table', s, re.I | re.M) else s)
            except sqlite3.Error as e:
                db.close()
                os.remove(path)
                sys.exit('schema load failed: %s\nin: %s' % (e, s.strip(' ;\r\n')))
    db.execute('commit')
    db.close()


# ---- TDS encoding ----
def bv(s):  # B_VARCHAR
    b = s.encode('utf-16-le')
    return bytes([len(b) // 2]) + b


def tok(t, body):
    return struct.pack('<BH', t, len(body)) + body


def done(t, status, count=0, cmd=0):
    return struct.pack('<BHHQ', t, status, cmd, max(count, 0))


def error(msg, num=50000):
    m = msg.encode('utf-16-le')
    return tok(0xAA, struct.pack('<iBBH', num, 1, 16, len(m) // 2) + m + bv('sqlite') + bv('') + struct.pack('<i', 1))


def varval(b, mx):
    if not mx:
        return struct.pack('<H', len(b)) + b
    return struct.pack('<Q', len(b)) + (struct.pack('<I', len(b)) + b if b else b'') + b'\0\0\0\0'


def rowset(desc, rows):
    meta, encs = [struct.pack('<BH', 0x81, len(desc))], []
    for i, d in enumerate(desc):
        vs = [r[i] for r in rows if r[i] is not None]
        if vs and all(type(v) is int for v in vs):
            k = 4 if all(-2 ** 31 <= v < 2 ** 31 for v in vs) else 8
            ti, nul, f = bytes([0x26, k]), b'\0', lambda v, k=k: bytes([k]) + v.to_bytes(k, 'little', signed=True)
        elif vs and all(type(v) in (int, float) for v in vs):
            ti, nul, f = b'\x6d\x08', b'\0', lambda v: b'\x08' + struct.pack('<d', v)
        else:  # text: NVARCHAR(4000), or NVARCHAR(max) as PLP when longer
            e = lambda v: _s(v).encode('utf-16-le')
            mx = any(len(e(v)) > 8000 for v in vs)
            ti = b'\xe7' + (b'\xff\xff' if mx else b'\x40\x1f') + COLL
            nul, f = b'\xff' * (8 if mx else 2), lambda v, mx=mx: varval(e(v), mx)
        encs.append((f, nul))
        meta.append(struct.pack('<IH', 0, 9) + ti + bv(str(d[0])[:128]))
    out = meta
    for r in rows:
        out.append(b'\xd1' + b''.join(n if v is None else f(v) for (f, n), v in zip(encs, r)))
    return b''.join(out)


def execute(db, sqls, params, t):
    """Run statements; tokens with a DONE (t=0xFD) / DONEINPROC (t=0xFF) after each. Returns (bytes, ok)."""
    out = []
    for i, s in enumerate(sqls):
        try:
            cur = db.execute(s, params)
            if cur.description:
                rows = cur.fetchall()
                out.append(rowset(cur.description, rows))
                n, cmd = len(rows), 0xC1
            else:
                n, cmd = cur.rowcount, 0
        except Exception as e:
            return b''.join(out) + error(str(e)), False
        more = 1 if t == 0xFF or i < len(sqls) - 1 else 0
        out.append(done(t, more | (0x10 if n >= 0 else 0), n, cmd))
    return b''.join(out), True


# ---- TDS decoding ----
class Rd:
    def __init__(s, b, p=0):
        s.b, s.p = b, p

    def take(s, n):
        s.p += n
        return s.b[s.p - n:s.p]

    def u(s, f):
        return struct.unpack('<' + f, s.take(struct.calcsize('<' + f)))[0]


BASE = datetime.datetime(1900, 1, 1)


def conv(t, v):
    if t == 0x26:
        return int.from_bytes(v, 'little', signed=True)
    if t == 0x6D:
        return struct.unpack('<d', v)[0]
    d, x = struct.unpack('<iI', v)  # DATETIMN: days, 1/300 s ticks
    return (BASE + datetime.timedelta(days=d, milliseconds=round(x * 10 / 3))).strftime('%Y-%m-%d %H:%M:%S.%f')[:-3]


def plp(r):
    if r.u('Q') == 2 ** 64 - 1:
        return None
    out = b''
    while True:
        n = r.u('I')
        if not n:
            return out
        out += r.take(n)


def param(r):
    name = r.take(r.u('B') * 2).decode('utf-16-le')
    r.u('B')  # status flags
    t = r.u('B')
    if t in (0x26, 0x6D, 0x6F):  # INTN, FLTN, DATETIMN
        r.u('B')
        n = r.u('B')
        v = conv(t, r.take(n)) if n else None
    elif t in (0xE7, 0xA7):  # NVARCHAR, VARCHAR
        mx = r.u('H')
        r.take(5)
        if mx == 0xFFFF:
            v = plp(r)
        else:
            n = r.u('H')
            v = None if n == 0xFFFF else r.take(n)
        if v is not None:
            v = v.decode('utf-16-le' if t == 0xE7 else 'gbk')
    else:
        raise ValueError('unsupported parameter type 0x%02X' % t)
    return name, v


def rpc(db, d):
    r = Rd(d, struct.unpack_from('<I', d)[0])
    n = r.u('H')
    name = {10: 'sp_executesql'}.get(r.u('H'), '?') if n == 0xFFFF else r.take(n * 2).decode('utf-16-le')
    r.u('H')  # option flags
    ps = []
    while r.p < len(d):
        ps.append(param(r))
    name = name.lower()
    if name == 'sp_executesql':
        sqls, ps = stmts(translate(ps[0][1])), ps[2:]
    else:
        row = db.execute('select body from __procs where name=?', (name,)).fetchone()
        if not row:
            return error("Could not find stored procedure '%s'." % name, 2812) + done(0xFE, 2)
        sqls = stmts(translate(row[0]))
    out, ok = execute(db, sqls, P((k.lstrip('@').lower(), v) for k, v in ps), 0xFF)
    return out + (b'\x79\0\0\0\0' + done(0xFE, 0) if ok else done(0xFE, 2))


# ---- transport ----
def recvn(sock, n):
    b = b''
    while len(b) < n:
        c = sock.recv(n - len(b))
        if not c:
            return None
        b += c
    return b


def recvmsg(sock):
    data = b''
    while True:
        h = recvn(sock, 8)
        if not h:
            return None
        t, st, ln = struct.unpack('>BBH', h[:4])
        body = recvn(sock, ln - 8)
        if body is None:
            return None
        data += body
        if st & 1:
            return t, data


def send(sock, data, size):
    n, out = size - 8, []
    chunks = [data[i:i + n] for i in range(0, len(data), n)] or [b'']
    for i, c in enumerate(chunks):
        out.append(struct.pack('>BBHHBB', 4, int(i == len(chunks) - 1), len(c) + 8, 51, (i + 1) % 256, 0) + c)
    sock.sendall(b''.join(out))


def prelogin():
    opts, head, body = [(0, b'\x0b\x00\x08\x34\x00\x00'), (1, b'\x02'), (4, b'\x00')], b'', b''
    off = 5 * len(opts) + 1
    for k, v in opts:
        head += struct.pack('>BHH', k, off + len(body), len(v))
        body += v
    return head + b'\xff' + body


def login(d):
    size = struct.unpack_from('<I', d, 8)[0]
    size = size if 512 <= size <= 32767 else 4096
    ib, cch = struct.unpack_from('<HH', d, 68)
    dbname = d[ib:ib + cch * 2].decode('utf-16-le') or 'master'
    env = lambda typ, new, old: tok(0xE3, bytes([typ]) + new + old)
    ack = tok(0xAD, b'\x01\x74\x00\x00\x04' + bv('Microsoft SQL Server') + b'\x0b\x00\x08\x34')
    return size, (env(1, bv(dbname), bv('master')) + env(7, b'\x05' + COLL, b'\x00') +
                  env(4, bv(str(size)), bv('4096')) + ack + done(0xFD, 0))


def serve(sock, path):
    db, size = opendb(path), 4096
    try:
        while True:
            m = recvmsg(sock)
            if not m:
                break
            t, d = m
            try:
                if t == 0x12:
                    out = prelogin()
                elif t == 0x10:
                    n, out = login(d)
                    send(sock, out, size)
                    size = n
                    continue
                elif t == 0x01:
                    sql = d[struct.unpack_from('<I', d)[0]:].decode('utf-16-le')
                    sqls = stmts(translate(sql))
                    out, ok = execute(db, sqls, P(), 0xFD)
                    out = out if sqls and ok else out + done(0xFD, 0 if ok else 2)
                elif t == 0x03:
                    out = rpc(db, d)
                else:  # 0x06 attention
                    out = done(0xFD, 0x20)
            except Exception as e:
                out = error('stand-in: %s' % e) + done(0xFD, 2)
            send(sock, out, size)
    except OSError:
        pass
    finally:
        db.close()
        sock.close()


def main():
    ap = argparse.ArgumentParser(description='SQL Server stand-in (TDS -> SQLite)')
    ap.add_argument('--db', required=True)
    ap.add_argument('--schema', required=True)
    ap.add_argument('--port', type=int, default=1433)
    a = ap.parse_args()
    if not os.path.exists(a.db):
        load(a.schema, a.db)
    srv = socket.socket()
    srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    srv.bind(('127.0.0.1', a.port))
    srv.listen(64)
    print('sqlserver stand-in on 127.0.0.1:%d, db %s' % (a.port, a.db), flush=True)
    while True:
        c, _ = srv.accept()
        threading.Thread(target=serve, args=(c, a.db), daemon=True).start()


if __name__ == '__main__':
    main()
