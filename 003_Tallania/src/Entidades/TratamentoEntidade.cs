using System;
using System.Collections.Generic;
using System.Text;
using Tallania.LOG;

namespace Tallania.Entidades
{
    /// <summary>
    /// Readers shared by the entities and the message handlers. Each takes its bytes from the front
    /// of the array and leaves the rest in it, so records are read one after the other. Reading past
    /// the end is logged and rethrown.
    /// </summary>
    public abstract class TratamentoEntidade
    {
        /// <summary>
        /// Takes the first deslocamento bytes in their order.
        /// </summary>
        public static byte[] DeslocaArrayBytes(ref byte[] array, int deslocamento)
        {
            try
            {
                byte[] retorno = new byte[deslocamento];
                Buffer.BlockCopy(array, 0, retorno, 0, deslocamento);

                byte[] novoArray = new byte[array.Length - deslocamento];
                Buffer.BlockCopy(array, deslocamento, novoArray, 0, novoArray.Length);
                array = novoArray;

                return retorno;
            }
            catch (Exception e)
            {
                LOGManager.GetInstance().GravaLogException(e);
                throw;
            }
        }

        /// <summary>
        /// Takes the first deslocamento bytes reversed, so a big-endian number comes out in the
        /// order BitConverter reads: {00, 00, 01, 02} gives {02, 01, 00, 00}, which is 258.
        /// </summary>
        public static byte[] DeslocaArrayBytesNumeros(ref byte[] array, int deslocamento)
        {
            byte[] retorno = DeslocaArrayBytes(ref array, deslocamento);
            Array.Reverse(retorno);
            return retorno;
        }

        /// <summary>
        /// Takes a 2-byte big-endian length and that many bytes of Encoding.Default text.
        /// </summary>
        public static string DeslocaTexto(ref byte[] array)
        {
            UInt16 tamanho = BitConverter.ToUInt16(DeslocaArrayBytesNumeros(ref array, 2), 0);
            return Encoding.Default.GetString(DeslocaArrayBytes(ref array, tamanho));
        }

        /// <summary>
        /// Card record: number, technology, card type, person id and a 1-byte count of 4-byte
        /// reader codes.
        /// </summary>
        public static Cartao DeslocaCartao(ref byte[] array)
        {
            Cartao cartao = new Cartao();
            cartao.NumeroCartao = DeslocaTexto(ref array);
            cartao.Tecnologia = DeslocaArrayBytes(ref array, 1)[0];
            cartao.TipoCartao = DeslocaArrayBytes(ref array, 1)[0];
            cartao.PersonId = DeslocaTexto(ref array);
            int leitores = DeslocaArrayBytes(ref array, 1)[0];
            for (int i = 0; i < leitores; i++)
            {
                cartao.ListaCodigoLeitor.Add(BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0));
            }
            return cartao;
        }
    }
}
