#!/usr/bin/env bash
# Lays out the stand-ins of stubs/ in an install folder (default: out/), as the Backup build does:
# cygwin/bin/rsync.exe, ssh.exe and ssh-keygen.exe, SetACL.exe, and symlinks named with backslashes
# ('cygwin\bin\rsync.exe', 'config\.ssh\sshkey', ...) for the Windows spellings the code uses, because
# Mono takes such a name as one file name of the working folder.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
out=${1:-$here/../out}
mkdir -p "$out/cygwin/bin" "$out/config/.ssh" "$out/config/scripts"
install -m 755 "$here"/cygwin/*.exe "$out/cygwin/bin/"
install -m 755 "$here/SetACL/SetACL.exe" "$out/"
cd "$out"
for f in cygwin/bin/rsync.exe cygwin/bin/ssh.exe cygwin/bin/ssh-keygen.exe \
         config/.ssh/sshkey config/.ssh/sshkey.pub config/default.flt config/default_filetypes.flt config/scripts; do
    ln -sfn "$f" "${f//\//\\}"
done
