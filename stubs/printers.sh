#!/usr/bin/env bash
# Stand-in for the printers: CUPS queues that print into /dev/null, with drivers that give paper
# sizes and sources. Starts cupsd where it is not running and adds the queues printman.ini names.
set -e
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 20); do lpstat -r | grep -q 'is running' && break; sleep 0.5; done
lpadmin -p Laser -E -v file:///dev/null -m drv:///sample.drv/generpcl.ppd
lpadmin -p Plotter -E -v file:///dev/null -m drv:///cupsfilters.drv/dsgnjt750cpcl.ppd
