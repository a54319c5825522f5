#!/usr/bin/env python3
# Stands in for the mail server the product sends through (SMTP): accepts every message on a
# loopback port and writes each one, as received, to its own file in a folder.
#   smtpsink.py PORT DIR
import warnings

warnings.simplefilter("ignore", DeprecationWarning)
import asyncore, os, smtpd, sys, time  # noqa: E402 (after the filter: both are deprecated in 3.11)


class Sink(smtpd.SMTPServer):
    def process_message(self, peer, mailfrom, rcpttos, data, **kwargs):
        name = os.path.join(self.folder, "%.6f.eml" % time.time())
        with open(name, "wb") as f:
            f.write(("X-Rcpt-To: %s\r\n" % ", ".join(rcpttos)).encode())
            f.write(data if isinstance(data, bytes) else data.encode())


port, folder = int(sys.argv[1]), sys.argv[2]
os.makedirs(folder, exist_ok=True)
server = Sink(("127.0.0.1", port), None, decode_data=False)
server.folder = folder
print("listening on 127.0.0.1:%d, writing to %s" % (port, folder), flush=True)
asyncore.loop()
