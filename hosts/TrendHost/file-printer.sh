#!/usr/bin/env bash
# The printer the trend prints to on this machine (Mono prints through CUPS): the "PDF" queue of
# cups-pdf (Debian printer-driver-cups-pdf, installed by .ci/run), made the default printer; each job
# becomes a PDF in ~/PDF of the user who printed. Starts the CUPS scheduler if it is not running.
set -e
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 1; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -o printer-is-shared=no
lpadmin -d PDF
