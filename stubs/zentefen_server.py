#!/usr/bin/env python3
"""Stand-in for the ZENTEFEN server (the pharmacy management server on a Linux machine).

A small TCP server on 127.0.0.1 that speaks the protocol as ZentefenClient writes and reads it:
requests are RLE-compressed; each reply is the compression flag, one byte with the number of digits
of the length, the length, then the RLE-compressed 'O' reply (parameters) or 'E' reply (error codes
and message). It answers from the data files in --data (archivio.dat, magazzino.dat, config.txt);
changes made by writes live in memory until the server stops.

    python3 stubs/zentefen_server.py [--port 8877] [--data stubs/data]
"""
import argparse
import datetime
import os
import socketserver
import threading

# offsets and lengths in a 640-byte RECORD_ARCHIVIO record
PRIMARIO, MINSAN, DESCR = (0, 6), (6, 9), (15, 30)
EAN, EAN1, EAN2 = (72, 13), (85, 13), (98, 13)
ATC, GM, AVVISO, DITTA = (111, 7), (118, 7), (125, 1), (154, 4)
SOST, CODINTDIT, AVVISO_B = (66, 6), (170, 13), (446, 2)
# index number (as ZentefenClient.QualeIndice gives it) -> fields, how the key matches, prefix length
INDICI = {1: ([PRIMARIO], "uguale", 0), 2: ([MINSAN], "uguale", 0), 3: ([EAN, EAN1, EAN2], "uguale", 0),
          4: ([DESCR], "inizia", 0), 5: ([DITTA], "inizia", 2), 6: ([SOST], "inizia", 2),
          7: ([AVVISO], "inizia", 2), 8: ([AVVISO_B], "inizia", 2), 9: ([GM], "inizia", 2),
          10: ([ATC], "inizia", 2), 11: ([DESCR], "contiene", 1), 12: ([CODINTDIT], "inizia", 2)}
# warehouse record: code(6) stock(6) minimum stock(6) position(10) newline
CAMPI_MAG = {"GIACENZA": (6, 6), "SCORTA": (12, 6), "POSIZIONE": (18, 10)}
MAGIC = ":Zentefen-sErVeR:"


def campo(rec, f):
    return rec[f[0]:f[0] + f[1]].decode("latin-1")


def rle_decode(data):
    """Expands an RLE stream (first byte is the marker); raises IndexError when it is truncated."""
    marker, out, i = data[0], bytearray(), 1
    while i < len(data):
        b = data[i]
        i += 1
        if b != marker:
            out.append(b)
            continue
        n = data[i]
        i += 1
        if n <= 2:
            out += bytes([marker]) * (n + 1)
        else:
            if n & 0x80:
                n = ((n & 0x7F) << 8) + data[i]
                i += 1
            out += bytes([data[i]]) * (n + 1)
            i += 1
    return bytes(out)


def rle_encode(data):
    """Compresses with the least used byte as marker: runs of 4 or more become marker, count, byte."""
    marker = min(range(256), key=data.count)
    out, i = bytearray([marker]), 0
    while i < len(data):
        b, n = data[i], 1
        while i + n < len(data) and data[i + n] == b and n < 0x8000:
            n += 1
        if n >= 4:
            c = n - 1
            out += bytes([marker]) + (bytes([(c >> 8) | 0x80, c & 0xFF]) if c >= 128 else bytes([c])) + bytes([b])
        elif b == marker:
            out += bytes([marker, n - 1])
        else:
            out += bytes([b]) * n
        i += n
    return bytes(out)


def parse_request(data):
    """(command, [parameters as bytes]) or None when the request is not complete yet."""
    if len(data) < 7:
        return None
    op, n = data[:4].decode("latin-1"), int(data[4:7])
    if op == "SSOP":
        return op, [data[11:]]
    par, p = [], 7
    for _ in range(n):
        if len(data) < p + 4:
            return None
        l = int(data[p:p + 4])
        if len(data) < p + 4 + l:
            return None
        par.append(data[p + 4:p + 4 + l])
        p += 4 + l
    return op, par


class Errore(Exception):
    def __init__(self, codice, messaggio, sistema=0):
        super().__init__(messaggio)
        self.codice, self.sistema, self.messaggio = codice, sistema, messaggio


