using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace DriverRep.Tests
{
    /// <summary>
    /// The HR server stand-in (stubs/SeniorServer) started from the test output on a free port of
    /// 127.0.0.1 with a device-list file, its frame log kept for the tests to wait on.
    /// </summary>
    public sealed class ServidorSenior : IDisposable
    {
        private readonly Process processo;
        private readonly List<string> log = new List<string>();

        public int Porta { get; private set; }
        public string ArquivoDispositivos { get; private set; }

        public ServidorSenior(string dispositivos, int alive)
        {
            Porta = TarefasConfigTests.PortaLivre();
            ArquivoDispositivos = Path.GetTempFileName();
            File.WriteAllText(ArquivoDispositivos, dispositivos);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SeniorServer.exe");
            string argumentos = "--port " + Porta + " --devices \"" + ArquivoDispositivos + "\" --alive " + alive;
            bool mono = Type.GetType("Mono.Runtime") != null;
            processo = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + argumentos)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            processo.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
            processo.BeginOutputReadLine();
            Linha("escutando");
        }

        public int Linhas
        {
            get { lock (log) return log.Count; }
        }

        public string[] Log
        {
            get { lock (log) return log.ToArray(); }
        }

        public void Comando(string linha)
        {
            processo.StandardInput.WriteLine(linha);
            processo.StandardInput.Flush();
        }

        /// <summary>
        /// Waits (5 s) for a line of the frame log, from line desde on, that matches the pattern.
        /// </summary>
        public Match Linha(string padrao, int desde = 0)
        {
            for (int i = 0; i < 100; i++)
            {
                foreach (string l in Log.Skip(desde))
                {
                    Match m = Regex.Match(l, padrao);
                    if (m.Success)
                    {
                        return m;
                    }
                }
                Thread.Sleep(50);
            }
            throw new Exception("sem linha '" + padrao + "' no log:\n" + string.Join("\n", Log));
        }

        public void Dispose()
        {
            if (!processo.HasExited)
            {
                processo.Kill();
            }
        }
    }
}
