#!/usr/bin/env bash
# Drives the built program in a pseudo-terminal, as a user would, on a small transactions file
# in a new working directory, and checks what it prints and TestfileOutput.txt.
set -uo pipefail
export LC_ALL=C
bin=$(mktemp -d)
dotnet build "$(dirname "$0")/../src/Projekt_Apriori" -o "$bin" -nologo -v q > "$bin/build.log" ||
  { cat "$bin/build.log"; echo "0 passed, 1 failed"; exit 1; }
passed=0 failed=0
data=$'a b c\na b\na c\nb\n'
rules() { printf '%s Support/Number of transactiona: %s\n' "$@"; }
one=$(rules '[c] -> [a]' 0.5)

# run KEYS [TRANSACTIONS]: succeeds when the program said "Wybrano 3" and ended
run() {
  cd "$(mktemp -d)" || return 1
  [ $# -lt 2 ] || printf '%s' "$2" > Testfile.txt
  screen=$(printf "$1" | timeout 60 script -qec "dotnet $bin/Projekt_Apriori.dll" /dev/null | tr -d '\r') &&
    grep -q "Wybrano 3" <<< "$screen"
}
check() {
  if [ $? -eq 0 ]; then passed=$((passed + 1)); echo "ok: $1"
  else failed=$((failed + 1)); echo "FAILED: $1"; printf '%s\n' "$screen"; fi
}

run '1\n\n3\n\n' "$data" && grep -qF "$one" <<< "$screen" && [ "$(cat TestfileOutput.txt)" = "$one" ]
check "a run with the default settings prints and writes the expected rules"

run '1\n\n1\n\n3\n\n' "$data" && [ "$(grep -cF "$one" <<< "$screen")" = 2 ] && [ "$(cat TestfileOutput.txt)" = "$one" ]
check "option 1 twice in one run of the program gives the same rules"

run 'x\n\n2\nx\n1\nx\n150\n60\n1\n\n3\n\n' "$data" && [ "$(grep -c "Błędne dane" <<< "$screen")" = 3 ] &&
  diff <(sort TestfileOutput.txt) <(rules '[a] -> [b]' 0.5 '[b] -> [a]' 0.5 '[a] -> [c]' 0.5 '[c] -> [a]' 0.5 '[b c] -> [a]' 0.25 | sort)
check "menu and settings answers that are not numbers or out of range are asked again; settings change the rules"

run '1\n\n\n3\n\n' && grep -q "Nie znaleziono pliku" <<< "$screen"
check "a missing Testfile.txt is reported"

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
