/*
 * Finds the repair PowerShell script by trying four places in turn (Conf beside the executable,
 * the executable's folder, Conf in the parent folder, then the parent folder) and starts it in an
 * elevated PowerShell. It returns 1 after a key-press pause when no script is found or the launch
 * throws, and 0 as soon as the launch succeeds.
 */
using System;
using System.Diagnostics;
using System.IO;

class Program
{
    static int Main(string[] args)
    {
        try
        {
            // Pasta onde o .exe está localizado (normalizar, remover barra final)
            string exeDir = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            
            // Busca primeiro na pasta Conf ao lado do .exe
            string scriptDir = Path.Combine(exeDir, "Conf");
            // scriptDir always changes together with scriptPath, because it later becomes the
            // working directory for the script.
            string scriptPath = Path.Combine(scriptDir, "Reparar-Windows.ps1");
            
            // Se não encontrou, tenta na própria pasta do .exe
            if (!File.Exists(scriptPath))
            {
                scriptPath = Path.Combine(exeDir, "Reparar-Windows.ps1");
                scriptDir = exeDir;
            }
            
            // Se ainda não encontrou, tenta navegar para cima
            if (!File.Exists(scriptPath))
            {
                // Trimming the trailing separator earlier matters here: with it, GetParent would
                // return exeDir itself instead of its parent. A null result means exeDir is a
                // root, and the upward search is skipped.
                DirectoryInfo? parent = Directory.GetParent(exeDir);
                if (parent != null)
                {
                    scriptDir = Path.Combine(parent.FullName, "Conf");
                    scriptPath = Path.Combine(scriptDir, "Reparar-Windows.ps1");
                    
                    if (!File.Exists(scriptPath))
                    {
                        scriptPath = Path.Combine(parent.FullName, "Reparar-Windows.ps1");
                        scriptDir = parent.FullName;
                    }
                }
            }
            
            if (!File.Exists(scriptPath))
            {
                Console.Error.WriteLine("ERRO: Reparar-Windows.ps1 não encontrado.");
                Console.Error.WriteLine($"Esperado em: Conf\\Reparar-Windows.ps1 (ao lado do .exe)");
                Console.Error.WriteLine($"Pasta do EXE: {exeDir}");
                Console.WriteLine();
                Console.WriteLine("Pressione qualquer tecla para sair...");
                // ReadKey throws when input is redirected or there is no console, so the error is
                // swallowed to keep exit code 1.
                try { Console.ReadKey(true); } catch { }
                return 1;
            }

            // Inicia o PowerShell com o script, solicitando elevação
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "powershell.exe",
                Arguments = $"-NoProfile -ExecutionPolicy Bypass -File \"{scriptPath}\"",
                UseShellExecute = true,
                Verb = "runas",
                WorkingDirectory = scriptDir
            };

            // With UseShellExecute and "runas", Windows shows the UAC prompt. If the user refuses,
            // Process.Start throws and the catch below returns 1. The script's own exit code is
            // never waited for.
            using (Process? process = Process.Start(psi))
            {
                return 0;
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("Erro ao iniciar o utilitário:");
            Console.Error.WriteLine(ex.Message);
            Console.WriteLine("Pressione qualquer tecla para sair...");
            try { Console.ReadKey(true); } catch { }
            return 1;
        }
    }
}
