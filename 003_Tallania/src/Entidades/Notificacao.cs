using System;

namespace Tallania.Entidades
{
    /// <summary>
    /// One punch for M02_01. Nsr has 9 digits and Pis 12 (a leading 9 marks a CPF).
    /// </summary>
    public class NotificacaoAcesso
    {
        public int AtualizaCartao { get; set; }
        public int Funcao { get; set; }
        public DateTime Data { get; set; }
        public short Gmt { get; set; }
        public int Leitor { get; set; }
        public int Online { get; set; }
        public int Direcao { get; set; }
        public byte TipoEvento { get; set; }
        public bool Rep { get; set; }
        public string Nsr { get; set; }
        public string Pis { get; set; }
        public byte FaixaCredito { get; set; }
    }

    /// <summary>
    /// One device event for M03_04, dated in UTC.
    /// </summary>
    public class NotificaEvento
    {
        public DateTime Data { get; set; }
        public int Dispositivo { get; set; }
        public short Gmt { get; set; }
        public int Online { get; set; }
        public byte TipoEvento { get; set; }
    }

    /// <summary>
    /// What M06_09 asks to collect: a device and either a period or an NSR range. A start date at
    /// or before 2001-01-02 means the NSR range applies.
    /// </summary>
    public class ItemColetaEventos : TratamentoEntidade
    {
        public int Dispositivo { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public int NsrInicial { get; set; }
        public int NsrFinal { get; set; }

        public ItemColetaEventos()
        {
        }

        public ItemColetaEventos(ref byte[] array)
        {
            Dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
            DataInicial = Utils.ConverterNumeroParaData(BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0));
            DataFinal = Utils.ConverterNumeroParaData(BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0));
            NsrInicial = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
            NsrFinal = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
        }
    }
}
