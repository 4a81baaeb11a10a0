#!/usr/bin/env python3
# Stand-in for the mail server that DiagnosticsManager (SendTestEmail, SendDiagnosticInfo) sends to
# (the SmtpServer/SmtpPort settings). The SMTP work is done by Python 3.11's own smtpd module; this
# only keeps each received mail: <dir>/<n>.eml, and its attachments as <dir>/<n>/<file name>.
#   python3 smtp_server.py [--host 127.0.0.1] [--port 2525] [--dir ./mail]
import argparse, email, email.policy, os, sys, warnings

warnings.simplefilter("ignore", DeprecationWarning)
import asyncore, smtpd  # noqa: E402  (in the standard library up to Python 3.11)


class Keeper(smtpd.SMTPServer):
    def __init__(self, address, folder):
        super().__init__(address, None, decode_data=False)
        self.folder = folder

    def process_message(self, peer, mailfrom, rcpttos, data, **kwargs):
        n = len([f for f in os.listdir(self.folder) if f.endswith(".eml")]) + 1
        with open(os.path.join(self.folder, "%d.eml" % n), "wb") as f:
            f.write(data)
        for part in email.message_from_bytes(data, policy=email.policy.default).iter_attachments():
            os.makedirs(os.path.join(self.folder, str(n)), exist_ok=True)
            with open(os.path.join(self.folder, str(n), os.path.basename(part.get_filename() or "part")), "wb") as f:
                f.write(part.get_payload(decode=True))
        print("mail %d from %s to %s" % (n, mailfrom, ", ".join(rcpttos)), file=sys.stderr, flush=True)


def main():
    p = argparse.ArgumentParser(description="SMTP server stand-in that keeps each mail in a folder")
    p.add_argument("--host", default="127.0.0.1")
    p.add_argument("--port", type=int, default=2525)
    p.add_argument("--dir", default="mail")
    a = p.parse_args()
    os.makedirs(a.dir, exist_ok=True)
    Keeper((a.host, a.port), a.dir)
    print("SMTP server stand-in on %s:%d, mails in %s" % (a.host, a.port, os.path.abspath(a.dir)), file=sys.stderr, flush=True)
    asyncore.loop()


if __name__ == "__main__":
    main()
