using System;
using Tallania.Entidades;
using Tallania.LOG;

namespace Tallania.DriverCliente.Recepcao
{
    /// <summary>
    /// Base of every handler of a server message. Utils keeps one instance per message key;
    /// DriverCliente sets BufferOriginal and Driver, calls Tratar to split the message and then
    /// FormarRetorno, which copies the fields into a new instance for its worker.
    /// </summary>
    public abstract class MsgRespostaSenior
    {
        public byte Numero { get; set; }
        public byte[] Conteudo { get; set; }
        public byte[] BufferOriginal { get; set; }
        /// <summary>
        /// Bytes 7 and 8 of the message, as received.
        /// </summary>
        public byte[] TamanhoCabecalho { get; set; }
        /// <summary>
        /// Bytes 5 and 6: type and code.
        /// </summary>
        public byte[] Mensagem { get; set; }
        /// <summary>
        /// Bytes 0 to 3, as received.
        /// </summary>
        public byte[] TamanhoMensagem { get; set; }
        public DriverCliente Driver { get; set; }
        public bool RespondeMensagemRecebida { get; set; }

        public abstract void FormarRetorno();

        /// <summary>
        /// Splits a whole message. The content starts at the header length read big-endian from
        /// bytes 7 and 8, so the 10-byte header of M01_01 is skipped as well as the usual 9.
        /// </summary>
        public void Tratar(byte[] p)
        {
            TamanhoMensagem = new byte[] { p[0], p[1], p[2], p[3] };
            Numero = p[4];
            Mensagem = new byte[] { p[5], p[6] };
            TamanhoCabecalho = new byte[] { p[7], p[8] };

            int cabecalho = (p[7] << 8) | p[8];
            Conteudo = new byte[p.Length - cabecalho];
            Buffer.BlockCopy(p, cabecalho, Conteudo, 0, Conteudo.Length);
        }

        /// <summary>
        /// Answers a message whose handling failed with a NACK carrying the error, code 1 (as a
        /// content that cannot be read is answered in M05_32).
        /// </summary>
        public void ResponderErroExecucao(object mensagem, Exception erro)
        {
            try
            {
                Driver.EnviarNack(((MsgRespostaSenior)mensagem).Numero, 1, "Erro ao interpretar a " + GetType().Name + ": " + erro.Message);
            }
            catch (Exception ex)
            {
                LOGManager.GetInstance().GravaLogException(new Exception("ResponderErroExecucao -> " + ex.Message));
            }
        }

        protected byte[] DeslocaArrayBytes(ref byte[] conteudo, int deslocamento)
        {
            return TratamentoEntidade.DeslocaArrayBytes(ref conteudo, deslocamento);
        }

        protected byte[] DeslocaArrayBytesNumeros(ref byte[] conteudo, int deslocamento)
        {
            return TratamentoEntidade.DeslocaArrayBytesNumeros(ref conteudo, deslocamento);
        }
    }
}
