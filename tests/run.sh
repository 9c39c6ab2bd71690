#!/bin/bash
# Testes do lançador: compila e roda o .exe sob o Mono, com stubs/ no PATH e a entrada em /dev/null.
cd "$(dirname "$0")/.." || exit 1
dotnet build src -nologo -v q || exit 1
exe=$PWD/src/bin/Debug/net48/Reparar-Windows.exe stubs=$PWD/stubs pass=0 fail=0
tmp=$(mktemp -d) && trap 'rm -rf "$tmp"' EXIT
run() { out=$(PATH="$1" mono "$2" </dev/null 2>&1); code=$?; }
expect() { # código de saída esperado, nome do caso, linhas esperadas na saída
  local rc=$1 name=$2 line ok=1; shift 2
  [ "$code" = "$rc" ] || ok=
  for line; do grep -qxF -- "$line" <<<"$out" || ok=; done
  if [ "$ok" ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FALHOU: $name"; echo "$out"; fi
}

run "$stubs:$PATH" "$exe"
expect 0 "o script de Conf repara o Windows" "DISM.exe /Online /Cleanup-Image /RestoreHealth" "sfc.exe /scannow"

run "$PATH" "$exe"
expect 1 "powershell.exe fora do PATH" "Erro ao iniciar o utilitário:"

app="$tmp/pasta com espaço/app"
mkdir -p "$app" "$app/../Conf" && cp "$exe" "$app"
run "$stubs:$PATH" "$app/Reparar-Windows.exe"
expect 1 "script ausente" "ERRO: Reparar-Windows.ps1 não encontrado."

# Ordem de busca: cada script colocado tem prioridade sobre os anteriores e roda na sua própria pasta.
for dir in "$tmp/pasta com espaço" "$tmp/pasta com espaço/Conf" "$app"; do
  echo 'Write-Output "$PSCommandPath em $PWD"' >"$dir/Reparar-Windows.ps1"
  run "$stubs:$PATH" "$app/Reparar-Windows.exe"
  expect 0 "ordem de busca: $dir" "$dir/Reparar-Windows.ps1 em $dir"
done

echo "$pass passed, $fail failed"
[ "$fail" = 0 ]