class Dati:
    """The server's data, shared by all connections."""

    def __init__(self, cartella):
        with open(os.path.join(cartella, "archivio.dat"), "rb") as f:
            self.archivio = [bytearray(f.read(640)) for _ in range(os.path.getsize(f.name) // 640)]
        with open(os.path.join(cartella, "magazzino.dat"), "rb") as f:
            self.magazzino = [bytearray(r) for r in f.read().splitlines(keepends=True)]
        self.config = {}
        with open(os.path.join(cartella, "config.txt"), encoding="latin-1") as f:
            for riga in f:
                if "=" in riga and not riga.startswith("#"):
                    k, v = riga.rstrip("\n").split("=", 1)
                    self.config.setdefault(k.strip(), []).append(v)
        self.lock = threading.Lock()

    def uno(self, chiave):
        return self.config[chiave][0]

    def coppie(self, chiave):
        return [v.split(";") for v in self.config.get(chiave, [])]


class Sessione(socketserver.BaseRequestHandler):
    def setup(self):
        self.aperti = set()
        self.ultimo_trovato = 0

    def handle(self):
        buf = b""
        while True:
            pezzo = self.request.recv(65536)
            if not pezzo:
                return
            buf += pezzo
            try:
                req = parse_request(rle_decode(buf))
            except IndexError:
                req = None
            if req is None:
                continue
            buf = b""
            op, par = req
            if op == "SSCL":
                return
            with self.server.dati.lock:
                try:
                    risposte = getattr(self, "cmd_" + op, self.sconosciuto)(*par)
                except Errore as e:
                    risposte = [b"E%03d%03d%05d" % (e.codice, e.sistema, len(e.messaggio)) + e.messaggio.encode("latin-1")]
            for r in risposte:
                if isinstance(r, list):
                    r = b"O%03d" % len(r) + b"".join(b"%05d" % len(p) + p for p in r)
                c = rle_encode(r)
                n = str(len(c)).encode()
                self.request.sendall(b"1" + bytes([len(n)]) + n + c)

    # --- helpers
    def sconosciuto(self, *par):
        raise Errore(999, "Comando sconosciuto")

    def aperto(self, nome):
        if nome not in self.aperti:
            raise Errore(2, "File %s non aperto" % nome)

    def record(self, tabella, numero):
        n = int(numero)
        if n < 1 or n > len(tabella):
            raise Errore(1, "Record %d non trovato" % n)
        return n

    @property
    def d(self):
        return self.server.dati

    def apri(self, nome, tabella):
        self.aperti.add(nome)
        return [[str(len(tabella)).encode()]]

    def chiudi(self, nome):
        self.aperti.discard(nome)
        return [[]]

    # --- session
    def cmd_SSOP(self, saluto):
        if not saluto.decode("latin-1").startswith(MAGIC):
            raise Errore(3, "Negoziazione non riuscita")
        return [[self.d.uno("terminali").encode()]]

    # --- product archive
    def cmd_AROP(self, modo):
        return self.apri("archivio", self.d.archivio)

    def cmd_ARCL(self, *par):
        return self.chiudi("archivio")

    def cmd_ARNR(self, *par):
        self.aperto("archivio")
        return [[str(len(self.d.archivio)).encode()]]

    def cmd_ARRD(self, numero, sblocca, regione):
        self.aperto("archivio")
        return [[bytes(self.d.archivio[self.record(self.d.archivio, numero) - 1])]]

    def cmd_ARWR(self, numero, dati):
        self.aperto("archivio")
        if len(dati) != 640:
            raise Errore(4, "Lunghezza del record errata")
        self.d.archivio[self.record(self.d.archivio, numero) - 1] = bytearray(dati)
        return [[]]

    def cmd_ARFN(self, indice, chiave, condizione, prossimo, sblocca, regione):
        self.aperto("archivio")
        if int(indice) not in INDICI:
            raise Errore(5, "Indice %d non valido" % int(indice))
        campi, modo, salta = INDICI[int(indice)]
        k = chiave.decode("latin-1")[salta:].strip().upper()
        trovati = []
        for n, rec in enumerate(self.d.archivio, 1):
            for f in campi:
                v = campo(rec, f).strip().upper()
                if (modo == "uguale" and v == k) or (modo == "inizia" and v.startswith(k)) or \
                        (modo == "contiene" and k in v):
                    trovati.append((v, n))
                    break
        trovati = [n for _, n in sorted(trovati)]
        if int(prossimo) and self.ultimo_trovato in trovati:
            trovati = trovati[trovati.index(self.ultimo_trovato) + 1:]
        elif int(prossimo):
            trovati = []
        if not trovati:
            raise Errore(1, "Nessun prodotto trovato per " + chiave.decode("latin-1"))
        self.ultimo_trovato = trovati[0]
        return [[str(trovati[0]).encode(), bytes(self.d.archivio[trovati[0] - 1])]]

    # --- warehouse
    def cmd_MAOP(self, modo):
        return self.apri("magazzino", self.d.magazzino)

    def cmd_MACL(self, *par):
        return self.chiudi("magazzino")

    def cmd_MANR(self, *par):
        self.aperto("magazzino")
        return [[str(len(self.d.magazzino)).encode()]]

    def cmd_MARD(self, numero, sblocca):
        self.aperto("magazzino")
        return [[bytes(self.d.magazzino[self.record(self.d.magazzino, numero) - 1])]]

    def cerca_mag(self, codice):
        for n, rec in enumerate(self.d.magazzino, 1):
            if rec[:6] == codice[:6]:
                return n
        raise Errore(1, "Prodotto %s non in magazzino" % codice.decode("latin-1"))

    def cmd_MAFN(self, codice, sblocca):
        self.aperto("magazzino")
        n = self.cerca_mag(codice)
        return [[str(n).encode(), bytes(self.d.magazzino[n - 1])]]

    def cmd_MAWR(self, numero, dati):
        self.aperto("magazzino")
        self.d.magazzino[self.record(self.d.magazzino, numero) - 1] = bytearray(dati)
        return [[]]

    def imposta(self, rec, nome, valore):
        p, l = CAMPI_MAG[nome]
        valore = valore.strip()
        rec[p:p + l] = (valore.ljust(l) if nome == "POSIZIONE" else valore.rjust(l))[:l].encode("latin-1")

    def cmd_MART(self, numero_mag, numero_arc, nome, valore):
        self.aperto("magazzino")
        rec = self.d.magazzino[self.record(self.d.magazzino, numero_mag) - 1]
        arc = self.d.archivio[self.record(self.d.archivio, numero_arc) - 1]
        if arc[:6] != rec[:6]:
            raise Errore(6, "Il record di archivio non corrisponde al magazzino")
        if nome.decode("latin-1") not in CAMPI_MAG:
            raise Errore(7, "Campo %s sconosciuto" % nome.decode("latin-1"))
        self.imposta(rec, nome.decode("latin-1"), valore.decode("latin-1"))
        return [[]]

    def cmd_MAIN(self, codice_a_barre, quantita, posizione):
        k = codice_a_barre.decode("latin-1").strip()
        for arc in self.d.archivio:
            if k in (campo(arc, f).strip() for f in (PRIMARIO, MINSAN, EAN, EAN1, EAN2)):
                break
        else:
            raise Errore(1, "Codice %s non trovato" % k)
        try:
            rec = self.d.magazzino[self.cerca_mag(bytes(arc[:6])) - 1]
        except Errore:
            rec = bytearray(bytes(arc[:6]) + b" " * 22 + b"\n")
            self.d.magazzino.append(rec)
        self.imposta(rec, "GIACENZA", quantita.decode())
        self.imposta(rec, "POSIZIONE", posizione.decode("latin-1"))
        return [[bytes(rec)]]

    # --- tables
    def cmd_TAOP(self, modo):
        self.aperti.add("tabelle")
        return [[]]

    def cmd_TACL(self, *par):
        return self.chiudi("tabelle")

    def cmd_TARG(self, *par):
        self.aperto("tabelle")
        codice, nome = self.d.coppie("regione")[0]
        return [[codice.encode(), nome.encode("latin-1")]]

    def cmd_TAGU(self, chiave, regione):
        self.aperto("tabelle")
        for nota, testo in self.d.coppie("notagu"):
            if nota == chiave.decode("latin-1").strip():
                return [[testo.encode("latin-1")]]
        raise Errore(1, "Nota %s non trovata" % chiave.decode("latin-1"))

    # --- configuration
    def cmd_CFNF(self, *par):
        return [[self.d.uno("farmacia").encode("latin-1")]]

    def cmd_CFFO(self, *par):
        return [[(c + n).encode("latin-1") for c, n in self.d.coppie("fornitore")]]

    def cmd_CFOP(self, *par):
        return [[(c + n).encode("latin-1") for c, n, _ in self.d.coppie("operatore")]]

    def cmd_CFVE(self, programma, versione):
        for nome, ultima in self.d.coppie("versione"):
            if nome == programma.decode("latin-1"):
                return [[ultima.encode()]]
        raise Errore(1, "Programma %s sconosciuto" % programma.decode("latin-1"))

    # --- login
    def cmd_SEOA(self, punto, operatore, password):
        for codice, nome, segreto in self.d.coppie("operatore"):
            if codice == operatore.decode("latin-1"):
                if segreto != password.decode("latin-1"):
                    raise Errore(12, "Password errata per l'operatore " + nome)
                return [[]]
        raise Errore(11, "Operatore %s inesistente" % operatore.decode("latin-1"))

    # --- report: warehouse stock, streamed as progress, tabs header, column names and rows
    def cmd_STMA(self, progressione):
        righe, totale, avanzamento = [], 0, []
        for i, rec in enumerate(self.d.magazzino, 1):
            codice, giacenza = rec[:6], int(rec[6:12].strip() or b"0")
            descr = b""
            for arc in self.d.archivio:
                if arc[:6] == codice:
                    descr = bytes(arc[15:45]).rstrip()
            righe.append([b"1", bytes(codice), descr, str(giacenza).encode()])
            totale += giacenza
            avanzamento.append([str(i * 100 // len(self.d.magazzino)).encode()])
        righe.append([b"0", b"", b"Totale", str(totale).encode()])
        oggi = datetime.date.today().strftime("%d/%m/%Y").encode()
        testata = [[b"1", b"Giacenze di magazzino", oggi, str(len(righe)).encode(), b"", b""]]
        colonne = [[b"S:Codice", b"S:Descrizione", b"N:Giacenza"]]
        return (avanzamento if int(progressione) else []) + testata + colonne + righe


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    a = argparse.ArgumentParser()
    a.add_argument("--port", type=int, default=8877)
    a.add_argument("--data", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "data"))
    args = a.parse_args()
    srv = Server(("127.0.0.1", args.port), Sessione)
    srv.dati = Dati(args.data)
    print("ZENTEFEN stand-in listening on 127.0.0.1:%d" % args.port, flush=True)
    srv.serve_forever()
