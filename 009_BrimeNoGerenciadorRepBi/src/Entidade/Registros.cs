using System;

namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Uma linha do AFD coletada de um REP: o NSR, o tipo de registro e a linha como veio do REP.
    /// dtRegistro é a data e hora no formato yyMMddHHmm.
    /// </summary>
    public class RegistroAFD
    {
        public int RepId { get; set; }
        public int NSR { get; set; }
        public string tipoRegistro { get; set; }
        public string dadosRegistro { get; set; }
        public string dtRegistro { get; set; }
        public int LeitorSenior { get; set; }
        public DateTime UltimoEnvioSenior { get; set; }
    }

    /// <summary>
    /// A tabela onde ficam as marcações coletadas de um REP.
    /// </summary>
    public class RepAFD
    {
        public int repID { get; set; }
        public string nomeTabela { get; set; }
    }

    /// <summary>
    /// Um arquivo AFD gerado para um empregador a partir das marcações de um REP.
    /// </summary>
    public class ArquivoBilhete
    {
        public int ArquivoId { get; set; }
        public int EmpregadorId { get; set; }
        public int RepId { get; set; }
        public string NomeArquivo { get; set; }
        public DateTime DataGeracao { get; set; }
    }

    /// <summary>
    /// Arquivo CFG do formato de cartão Telemática de uma empresa.
    /// </summary>
    public class ArquivoCFGEntity
    {
        public int ID { get; set; }
        public string NomeEmpresa { get; set; }
        public string CFG { get; set; }
    }

    /// <summary>
    /// Resultado de uma coleta automática.
    /// </summary>
    public class ResultadoColetaAuto
    {
    }

    /// <summary>
    /// Um REP em uso por uma máquina (tabela RepComunicacao).
    /// </summary>
    public class RepComunicacao
    {
    }

    /// <summary>
    /// Situação do papel das impressoras de um REP: o Inner Rep tem duas, o REP Plus uma.
    /// </summary>
    public class ResultadoStatusImpressora
    {
        public int RepID { get; set; }
        public Dominio.STATUS_IMPRESSORA StatusImpressora1 { get; set; }
        public Dominio.STATUS_IMPRESSORA StatusImpressora2 { get; set; }
        public Dominio.STATUS_IMPRESSORA_REP_PLUS StatusImpressoraRepPlus1 { get; set; }
        public string MsgImpressora1 { get; set; }
        public string MsgImpressora2 { get; set; }
    }
}
