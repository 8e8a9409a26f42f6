/*
 * Handles an incoming device-block reply. FormarRetorno copies the received fields into a new
 * instance and queues it on the thread pool. The worker reads a four-byte status from the content
 * and raises the driver's block event with the message number. On any decoding error the worker
 * logs it and answers through ResponderErroExecucao with the queued object.
 */
using System;
using System.Threading;

namespace Tallania.DriverCliente.Recepcao
{
    public class M06_02BloqueiaDispositivo : MsgRespostaSenior
    {
        public override void FormarRetorno()
        {
            try
            {
                M06_02BloqueiaDispositivo resposta = new M06_02BloqueiaDispositivo();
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
                M06_02BloqueiaDispositivo resposta = (M06_02BloqueiaDispositivo)o;
                byte numero = resposta.Numero;
                // The shift call takes the array by reference, so it consumes this copy rather
                // than the queued instance's Conteudo.
                byte[] Conteudo = new byte[resposta.Conteudo.Length];
                Array.Copy(resposta.Conteudo, Conteudo, resposta.Conteudo.Length);

                // The status is the first four bytes of the content; any bytes after them are
                // ignored.
                int status = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref Conteudo, 4), 0);

                Driver.RaiseM06_02BloqueioDipositivo(numero, status);
            }
            catch (Exception ex)
            {
                Tallania.LOG.LOGManager.GetInstance().GravaLogException(new Exception("M06_02BloqueiaDispositivo -> " + ex.Message));
                ResponderErroExecucao(o, ex);
            }
        }
    }
}
