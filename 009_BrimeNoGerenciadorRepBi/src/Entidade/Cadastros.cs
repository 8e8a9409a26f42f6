using System;

namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Formato do cartão lido pelo REP; numDigitosFixos é a quantidade de dígitos fixos.
    /// </summary>
    public class FormatoCartao
    {
        public int formatoCartaoID { get; set; }
        public string formatoCartao { get; set; }
        public int numDigitosFixos { get; set; }

        /// <summary>
        /// O texto com que as listas de escolha o mostram.
        /// </summary>
        public override string ToString()
        {
            return formatoCartao;
        }
    }

    /// <summary>
    /// Um leitor de um REP e o seu número no sistema de RH.
    /// </summary>
    public class LeitorDispositivo
    {
        public int LeitorId { get; set; }
        public int LeitorSeniorId { get; set; }
        public int RepId { get; set; }
        public int IdTecnologiaBio { get; set; }
        public string Descricao { get; set; }
    }

    /// <summary>
    /// Horário de verão gravado na configuração de um REP.
    /// </summary>
    public class Relogio
    {
        public int ConfiguracaoId { get; set; }
        public DateTime InicioHorVerao { get; set; }
        public DateTime FimHorVerao { get; set; }
    }

    /// <summary>
    /// Uma dica de uso mostrada pelo gerenciador.
    /// </summary>
    public class Dica
    {
        public string Descricao { get; set; }
    }
}
