using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Base of every message the driver sends. Tamanho and TamanhoCabecalho hold BitConverter
    /// (little-endian) arrays, and AcrescentarPacote writes such arrays reversed, so every number
    /// goes on the wire big-endian. A message that only sets Conteudo is written by the default
    /// Escrever: the header (TamanhoCabecalho, 9 unless set) followed by Conteudo.
    /// </summary>
    public abstract class MsgEnvioSenior : IEnumerable, IDisposable
    {
        public byte Numero { get; set; }
        public byte Tipo { get; set; }
        public byte Codigo { get; set; }
        public byte[] Tamanho { get; set; }
        public byte[] TamanhoCabecalho { get; set; }

        /// <summary>
        /// Payload written after the header by the default Escrever.
        /// </summary>
        protected byte[] Conteudo = new byte[0];

        public virtual byte[] Escrever()
        {
            try
            {
                if (TamanhoCabecalho == null)
                {
                    TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);
                }
                int cabecalho = BitConverter.ToUInt16(TamanhoCabecalho, 0);
                Tamanho = BitConverter.GetBytes((UInt32)(cabecalho + Conteudo.Length));

                int posicao = 0;
                byte[] pacote = new byte[cabecalho + Conteudo.Length];
                AcrescentarPacote(ref posicao, ref pacote, Tamanho);
                AcrescentarPacote(ref posicao, ref pacote, Numero);
                AcrescentarPacote(ref posicao, ref pacote, Tipo);
                AcrescentarPacote(ref posicao, ref pacote, Codigo);
                AcrescentarPacote(ref posicao, ref pacote, TamanhoCabecalho);
                // A header longer than 9 carries the protocol version in its tenth byte.
                if (cabecalho > Utils.TAMANHO_CABECALHO)
                {
                    AcrescentarPacote(ref posicao, ref pacote, Utils.PROTOCOLO_SENIOR);
                }
                posicao = cabecalho;
                AcrescentarPacoteString(ref posicao, ref pacote, Conteudo);

                return pacote;
            }
            catch (Exception err)
            {
                throw new Exception(GetType().Name + " -> " + err.Message);
            }
        }

        public virtual IEnumerator GetEnumerator()
        {
            return ((IEnumerable)Escrever()).GetEnumerator();
        }

        /// <summary>
        /// Valid only when the leading 4-byte length equals the array length.
        /// </summary>
        public virtual bool ValidarMensagem(byte[] array)
        {
            return LerArrayBytesNumeros(array, 0, 4) == array.Length;
        }

        /// <summary>
        /// Releases the byte arrays; the message is not written again after Enviar.
        /// </summary>
        public void Dispose()
        {
            Tamanho = null;
            TamanhoCabecalho = null;
            Conteudo = new byte[0];
        }

        protected void AcrescentarPacote(ref int posicao, ref byte[] pacote, byte valor)
        {
            pacote[posicao++] = valor;
        }

        /// <summary>
        /// Writes a BitConverter array most significant byte first, leaving the array unchanged.
        /// </summary>
        protected void AcrescentarPacote(ref int posicao, ref byte[] pacote, byte[] valor)
        {
            for (int i = valor.Length - 1; i >= 0; i--)
            {
                pacote[posicao++] = valor[i];
            }
        }

        /// <summary>
        /// Copies text or template bytes as they are.
        /// </summary>
        protected void AcrescentarPacoteString(ref int posicao, ref byte[] pacote, byte[] valor)
        {
            Buffer.BlockCopy(valor, 0, pacote, posicao, valor.Length);
            posicao += valor.Length;
        }

        /// <summary>
        /// Reads quantidade bytes from offset as a big-endian number.
        /// </summary>
        protected int LerArrayBytesNumeros(byte[] array, int offset, int quantidade)
        {
            int valor = 0;
            for (int i = 0; i < quantidade; i++)
            {
                valor = (valor << 8) | array[offset + i];
            }
            return valor;
        }

        /// <summary>
        /// Appends a BitConverter number big-endian to a payload being built.
        /// </summary>
        protected static void AcrescentarNumero(List<byte> conteudo, byte[] numero)
        {
            for (int i = numero.Length - 1; i >= 0; i--)
            {
                conteudo.Add(numero[i]);
            }
        }

        /// <summary>
        /// Appends text as a 2-byte length followed by its Encoding.Default bytes. Null is sent as
        /// empty text.
        /// </summary>
        protected static void AcrescentarTexto(List<byte> conteudo, string texto)
        {
            byte[] bytes = Encoding.Default.GetBytes(texto ?? "");
            AcrescentarNumero(conteudo, BitConverter.GetBytes(Convert.ToUInt16(bytes.Length)));
            conteudo.AddRange(bytes);
        }
    }
}
