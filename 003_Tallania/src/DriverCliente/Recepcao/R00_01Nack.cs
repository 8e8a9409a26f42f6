/*
 * Handles an incoming negative acknowledgement on the thread pool. The worker decodes an error
 * text and an optional event-type byte, then raises the driver's nack event with the message
 * number. The content holds a two-byte text length, that many bytes of text, and possibly one more
 * byte for the event type. Decoding errors are only logged.
 */
using System;
using System.Threading;


namespace Tallania.DriverCliente.Recepcao
{
    public class R00_01Nack : MsgRespostaSenior
    {
        public override void FormarRetorno()
        {
            try
            {
                R00_01Nack resposta = new R00_01Nack();
                resposta.Conteudo = this.Conteudo;
                resposta.Numero = this.Numero;
                resposta.BufferOriginal = this.BufferOriginal;
                resposta.TamanhoCabecalho = this.TamanhoCabecalho;
                resposta.Mensagem = this.Mensagem;
                resposta.TamanhoMensagem = this.TamanhoMensagem;
                ThreadPool.QueueUserWorkItem(ExecutarThread, resposta);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void ExecutarThread(object o)
        {
            try
            {
              
                Thread.Sleep(1);
                R00_01Nack resposta = (R00_01Nack)o;
                byte numero = resposta.Numero;
                byte[] Conteudo = new byte[resposta.Conteudo.Length];
                Array.Copy(resposta.Conteudo, Conteudo, resposta.Conteudo.Length);

                // Stays 0 when the content ends right after the error text.
                byte tipoEvento = 0;
                // This length sets how many bytes the next call consumes; a length of 5 takes five
                // bytes of text and leaves any event-type byte next in line.
                Int16 qtdBytesErro = BitConverter.ToInt16(DeslocaArrayBytesNumeros(ref Conteudo, 2), 0);
                // Encoding.Default is the machine's active code page on .NET Framework, so how the
                // text decodes depends on the host's settings.
                string erroTexto = System.Text.Encoding.Default.GetString(DeslocaArrayBytes(ref Conteudo, qtdBytesErro));

                if (Conteudo.Length > 0)
                {
                    tipoEvento = DeslocaArrayBytesNumeros(ref Conteudo, 1)[0];
                }
                Driver.RaiseR00_01Nack(numero, tipoEvento, erroTexto);
            }
            catch (Exception ex)
            {
                Tallania.LOG.LOGManager.GetInstance().GravaLogException(new Exception("R00_01Nack -> " + ex.Message));
            }
        }
    }
}
