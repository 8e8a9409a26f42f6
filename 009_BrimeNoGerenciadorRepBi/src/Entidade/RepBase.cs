using System;

namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Um REP (relógio de ponto) como está no banco, com a sua configuração. É a linha das grades
    /// de REPs da tela principal e da tela de comunicação, que ligam as colunas pelo nome da
    /// propriedade. Todos os campos começam no padrão do tipo até serem lidos do banco.
    /// </summary>
    public class RepBase
    {
        // identificação
        public int RepId { get; set; }
        public int RepIdSenior { get; set; }
        public int RepIdLeitoraSenior { get; set; }
        public int EmpregadorId { get; set; }
        public int grupoId { get; set; }
        public int ConfiguracaoId { get; set; }
        /// <summary>
        /// Tipo do terminal (modelo de REP).
        /// </summary>
        public int TerminalId { get; set; }
        public string Desc { get; set; }
        public string Local { get; set; }
        public string CAEPF { get; set; }

        // endereço e comunicação
        public string Ip { get; set; }
        public string Host { get; set; }
        /// <summary>
        /// Como o REP é endereçado: 0 nenhum, 1 IP, 2 host (TipoConexaoIpHost).
        /// </summary>
        public int TipoConexao { get; set; }
        public int Porta { get; set; }
        public ushort Numero { get; set; }
        public string ChaveComunicacao { get; set; }
        public string SenhaComunic { get; set; }
        public string SenhaRelogio { get; set; }
        public string SenhaBio { get; set; }
        public string SenhaEmpregado { get; set; }

        // configuração avançada (rede e REP cliente)
        public bool repClient { get; set; }
        public bool redeRemota { get; set; }
        public bool portaVariavel { get; set; }
        public string ipServidor { get; set; }
        public int portaServidor { get; set; }
        public string nomeServidor { get; set; }
        public string mascaraRede { get; set; }
        public string Gateway { get; set; }
        public string DNS { get; set; }
        public int TipoConexaoDNS { get; set; }
        public string NomeRep { get; set; }
        public int intervaloConexao { get; set; }
        public int tempoEspera { get; set; }

        // situação
        public bool Ativo { get; set; }
        /// <summary>
        /// Situação de comunicação, nos valores de TipoEventoSenior (2 online, 3 offline).
        /// </summary>
        public int Online { get; set; }
        public bool StatusEnviado { get; set; }
        public bool Sincronizado { get; set; }
        public bool RepAtualizado { get; set; }
        public bool ProcessandoLista { get; set; }
        public int EstadoEnvioTemplate { get; set; }

        // equipamento
        public string Modelo { get; set; }
        public string Serial { get; set; }
        public string VersaoFWCompleto { get; set; }
        public int ModeloFim { get; set; }
        public int TecnologiaBiometrica { get; set; }
        public int TecnologiaCartaoProx { get; set; }
        public int FormatoCartaoId { get; set; }
        public int FormatoCartaoProxId { get; set; }
        public string ConfiguracaoLeitorCpf { get; set; }
        public DateTime ConfiguracaoLeitorDataHora { get; set; }
        public bool DuplaVerificacao { get; set; }
        public int idLeitorFacialSenior { get; set; }
        public string numeroSerieFacial { get; set; }

        // coleta e relógio
        public int NsrInicial { get; set; }
        public int UltimoNSR { get; set; }
        public DateTime DataInicioRep { get; set; }
        /// <summary>
        /// Fuso do REP em minutos em relação ao UTC (-180 para Brasília).
        /// </summary>
        public int Gmt { get; set; }
        public DateTime InicioHorarioVerao { get; set; }
        public DateTime FimHorarioVerao { get; set; }

        /// <summary>
        /// A descrição com que as listas de escolha mostram o REP.
        /// </summary>
        public override string ToString()
        {
            return Desc;
        }
    }
}
