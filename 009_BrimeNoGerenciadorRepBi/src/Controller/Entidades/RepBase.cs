using System;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades
{
    /// <summary>
    /// The REP as the service runs it (base of RepUtilizado): the domain REP with the data the
    /// service's cycle carries from one reload of the REP list to the next.
    /// </summary>
    public class RepBase : Dominio.RepBase
    {
        public RepBase()
            : base()
        {
        }

        public RepBase(string ip, int porta, ushort numero, ushort terminalId, string chaveComunicacao, Empregador empregador, string local,
            string desc, string senhaRelogio, string senhaComunic, string senhaBio, string host, int tipoConexao)
            : base(ip, porta, numero, terminalId, chaveComunicacao, empregador, local, desc, senhaRelogio, senhaComunic, senhaBio, host, tipoConexao)
        {
        }

        public Empregado Empregado { get; set; }
        public CartaoEmpregado CartaoEmpregado { get; set; }
        public Relogio Relogio { get; set; }
        public bool EnvioConfigAvancadas { get; set; }
        public bool EnvioNSR { get; set; }
        public bool MultiRep { get; set; }
        public string Marcacao { get; set; }
        public int Status { get; set; }
        public int TecnologiaProx { get; set; }
        public int TempoEsperaConexao { get; set; }
        public int TimeoutExtra { get; set; }
        public bool VersaoBaixaFW { get; set; }
        public int Tentativas { get; set; }

        /// <summary>
        /// Stores the fingerprint reader model the REP reported (ModeloFim).
        /// </summary>
        public void AtualizarModeloBio(int repId, int modeloBIO)
        {
            Executar("UPDATE RepBase SET ModeloFim = @ModeloFim WHERE RepId = @RepId", ValidaInteiro("@ModeloFim", modeloBIO), ValidaInteiro("@RepId", repId));
            if (repId == RepId)
            {
                ModeloFim = modeloBIO;
            }
        }
    }
}
