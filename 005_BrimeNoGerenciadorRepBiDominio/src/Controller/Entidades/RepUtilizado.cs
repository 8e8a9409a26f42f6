/*
 * Holds the runtime state for one device: the inherited configuration properties, a linked RepEnt
 * entity, the current state-machine value, a TesteComunicacao connection helper and several
 * DateTime marks used for timed actions. The constructor seeds the timers, the CPF wait value and
 * the starting state. CarregarDominio then replaces the inherited configuration with values from
 * another base-type instance and puts the state back to EstadoConectar. It leaves RepEnt, Comunica
 * and the timer fields as they were.
 */
using System;

//Classes específicas do projeto
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades
{
    public class RepUtilizado : RepBase
    {
        /// <summary>
        /// Neither the constructor nor CarregarDominio sets this, so it stays null until assigned
        /// elsewhere, and Validacoes reads it without a null check.
        /// </summary>
        public BrimeNo.GerenciadorRep.Bi.Entidade.RepBase RepEnt { get; set; }
        /// <summary>
        /// Starts as EstadoConectar in the constructor and is forced back to EstadoConectar each
        /// time CarregarDominio runs.
        /// </summary>
        public MaquinaUtils.Estados EstadoAtual { get; set; }                
        
        //Aguarda do PostoAgendado
        public DateTime AguardaComandoSenior { get; set; }
        /// <summary>
        /// The constructor initialises this to 2, and nothing in this class reads it.
        /// </summary>
        public int TempoValidarCpf { get; set; }

        //Aguarda Geral
        public DateTime Aguarda { get; set; }

        public DateTime AguardaVerificarTemplate { get; set; }

        //Flags para auxilio nos envios por tempo
        public DateTime AguardaColeta { get; set; } 
        public DateTime AguardaPapel { get; set; }
        public DateTime AguardaTemplate { get; set; }

        /// <summary>
        /// Like Aguarda and AguardaTemplate, this keeps default(DateTime), which is 01/01/0001
        /// 00:00:00, because the constructor never assigns it.
        /// </summary>
        public DateTime DataHoraAtual { get; set; }
        /// <summary>
        /// Only the time of day is kept, as a TimeSpan, and the date is dropped: built at 14:05:30
        /// on any day, it holds 14:05:30.
        /// </summary>
        public TimeSpan ultimoEnvioTemplateProgramado { get; set; }

        //Trata Processos
        public Maquina.TesteComunicacao Comunica { get; set; }

        //Tentativas de conexão
        public int Tentativas { get; set; }
               
        public RepUtilizado()
                :base()
        {
            this.AguardaComandoSenior = DateTime.Now;
            this.AguardaPapel = DateTime.Now;
            this.TempoValidarCpf = 2;
            // Backdated by eight minutes, unlike AguardaComandoSenior and AguardaPapel: created at
            // 10:00:00, AguardaColeta is 09:52:00. Any check that at least N minutes have passed
            // since this mark, with N of eight or less, is therefore already met on the first
            // pass.
            this.AguardaColeta = DateTime.Now.AddMinutes(-8);
            this.ultimoEnvioTemplateProgramado = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            this.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
            this.Comunica = new Maquina.TesteComunicacao();
            // Backdated by the same eight minutes as AguardaColeta.
            this.AguardaVerificarTemplate = DateTime.Now.AddMinutes(-8);
        }

        /// <summary>
        /// Overwrites the inherited configuration one property at a time from dominio, replacing
        /// what this instance held. RepEnt, Comunica and the DateTime marks are not copied, so
        /// their current values survive a reload.
        /// </summary>
        public void CarregarDominio(RepBase dominio)
        {
            try
            {
                EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                // These are plain assignments: where a property holds a reference type, both
                // instances end up pointing at the same object.
                this.ClienteSocket = dominio.ClienteSocket;
                this.CartaoEmpregado = dominio.CartaoEmpregado;
                this.ChaveComunicacao = dominio.ChaveComunicacao;
                this.ConfiguracaoId = dominio.ConfiguracaoId;
                this.ConfiguracaoLeitorCpf = dominio.ConfiguracaoLeitorCpf;
                this.ConfiguracaoLeitorDataHora = dominio.ConfiguracaoLeitorDataHora;                        
                this.CpfResponsavel = dominio.CpfResponsavel;
                this.Desc = dominio.Desc;
                this.DNS = dominio.DNS;
                this.Empregado = dominio.Empregado;
                this.Empregador = dominio.Empregador;
                this.EnvioConfigAvancadas = dominio.EnvioConfigAvancadas;
                this.EnvioNSR = dominio.EnvioNSR;
                this.EnvioRep = dominio.EnvioRep;
                this.Gateway = dominio.Gateway;
                this.Gmt = dominio.Gmt;
                this.grupoId = dominio.grupoId;
                this.Host = dominio.Host;
                this.intervaloConexao = dominio.intervaloConexao;
                this.IpAddress = dominio.IpAddress;
                this.ipServidor = dominio.ipServidor;
                this.Local = dominio.Local;
                this.Marcacao = dominio.Marcacao;
                this.mascaraRede = dominio.mascaraRede;
                this.MultiRep = dominio.MultiRep;
                this.NomeRep = dominio.NomeRep;
                this.nomeServidor = dominio.nomeServidor;
                this.NumTerminal = dominio.NumTerminal;
                this.Port = dominio.Port;
                this.portaServidor = dominio.portaServidor;
                this.PortaVariavel = dominio.PortaVariavel;
                this.redeRemota = dominio.redeRemota;
                this.Relogio = dominio.Relogio;
                this.repClient = dominio.repClient;
                this.RepId = dominio.RepId;
                this.RepIdLeitoraSenior = dominio.RepIdLeitoraSenior;
                this.RepIdSenior = dominio.RepIdSenior;
                this.SenhaBio = dominio.SenhaBio;
                this.SenhaEmpregado = dominio.SenhaEmpregado;
                this.SenhaComunic = dominio.SenhaComunic;
                this.SenhaRelogio = dominio.SenhaRelogio;
                this.Serial = dominio.Serial;
                this.Sincronizado = dominio.Sincronizado;
                this.Status = dominio.Status;
                this.TecnologiaBio = dominio.TecnologiaBio;
                this.TecnologiaProx = dominio.TecnologiaProx;
                this.tempoEspera = dominio.tempoEspera;
                this.TempoEsperaConexao = dominio.TempoEsperaConexao;
                this.Tentativas = dominio.Tentativas;
                this.TimeoutExtra = dominio.TimeoutExtra;                                                        
                this.TipoConexao = dominio.TipoConexao;
                this.TipoConexaoDNS = dominio.TipoConexaoDNS;
                this.TipoTerminal = dominio.TipoTerminal;
                this.TipoTerminalId = dominio.TipoTerminalId;
                this.VersaoBaixaFW = dominio.VersaoBaixaFW;
                this.VersaoFW = dominio.VersaoFW;
                this.VersaoFWCompleto = dominio.VersaoFWCompleto;                

                this.duplaVerificacao = dominio.duplaVerificacao;

            }
            catch(Exception err)
            {
                // A null dominio or a throwing property stops the copy at that point, and the
                // error only reaches the console. EstadoAtual has already been reset, and every
                // property after the failing one keeps its old value.
                Console.WriteLine(err.Message);
            }
        }

    }
}
