#!/usr/bin/env bash
# Builds the native replacements for the Windows DLLs that the parts call by P/Invoke.
# Each file <dll>.c or <dll>_<part>.c goes into build/lib<dll>.so (the DLL name in lower case);
# each assembly's .config maps the DLL name to that library with a Mono <dllmap>.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p build
shopt -s nullglob
for dll in $(for f in *.c; do n=${f%.c}; echo "${n%%_*}"; done | sort -u); do
  files=(${dll}[.]c ${dll}_*.c)
  gcc -shared -fPIC -O2 -Wall -o "build/lib${dll}.so" "${files[@]}"
done

