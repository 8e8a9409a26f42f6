/*
 * Keeps the database connection settings in a key=value text file beside the executable, and holds
 * them in one shared instance. getInstance reads the file once, on first use. LerArquivoIni and
 * GravarArquivoIni reload that same object, so code that holds the instance sees the new values.
 * Every static entry point takes the same lock, so writes and reloads of the file do not
 * interleave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// The database settings read from ConfigBD.ini next to the program, one instance for the
    /// process.
    /// </summary>
    public class ConfigBD_BI : ConfigBD_Entidade
    {
        private const string NomeArquivoIni = "ConfigBD.ini";

        /// <summary>
        /// Created lazily under trava and never replaced once set; it is only refreshed by Ler.
        /// </summary>
        private static ConfigBD_BI objeto;

        private static readonly object trava = new object();

        private static string CaminhoArquivoIni
        {
            // Resolved against the application base directory rather than the working directory,
            // so a service started elsewhere still finds the file.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, NomeArquivoIni); }
        }

        /// <summary>
        /// Creates the file with empty settings when it does not exist, so the screens ask for them.
        /// </summary>
        public static void VerificarArquivoIni()
        {
            lock (trava)
            {
                if (!File.Exists(CaminhoArquivoIni))
                {
                    // These defaults match what Ler uses for missing keys: TipoConexao 1,
                    // TipoConexaoIpHost 0, UsaGmt 0.
                    File.WriteAllText(CaminhoArquivoIni, "[BancoDados]\r\nServidor=\r\nNomeBD=\r\nUsuario=\r\nSenha=\r\n"
                        + "TipoConexao=1\r\nTipoConexaoIpHost=0\r\nUsaGmt=0\r\n");
                }
            }
        }

        public static ConfigBD_BI getInstance()
        {
            lock (trava)
            {
                if (objeto == null)
                {
                    objeto = new ConfigBD_BI();
                    // Read only when created; later calls return the cached values until
                    // LerArquivoIni or GravarArquivoIni reloads them.
                    objeto.Ler();
                }
                return objeto;
            }
        }

        /// <summary>
        /// Reads the file again into the instance that getInstance returns.
        /// </summary>
        public static ConfigBD_Entidade LerArquivoIni()
        {
            lock (trava)
            {
                if (objeto == null)
                {
                    objeto = new ConfigBD_BI();
                }
                objeto.Ler();
                return objeto;
            }
        }

        /// <summary>
        /// Grava as configurações no arquivo e as relê na instância que getInstance devolve.
        /// </summary>
        public static void GravarArquivoIni(ConfigBD_Entidade config)
        {
            lock (trava)
            {
                // Ler takes a value as everything after the first '=', so a value may itself
                // contain '='. UsaGmt is written as 1 or 0.
                File.WriteAllText(CaminhoArquivoIni, "[BancoDados]\r\nServidor=" + config.serverDB + "\r\nNomeBD=" + config.NomeBD
                    + "\r\nUsuario=" + config.Usuario + "\r\nSenha=" + config.Senha + "\r\nTipoConexao=" + config.tipoConexao
                    + "\r\nTipoConexaoIpHost=" + config.TipoConexaoIpHost + "\r\nUsaGmt=" + (config.UsaGmt ? 1 : 0) + "\r\n");
                // Taking trava again here is allowed, because a C# lock can be reentered by the
                // thread that holds it.
                LerArquivoIni();
            }
        }

        private void Ler()
        {
            // Keys are matched without regard to case, so "servidor=" fills Servidor, and a
            // repeated key keeps its last value.
            Dictionary<string, string> valores = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (File.Exists(CaminhoArquivoIni))
            {
                foreach (string linha in File.ReadAllLines(CaminhoArquivoIni))
                {
                    int pos = linha.IndexOf('=');
                    // Skips lines without '=', lines that start with '=', and ';' comments. The
                    // [BancoDados] header has no '=', so sections are not told apart.
                    if (pos > 0 && !linha.TrimStart().StartsWith(";"))
                    {
                        valores[linha.Substring(0, pos).Trim()] = linha.Substring(pos + 1).Trim();
                    }
                }
            }
            string valor;
            serverDB = valores.TryGetValue("Servidor", out valor) ? valor : "";
            NomeBD = valores.TryGetValue("NomeBD", out valor) ? valor : "";
            Usuario = valores.TryGetValue("Usuario", out valor) ? valor : "";
            Senha = valores.TryGetValue("Senha", out valor) ? valor : "";
            int numero;
            // A missing or non-numeric value falls back to the default; for example,
            // "TipoConexao=abc" gives 1.
            tipoConexao = valores.TryGetValue("TipoConexao", out valor) && int.TryParse(valor, out numero) ? numero : 1;
            TipoConexaoIpHost = valores.TryGetValue("TipoConexaoIpHost", out valor) && int.TryParse(valor, out numero) ? numero : 0;
            // Only "1" or "true", in any case, turns it on; "yes" or "2" leaves it off.
            UsaGmt = valores.TryGetValue("UsaGmt", out valor) && (valor == "1" || valor.Equals("true", StringComparison.OrdinalIgnoreCase));
        }
    }
}
