/*
 * Handles an incoming acknowledgement. FormarRetorno copies the received fields into a new
 * instance and queues it on the thread pool, and the worker raises the driver's ack event with the
 * message number only. The content is never decoded here, and the worker does not pause before
 * raising.
 */
using System;
using System.Threading;

namespace Tallania.DriverCliente.Recepcao
{
    public class R00_00Ack : MsgRespostaSenior
    {
        public override void FormarRetorno()
        {
            try
            {                
                R00_00Ack r00 = new R00_00Ack();
                r00.Conteudo = this.Conteudo;
                r00.Numero = this.Numero;
                r00.BufferOriginal = this.BufferOriginal;
                r00.TamanhoCabecalho = this.TamanhoCabecalho;
                r00.Mensagem = this.Mensagem;
                r00.TamanhoMensagem = this.TamanhoMensagem;
                ThreadPool.QueueUserWorkItem(ExecutarThread, r00);
            }
            catch (Exception ex)
            {
                // A failure to queue the work item is logged here first and then rethrown to the
                // caller.
                Tallania.LOG.LOGManager.GetInstance().GravaLogException(new Exception("R00_00Ack -> " + ex.Message));
                throw ex;
            }
        }
        private void ExecutarThread(object o)
        {
            try
            {
               
                R00_00Ack resposta = (R00_00Ack)o;
                byte numero = resposta.Numero;

                Driver.RaiseR00_00Ack(numero);
            }
            catch (Exception ex)
            {
                // Errors raised by the event handlers are only logged; no reply is sent.
                Tallania.LOG.LOGManager.GetInstance().GravaLogException(new Exception("R00_00Ack -> " + ex.Message));
            }
        }
        

    }
}
