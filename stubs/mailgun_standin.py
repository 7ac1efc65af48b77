#!/usr/bin/env python3
# Stand-in for Mailgun's hosted messages API (https://api.mailgun.net/v3/{domain}/messages), the server that
# 003's MailGunSender posts to. It takes the POST with basic auth "api" and the secret key, keeps each message
# in FOLDER/NNNN/message.json (domain and every field, repeated fields as lists) with its attachments and
# inline files beside it, and answers 200 {"id", "message"} as Mailgun does; 401 with a wrong key.
# Usage: python3 stubs/mailgun_standin.py [port=8199] [folder=.run/mailgun] [secret=key-local]
import base64, email, email.policy, json, os, sys, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PUERTO = int(sys.argv[1]) if len(sys.argv) > 1 else 8199
CARPETA = sys.argv[2] if len(sys.argv) > 2 else ".run/mailgun"
CLAVE = sys.argv[3] if len(sys.argv) > 3 else "key-local"


class Mailgun(BaseHTTPRequestHandler):
    def responder(self, estado, cuerpo):
        datos = json.dumps(cuerpo).encode()
        self.send_response(estado)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(datos)))
        self.end_headers()
        self.wfile.write(datos)

    def do_POST(self):
        partes = self.path.strip("/").split("/")
        if len(partes) != 3 or partes[0] != "v3" or partes[2] != "messages":
            return self.responder(404, {"message": "not found"})
        esperado = "Basic " + base64.b64encode(("api:" + CLAVE).encode()).decode()
        if self.headers.get("Authorization") != esperado:
            return self.responder(401, {"message": "Forbidden"})
        cuerpo = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        tipo = self.headers.get("Content-Type", "")
        campos, archivos = {}, []
        if tipo.startswith("multipart/form-data"):
            mensaje = email.message_from_bytes(b"Content-Type: " + tipo.encode() + b"\r\n\r\n" + cuerpo, policy=email.policy.default)
            for parte in mensaje.iter_parts():
                nombre = parte.get_param("name", header="content-disposition")
                if parte.get_filename():
                    archivos.append((nombre, parte.get_filename(), parte.get_payload(decode=True)))
                else:
                    campos.setdefault(nombre, []).append(parte.get_payload(decode=True).decode("utf-8"))
        else:
            for nombre, valor in urllib.parse.parse_qsl(cuerpo.decode("utf-8"), keep_blank_values=True):
                campos.setdefault(nombre, []).append(valor)
        os.makedirs(CARPETA, exist_ok=True)
        numero = len(os.listdir(CARPETA)) + 1
        carpeta = os.path.join(CARPETA, "%04d" % numero)
        os.makedirs(carpeta)
        for nombre, archivo, contenido in archivos:
            with open(os.path.join(carpeta, os.path.basename(archivo)), "wb") as f:
                f.write(contenido)
        guardado = {"domain": partes[1], "fields": campos, "files": [{"field": n, "name": a, "bytes": len(c)} for n, a, c in archivos]}
        with open(os.path.join(carpeta, "message.json"), "w") as f:
            json.dump(guardado, f, ensure_ascii=False, indent=1)
        self.responder(200, {"id": "<%04d@%s>" % (numero, partes[1]), "message": "Queued. Thank you."})


ThreadingHTTPServer(("127.0.0.1", PUERTO), Mailgun).serve_forever()
