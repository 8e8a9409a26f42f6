/*
 * Handles an incoming list-status message on the thread pool. FormarRetorno copies the received
 * fields into a new instance and queues it, and the worker decodes the content and raises the
 * driver's status-list event. The content is read as one status byte followed by a four-byte
 * current quantity. On a decoding error the worker logs it and answers through
 * ResponderErroExecucao with the queued object.
 */
using System;
using System.Threading;
using Tallania.DriverCliente.Envio;

namespace Tallania.DriverCliente.Recepcao
{
    public class M05_09StatusListaCartao : MsgRespostaSenior
    {

        public override void FormarRetorno()
        {
            try
            {
                M05_09StatusListaCartao resposta = new M05_09StatusListaCartao();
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
                M05_09StatusListaCartao resposta = (M05_09StatusListaCartao)o;
                byte numero = resposta.Numero;
                // The shift calls take the array by reference, so they work on this copy and leave
                // the queued instance's Conteudo unchanged.
                byte[] Conteudo = new byte[resposta.Conteudo.Length];
                Array.Copy(resposta.Conteudo, Conteudo, resposta.Conteudo.Length);

                int status = Convert.ToInt32(DeslocaArrayBytes(ref Conteudo, 1)[0]);
                // The status byte has already been taken, so this count is read from content
                // offset 1 to 4.
                int qtddAtual = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref Conteudo, 4), 0);

                Driver.RaiseM05_09StatusLista(numero, qtddAtual, status);
            }
            catch (Exception ex)
            {
                Tallania.LOG.LOGManager.GetInstance().GravaLogException(new Exception("M05_09StatusListaCartao -> " + ex.Message));
                ResponderErroExecucao(o, ex);
            }
        }
    }
}
