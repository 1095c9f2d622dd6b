#!/usr/bin/env bash
# Starts the built program, sends two requests to the one process and checks each answer.
set -u
cd "$(dirname "$0")/.."
dotnet build src/CompleteInput -nologo -v q || exit 1
coproc APP { exec dotnet src/CompleteInput/bin/Debug/net10.0/CompleteInput.dll; }
trap 'kill ${APP_PID-} 2>/dev/null' EXIT

# Sends its arguments as lines and reads the answer up to its closing "}" line.
ask() {
  printf '%s\n' "$@" >&"${APP[1]}"
  reply=
  while IFS= read -r -t 60 line <&"${APP[0]}"; do
    reply+="$line"$'\n'
    [[ $line == '}' ]] && return
  done
}

ask '$abc = 1' '$ab#EOL#'
grep -q '"CompletionText": "\$abc"' <<<"$reply" && grep -q '"ResultType": "Variable"' <<<"$reply" &&
  ask 'Get-Chi#EOL#' && grep -q '"CompletionText": "Get-ChildItem"' <<<"$reply" &&
  { eval "exec ${APP[1]}>&-"; read -t 60 reply <&"${APP[0]}"; (($? == 1)); } # ends at end of input
if (($? == 0)); then echo "1 passed, 0 failed"; else printf '%s0 passed, 1 failed\n' "$reply"; exit 1; fi
