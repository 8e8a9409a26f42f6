/*
 * Handles an incoming event-collection message. FormarRetorno snapshots the received fields into a
 * fresh instance and hands it to a ThreadPool worker. The worker copies the content, builds an
 * ItemColetaEventos from it and raises the driver's collection event with the message number.
 * Failures are logged and reported through ResponderErroExecucao.
 */
using System;
using System.Threading;
using Tallania.Entidades;

namespace Tallania.DriverCliente.Recepcao
{
    public class M06_09ColetaEventos : MsgRespostaSenior
    {
        #region Construtor

        public M06_09ColetaEventos()
        {
            RespondeMensagemRecebida = true;
        } 

        #endregion

        #region Métodos

        public override void FormarRetorno()
        {
            try
            {
                // The worker receives a new instance, so it does not depend on this instance's
                // fields while they are read on another thread.
                M06_09ColetaEventos envio = new M06_09ColetaEventos();

                envio.Conteudo = Conteudo;
                envio.Numero = Numero;
                envio.BufferOriginal = BufferOriginal;
                envio.TamanhoCabecalho = TamanhoCabecalho;
                envio.Mensagem = Mensagem;
                envio.TamanhoMensagem = TamanhoMensagem;

                ThreadPool.QueueUserWorkItem(ExecutarThread, envio);
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        private void ExecutarThread(object o)
        {
            try
            {
                Thread.Sleep(1);
                M06_09ColetaEventos resposta = (M06_09ColetaEventos)o;

                byte numero = resposta.Numero;

                // A private copy is passed by ref to ItemColetaEventos, which may shift or replace
                // it, so the received Conteudo is left as it came.
                Byte[] itensColetaEventos = new byte[resposta.Conteudo.Length];
                Array.Copy(resposta.Conteudo, itensColetaEventos, resposta.Conteudo.Length);

                ItemColetaEventos coletaEventos = new ItemColetaEventos(ref itensColetaEventos);
                Driver.RaiseM06_09Coleta(numero, coletaEventos);
            }
            catch (Exception err)
            {
                // Logging comes first, then ResponderErroExecucao receives the queued message and
                // the error.
                LOG.LOGManager.GetInstance().GravaLogException(new Exception("M06_09ColetaEventos -> " + err.Message));
                ResponderErroExecucao(o, err);
            }
        }

        #endregion
    }
}
