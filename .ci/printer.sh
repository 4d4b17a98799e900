#!/usr/bin/env bash
# Under Mono the main window cannot be created without an installed printer (PrintPanel reads the
# default page settings). A CUPS queue that writes PDF files stands in for the printer: start cupsd
# and add that queue as the default when none is there.
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 20); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.5; done
lpstat -d 2>/dev/null | grep -q "destination:" && exit 0
lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E 2>/dev/null
lpadmin -d PDF
