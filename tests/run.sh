#!/usr/bin/env bash
# Builds every project and runs all the tests under Mono. Starts what the tests need and stops
# what it started: an Xvfb display, and cupsd with a cups-pdf queue as the default printer when
# CUPS is not running; ALSA's null device from stubs/asound.conf stands in for a sound card.
# The mail tests start their own SMTP server (python3-aiosmtpd) on 127.0.0.1.
set -euo pipefail
cd "$(dirname "$0")/.."
root=$PWD

dotnet build ProofsAndAlgorithms.sln

pids=()
cleanup() { for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done; }
trap cleanup EXIT

display=90
while [ -e "/tmp/.X$display-lock" ]; do display=$((display + 1)); done
Xvfb ":$display" -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
pids+=($!)
export DISPLAY=":$display"

if ! lpstat -r 2>/dev/null | grep -q "is running"; then
  cupsd -f &
  pids+=($!)
  for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
fi
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E 2>/dev/null
lpadmin -d PDF

export ALSA_CONFIG_PATH="/usr/share/alsa/alsa.conf:$root/stubs/asound.conf"
for _ in $(seq 50); do [ -S "/tmp/.X11-unix/X$display" ] && break; sleep 0.2; done

runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
cd tests/bin/Debug/net48
timeout 600 mono "$runner" Tests.dll -noappdomain
