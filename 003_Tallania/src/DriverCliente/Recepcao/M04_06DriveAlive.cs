/*
 * Handles an incoming keep-alive message without blocking the caller. FormarRetorno copies the
 * received fields into a new instance and queues it on the thread pool. The worker then raises the
 * driver's alive notification with the message number. Errors on the worker go to the exception
 * log instead of propagating.
 */
using System;
using Tallania.DriverCliente.Envio;
using System.Threading;

namespace Tallania.DriverCliente.Recepcao
{
    public class M04_06DriveAlive : MsgRespostaSenior
    {
        public override void FormarRetorno()
        {
            try
            {
                // The worker reads this copy rather than the current instance; array fields such
                // as Conteudo are assigned by reference, not cloned.
                M04_06DriveAlive resposta = new M04_06DriveAlive();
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
                M04_06DriveAlive resposta = (M04_06DriveAlive)o;
                byte numero = resposta.Numero;
                Driver.RaiseM0406Alive(numero);
            }
            catch (Exception ex)
            {
                // Caught on the worker thread, because an unhandled exception on a thread-pool
                // thread ends the process.
                Tallania.LOG.LOGManager.GetInstance().GravaLogException(new Exception("M04_06DriveAlive -> " + ex.Message));
            }
        }
    }
}
