"""Static HTTPS file server for the update-server stand-in (see serve): folder, certificate, key."""
import functools, http.server, ssl, sys

carpeta, certificado, clave = sys.argv[1:4]
servidor = http.server.ThreadingHTTPServer(
    ("127.0.0.1", 443), functools.partial(http.server.SimpleHTTPRequestHandler, directory=carpeta))
contexto = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
contexto.load_cert_chain(certificado, clave)
servidor.socket = contexto.wrap_socket(servidor.socket, server_side=True)
servidor.serve_forever()
