/*
 * Builds a fixed nine-byte outgoing packet with no payload. It holds a four-byte total length of
 * 9, the message number, type 0x00, code 0x03 and a two-byte header length of 9. The constructor
 * fills the inherited fields. Escrever appends them in that order into one buffer, and the
 * enumerator yields the same fields with the multi-byte ones reversed. ValidarMensagem accepts an
 * array only when its leading length field equals the array's real length.
 */
using System;
using System.Collections;

namespace Tallania.DriverCliente.Envio
{
    public class R00_03RecebidaAceita : MsgEnvioSenior
    {

        public R00_03RecebidaAceita(byte numero) {
            // Four bytes of length, three single bytes and two bytes of header length add up to
            // the 9 stored here.
            Tamanho = BitConverter.GetBytes(9);
            Numero = numero;
            Tipo = 0x00;
            Codigo = 0x03;
            // Convert.ToUInt16 makes BitConverter return two bytes instead of four, which keeps
            // the packet total at nine.
            TamanhoCabecalho = BitConverter.GetBytes(Convert.ToUInt16(9));
        }
        public override IEnumerator GetEnumerator()
        {
            // Reverses copies of the stored arrays. On little-endian hosts, 09 00 00 00 is emitted
            // as 00 00 00 09 on every enumeration.
            byte[] tamanho = (byte[])Tamanho.Clone();
            Array.Reverse(tamanho);
            for (int posicao = 0; posicao < tamanho.Length; posicao++)
                yield return tamanho[posicao];

            yield return Numero;
            yield return Tipo;
            yield return Codigo;

            byte[] tamanhoCabecalho = (byte[])TamanhoCabecalho.Clone();
            Array.Reverse(tamanhoCabecalho);
            for (int posicao = 0; posicao < tamanhoCabecalho.Length; posicao++)
                yield return tamanhoCabecalho[posicao];
        }

        public override byte[] Escrever()
        {
            try
            {
                int count = 0;
                // Sized to the nine bytes that the five appends below fill in order; count is
                // passed by reference to each append to carry the position between calls.
                byte[] retorno = new byte[9];
                AcrescentarPacote(ref count, ref retorno, Tamanho);
                AcrescentarPacote(ref count, ref retorno, Numero);
                AcrescentarPacote(ref count, ref retorno, Tipo);
                AcrescentarPacote(ref count, ref retorno, Codigo);
                AcrescentarPacote(ref count, ref retorno, TamanhoCabecalho);

                return retorno;
            }
            catch (Exception ex)
            {
                // Only the message is kept, prefixed with the class name; the caught exception is
                // not attached as an inner exception.
                throw new Exception("R00_03RecebidaAceita -> " + ex.Message);

            }
        }

        public override bool ValidarMensagem(byte[] array)
        {
            // The first four bytes are the declared length; a header saying 9 on a 12-byte array
            // returns false.
            int tamanho = LerArrayBytesNumeros(array, 0, 4);
            if (tamanho == array.Length)
                return true;

            return false;

        }

    }
}
