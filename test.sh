#!/usr/bin/env bash
# Tests of both apps' jobs: serves them on loopback ports with ./start, opens their pages with curl on
# copies of the sample web stubs/AppWeb.xml, and checks the HTML and the web file after a change.
cd "$(dirname "$0")"
tmp=$(mktemp -d)
passed=0
failed=0
trap 'kill $(jobs -p) 2> /dev/null; rm -rf "$tmp"' EXIT

serve() {
  ./start "$1" "$2" > "$tmp/$1.log" 2>&1 &
  for i in $(seq 120); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$2/none")" = 404 ] && return
    kill -0 $! 2> /dev/null && sleep 1 || break
  done
  echo "$1 did not start:"; cat "$tmp/$1.log"; exit 1
}

# web LISTS [FILE]: a copy of the sample web with LISTS added, in FILE or a new file; prints its path
web() {
  local file=${2:-$(mktemp -p "$tmp" XXXX.xml)}
  sed "s#</Web>#$1</Web>#" stubs/AppWeb.xml > "$file"
  echo "$file"
}

# page PORT PAGE WEB: the HTML of PAGE opened on the web file WEB
page() {
  curl -s "http://127.0.0.1:$1/$2?SPAppWebUrl=file://$3" | tr -d '\n'
}

# check NAME TEXT PATTERN...: passes when TEXT holds every (extended) PATTERN
check() {
  local name=$1 text=$2 pattern
  shift 2
  for pattern in "$@"; do
    if ! grep -qE -- "$pattern" <<< "$text"; then
      echo "FAIL: $name: lacks $pattern"
      failed=$((failed + 1))
      return
    fi
  done
  passed=$((passed + 1))
}

serve 001_WebFormsAppWeb 8180
serve 002_ManagedCSOMWebPages 8190
my_list='<List Title="My List" Description="Old" TemplateType="100"><Item ID="1" Title="New Item"/><Item ID="2" Title="Other"/><Item ID="3" Title="New Item"/></List>'

check "Contacts grid" "$(page 8180 Pages/Default.aspx "$(web)")" \
  '<th scope="col">Id</th><th scope="col">LastName</th><th scope="col">FirstName</th><th scope="col">WorkPhone</th>' \
  '<td>1</td><td>Smith</td><td>Ann</td><td>555-0100</td>' '<td>2</td><td>Jones</td><td>Bob</td><td>555-0101</td>' \
  '<td>3</td><td>Brown</td><td>&nbsp;</td><td>&nbsp;</td>'
contacts=$(web)
sed -i "s#</List>#$(for i in $(seq 4 120); do printf '<Item ID="%d" Title="Last%d"/>' $i $i; done)</List>#" "$contacts"
rows=$(page 8180 Pages/Default.aspx "$contacts" | grep -o '<td>[0-9]*</td><td>Last' | wc -l)
check "Contacts grid shows at most 100 rows" "$rows" '^97$'

file=$(web)
html=$(page 8190 Default.aspx "$file")
encoded=$(sed 's#/#%2f#g' <<< "file%3a//$file")
check "Default links" "$html" "href='collections.aspx\?SPAppWebUrl=$encoded'>Collections<.*href='errors.aspx\?SPAppWebUrl=$encoded'>Errors<.*href='errorscope.aspx\?SPAppWebUrl=$encoded'>Error Scope<.*href='createlist.aspx\?SPAppWebUrl=$encoded'>Create List<.*href='caml.aspx\?SPAppWebUrl=$encoded'>CAML Query<"
opened=""
for link in $(grep -o "href='[^']*'" <<< "$html" | cut -d"'" -f2); do
  case $link in createlist*) web "" "$file" ;; *) web "$my_list" "$file" ;; esac > /dev/null
  opened+="$link $(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:8190/$link");"
done
check "Default links open their pages" "$opened" '^([a-z]+\.aspx\S* 200;){5}$'
check "Default without SPAppWebUrl" "$(curl -s http://127.0.0.1:8190/Default.aspx)" "(SPAppWebUrl='>.*){5}"

check "Collections" "$(page 8190 Collections.aspx "$(web "$my_list")")" \
  '<p>Site: Contoso</p><p>List: Contacts</p><p>List: My List</p><html>'

file=$(web)
page 8190 CreateList.aspx "$file" > /dev/null
check "CreateList" "$(tr -d '\n' < "$file")" \
  '<List Title="My List" Description="A list for use with the Client OM" TemplateType="100"[^>]*>\s*<Item ID="1" Title="New Item" />\s*</List>'

check "Caml" "$(page 8190 Caml.aspx "$(web "$my_list")")" '<p>Site: Contoso</p><p>List: My List</p><p>Item Count: 2</p>'

check "Errors" "$(page 8190 Errors.aspx "$(web)")" \
  "<p>Property not initialized\. [^<]*'Title'[^<]*</p><p>Invalid LINQ query\. [^<]*Skip\(5\)\.Take\(10\)[^<]*</p><p>Bad request\. [^<]*InvalidObject[^<]*</p><p>Exception on server\. [^<]*'Non-Existent List'[^<]*</p>"

file=$(web)
page 8190 ErrorScope.aspx "$file" > /dev/null
check "ErrorScope creates My List" "$(cat "$file")" '<List Title="My List" Description="A new description" TemplateType="100"'
file=$(web "$my_list")
page 8190 ErrorScope.aspx "$file" > /dev/null
check "ErrorScope updates My List" "$(grep -c 'Title="My List"' "$file") $(cat "$file")" \
  '^1 ' '<List Title="My List" Description="A new description" TemplateType="100">'

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
