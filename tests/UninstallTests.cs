using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DriverRep.Tests
{
    public class UninstallTests
    {
        private static Process Executar(string argumentos)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Uninstall.exe");
            Process processo = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + argumentos)
            {
                UseShellExecute = false, RedirectStandardError = true
            });
            processo.WaitForExit(30000);
            return processo;
        }

        /// <summary>
        /// With no /u the program ends quietly; with /u={product code} it starts Windows Installer,
        /// which does not exist here, so the start fails.
        /// </summary>
        [Fact]
        public void Desinstalar_SoComOCodigoDoProdutoIniciaOWindowsInstaller()
        {
            Process semArgumento = Executar("");
            Assert.Equal(0, semArgumento.ExitCode);
            Assert.Equal("", semArgumento.StandardError.ReadToEnd());
            Process comCodigo = Executar("\"/u={6F1B7A2C-1234-4C1D-9E8F-0A1B2C3D4E5F}\"");
            Assert.Contains("Win32Exception", comCodigo.StandardError.ReadToEnd());
            Assert.NotEqual(0, comCodigo.ExitCode);
        }
    }
}
