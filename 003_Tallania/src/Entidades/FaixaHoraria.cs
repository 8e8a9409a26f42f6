/*
 * Reads a time range from the front of a byte array: two consecutive two-byte numbers become the
 * start and end times through Utils.ConverterNumeroParaHora, consuming four bytes in all.
 */
using System;

namespace Tallania.Entidades
{
    public class FaixaHoraria : TratamentoEntidade
    {
        public TimeSpan HoraInicial { get; set; }
        public TimeSpan HoraFinal { get; set; }

        public FaixaHoraria(ref byte[] array)
        {
            HoraInicial = Utils.ConverterNumeroParaHora(BitConverter.ToInt16(DeslocaArrayBytesNumeros(ref array, 2), 0));
            HoraFinal = Utils.ConverterNumeroParaHora(BitConverter.ToInt16(DeslocaArrayBytesNumeros(ref array, 2), 0)); 

        }

    }
}
