# Repara os arquivos de sistema do Windows (requer privilégios de administrador).
Write-Host "Etapa 1/2: restaurando a imagem do Windows com o DISM..."
DISM.exe /Online /Cleanup-Image /RestoreHealth
Write-Host "Etapa 2/2: verificando os arquivos de sistema com o SFC..."
sfc.exe /scannow
Write-Host "Reparo concluído."
Read-Host "Pressione Enter para sair"
