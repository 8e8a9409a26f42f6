/*
 * Builds the negative acknowledgement sent to the server: message number, type 0, code 1, a
 * length-prefixed description and a one-byte return code. MontarPacote derives every byte field
 * from the stored return code, number and description string. GetEnumerator and Escrever both call
 * it first, so each starts from freshly built arrays. The enumerator yields the length fields
 * reversed, while Escrever copies them as BitConverter produced them. ValidarMensagem only checks
 * that a buffer's leading length matches its real length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Tallania.DriverCliente.Envio
{
    public class M00_01Nack : MsgEnvioSenior
    {
        /// <summary>
        /// Whole message size: 9 header bytes, 2 bytes of description length, the description and 1
        /// return byte. A description that encodes to 4 bytes gives 9 + 4 + (2 + 1) = 16.
        /// </summary>
        private uint tamanhoPacote;

        private byte[] tamanhoDescricao;
        public byte[] TamanhoDescricao
        {
            get { return tamanhoDescricao; }
            set { tamanhoDescricao = value; }
        }

        private byte[] descricao;
        public byte[] Descricao
        {
            get { return descricao; }
            set { descricao = value; }
        }

        private byte retorno;
        public byte Retorno
        {
            get { return retorno; }
            set { retorno = value; }
        }

        private string strDescricao = "";

        /// <summary>
        /// Keeps the description as a string so MontarPacote can rebuild the byte fields from it
        /// each time the message is enumerated or written.
        /// </summary>
        public M00_01Nack(byte retorno, byte numero, string descricao)
        {
            this.strDescricao = descricao;
            this.Numero = numero;
            this.retorno = retorno;
            MontarPacote(this.retorno, this.Numero, this.strDescricao);
        }

        private void MontarPacote(byte retorno, byte numero, string descricao)
        {
            Numero = numero;
            Tipo = 0;
            Codigo = 1;
            TamanhoCabecalho = BitConverter.GetBytes((short)9);

            this.retorno = retorno;
            this.descricao = System.Text.Encoding.Default.GetBytes(descricao);
            // Convert.ToInt16 throws OverflowException when the encoded description is longer than
            // 32767 bytes.
            this.tamanhoDescricao = BitConverter.GetBytes(Convert.ToInt16(this.descricao.Length));

            this.tamanhoPacote = (uint)(9 + this.descricao.Length + (this.tamanhoDescricao.Length + 1));
            Tamanho = BitConverter.GetBytes(tamanhoPacote);
        }

        public override IEnumerator GetEnumerator()
        {
            // Rebuilding first matters because the Array.Reverse calls below change Tamanho,
            // TamanhoCabecalho and tamanhoDescricao in place. Those fields stay reversed after
            // enumeration until MontarPacote runs again.
            MontarPacote(retorno, Numero, strDescricao);

            Array.Reverse(this.Tamanho);
            for (int posicao = 0; posicao < this.Tamanho.Length; posicao++)
            {
                yield return this.Tamanho[posicao];
            }

            yield return this.Numero;
            yield return this.Tipo;
            yield return this.Codigo;

            Array.Reverse(this.TamanhoCabecalho);
            for (int posicao = 0; posicao < this.TamanhoCabecalho.Length; posicao++)
            {
                yield return this.TamanhoCabecalho[posicao];
            }

            Array.Reverse(this.tamanhoDescricao);
            for (int posicao = 0; posicao < this.tamanhoDescricao.Length; posicao++)
            {
                yield return this.tamanhoDescricao[posicao];
            }
            for (int posicao = 0; posicao < this.descricao.Length; posicao++)
            {
                yield return this.descricao[posicao];
            }

            yield return retorno;
        }

        public override byte[] Escrever() 
        {
            try
            {
                // Rebuilds the fields so any reversal left by an earlier enumeration is undone
                // before the arrays are copied.
                MontarPacote(retorno, Numero, strDescricao);

                int posicao = 0;
                byte[] pacote = new byte[this.tamanhoPacote];

                AcrescentarPacote(ref posicao, ref pacote, this.Tamanho);
                AcrescentarPacote(ref posicao, ref pacote, this.Numero);
                AcrescentarPacote(ref posicao, ref pacote, this.Tipo);
                AcrescentarPacote(ref posicao, ref pacote, this.Codigo);
                AcrescentarPacote(ref posicao, ref pacote, this.TamanhoCabecalho);
                AcrescentarPacote(ref posicao, ref pacote, this.tamanhoDescricao);
                AcrescentarPacoteString(ref posicao, ref pacote, this.descricao);
                AcrescentarPacote(ref posicao, ref pacote, retorno);

                return pacote;
            }
            catch (Exception err)
            {
                throw new Exception("M00_01Nack -> " + err.Message); 
            }
        }

        /// <summary>
        /// True only when the value LerArrayBytesNumeros reads from the first four bytes equals the
        /// array length. Any other buffer fails, including one cut short or padded.
        /// </summary>
        public override Boolean ValidarMensagem(Byte[] array)
        {
            Int32 tamanho = LerArrayBytesNumeros(array, 0, 4);

            if (tamanho == array.Length)
            {
                return true;
            } 
            return false;
        }
    }
}
