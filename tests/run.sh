#!/usr/bin/env bash
# Builds both tools, runs each built program in its own folder with input files written beside it
# and its answers on standard input, and checks what it wrote and printed.
set -u
cd "$(dirname "$0")/.."
export DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
dotnet build 001_PassRemover -o "$tmp/PassRemover" -v q -p:TreatWarningsAsErrors=true || exit 1
dotnet build 002_Mapcreator -o "$tmp/Mapcreator" -v q -p:TreatWarningsAsErrors=true || exit 1
passed=0; failed=0
# Counts the result of the command before it.
check() { if [ $? = 0 ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
bom=$'\xef\xbb\xbf'; cr=$'\r'
# A users.txt line: field 0 name, field 2 password, field 12 town, 28 fields in all.
user() { echo "$1|1|$2|$(printf 'f%s|' $(seq 3 11))$3|$(printf 'f%s|' $(seq 13 26))f27"; }
# A forump.txt line: field 6 is the post's author.
post() { echo "0|1|2|3|4|5|$1|text"; }

cd "$tmp/PassRemover"
{ user alice secret1 Town; user Борис пароль Город; } > users.txt
out=$(printf '2\n' | ./PassRemover)
[ "$(cat "users(new).txt")" = "$bom$(user alice --- Town)$cr
$(user Борис --- Город)$cr" ]; check "PassRemover masks every password"
rm "users(new).txt"; out=$(printf '1\n' | ./PassRemover)
[ "$(wc -l < "users(new).txt")" = 2 ]; check "PassRemover writes every line when fewer users are entered"
rm users.txt "users(new).txt"
out=$(printf '1\n' | ./PassRemover); rc=$?
[ $rc = 0 ] && [[ $out == *users.txt* ]] && [ ! -e "users(new).txt" ]; check "PassRemover without users.txt shows the file error and exits 0"

cd "$tmp/Mapcreator"
{ user "Tom & Jerry" p москва; user Анна p Москва; user Петр p Киев; user Иван p Киев; user Олег p Москва
  user Lena p Минск; user Max p Минск; user Short p Ив; } > users.txt
for name in "Tom & Jerry" "Tom & Jerry" Анна Анна Петр Петр Иван Lena Lena Max Short Short; do post "$name"; done > forump.txt
printf 'Москва\n10,20,5\nКиев\n30,40,6\n\n' > all_towns.txt
out=$(printf '1\nда\n' | ./Mapcreator)
[ "$(grep '<area' map/index.html)" = "<area shape=\"circle\" coords=\"10,20,5\" title=\"Tom &amp; Jerry ,Анна\" >$cr
<area shape=\"circle\" coords=\"30,40,6\" title=\"Петр\" >$cr" ]; check "Mapcreator puts users over the post count on the map by town"
[ "$(cat need_towns.txt)" = "${bom}Минск$cr" ]; check "Mapcreator lists each missing town once in need_towns.txt"
[[ $out == *'<map name="Map">'* ]]; check "Mapcreator shows the HTML when asked"
{ for i in $(seq 800); do user u$i p Ив; done; user Олег p Тверь; user Анна p Омск; } > users.txt
post Анна > forump.txt; : > all_towns.txt
printf '0\nнет\n' | ./Mapcreator > /dev/null
[ "$(cat need_towns.txt)" = "${bom}Омск$cr" ]; check "Mapcreator takes over 800 users and lists only towns of users with posts"
rm map/index.html; : > users.txt; : > forump.txt; : > all_towns.txt
out=$(printf '\n' | ./Mapcreator)
[[ $out == *пустые* ]] && [ ! -e map/index.html ]; check "Mapcreator refuses three empty files"

echo "$passed passed, $failed failed"
[ $failed = 0 ]
