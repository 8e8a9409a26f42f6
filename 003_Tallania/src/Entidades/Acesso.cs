/*
 * Builds entities from message content. Each constructor takes its fields from the front of the
 * shared array passed by ref, so the reads must follow wire order. The array is left at the start
 * of the next record, which lets the list handlers of M05_01, M05_02 and M05_39 call a constructor
 * once per counted entry.
 */
using System;
using System.Collections.Generic;

namespace Tallania.Entidades
{
    /// <summary>
    /// Access permission of one reader (M05_01): the person type and direction, read by TipoPessoa,
    /// and the allowed time ranges.
    /// </summary>
    public class PermissaoLeitor : TratamentoEntidade
    {
        public int CodigoLeitor { get; set; }
        public TipoPessoa TipoPessoa { get; set; }
        public List<FaixaHoraria> FaixasHorarias { get; set; }

        public PermissaoLeitor(ref byte[] array)
        {
            CodigoLeitor = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
            // TipoPessoa also receives the reader code read just before it, and it consumes its
            // own bytes before the range count.
            TipoPessoa = new TipoPessoa(ref array, CodigoLeitor);
            FaixasHorarias = new List<FaixaHoraria>();
            // The range count is a single byte, so one reader holds at most 255 ranges. The
            // permission count of M05_01 takes 4 bytes.
            int quantidade = DeslocaArrayBytes(ref array, 1)[0];
            for (int i = 0; i < quantidade; i++)
            {
                FaixasHorarias.Add(new FaixaHoraria(ref array));
            }
        }
    }

    public class Feriados : TratamentoEntidade
    {
        public DateTime Data { get; set; }

        public Feriados(ref byte[] array)
        {
            // Uses the same 4-byte seconds count that Utils.ConverterNumeroParaData turns into a
            // date, so a value of 0 gives 1970-01-01.
            Data = Utils.ConverterNumeroParaData(BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0));
        }
    }

    public class Senhas : TratamentoEntidade
    {
        public string Cartao { get; set; }
        public string Senha { get; set; }

        public Senhas(ref byte[] array)
        {
            // The card comes before the password. Reading them in the other order would swap the
            // two fields in every entry.
            Cartao = DeslocaTexto(ref array);
            Senha = DeslocaTexto(ref array);
        }
    }

    /// <summary>
    /// The server's answer to an access validation (R02_02).
    /// </summary>
    public class RespostaAcesso : TratamentoEntidade
    {
        public int Dispositivo { get; set; }
        public Utils.TipoAcesso Acesso { get; set; }

        public RespostaAcesso(ref byte[] array)
        {
            Dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
            // The byte is cast to Utils.TipoAcesso without a range check, so a value outside the
            // enum stays as that number.
            Acesso = (Utils.TipoAcesso)DeslocaArrayBytes(ref array, 1)[0];
        }
    }
}
