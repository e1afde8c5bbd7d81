#!/usr/bin/env bash
# Sourced by test.sh and start.sh: installs the Debian packages the programs need when they are
# missing, starts Xvfb when no display is set, and starts CUPS with the cups-pdf printer as default.
sudo=""; [ "$(id -u)" = 0 ] || sudo="sudo"
need=""
for p in mono-devel libmono-system-windows-forms4.0-cil xvfb x11-utils cups printer-driver-cups-pdf; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  $sudo apt-get update -q >/dev/null
  DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -q $need >/dev/null
fi
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:99
  xdpyinfo >/dev/null 2>&1 || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 2; }
fi
# lpstat -r exits 0 either way, so its words tell whether the scheduler runs.
if ! lpstat -r 2>/dev/null | grep -qx "scheduler is running"; then
  $sudo /usr/sbin/cupsd >/dev/null 2>&1 || true
  for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r 2>/dev/null | grep -qx "scheduler is running" && break; sleep 1; done
fi
lpstat -v PDF >/dev/null 2>&1 || $sudo lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd >/dev/null 2>&1 || true
$sudo lpadmin -d PDF >/dev/null 2>&1 || true
export PATH="$PWD/stubs/bin:$PATH"
export MONO_IOMAP=all
