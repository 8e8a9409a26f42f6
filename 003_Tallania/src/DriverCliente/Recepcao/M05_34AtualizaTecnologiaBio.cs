/*
 * Handles an incoming message that carries updated biometric technology data. FormarRetorno copies
 * the received header and content into a new instance and queues it on the ThreadPool. The worker
 * parses a private copy of the content into an AtualizacaoTecnologiaBio and raises the driver's
 * event with the message number. A parse or event failure is logged and passed to
 * ResponderErroExecucao.
 */
using System;
using System.Threading;
using Tallania.Entidades;

namespace Tallania.DriverCliente.Recepcao
{
    public class M05_34AtualizaTecnologiaBio : MsgRespostaSenior
    {
        #region Construtor

        public M05_34AtualizaTecnologiaBio()
        {
            RespondeMensagemRecebida = true;
        }

        #endregion

        #region Métodos

        public override void FormarRetorno()
        {
            try
            {
                // A separate instance carries the received fields to the worker, so this handler
                // instance's own fields are not read on the pool thread.
                M05_34AtualizaTecnologiaBio envio = new M05_34AtualizaTecnologiaBio();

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
                M05_34AtualizaTecnologiaBio resposta = (M05_34AtualizaTecnologiaBio)o;

                byte numero = resposta.Numero;

                // The content is copied because AtualizacaoTecnologiaBio takes the array by ref
                // and may replace or consume it. The queued message's Conteudo stays untouched.
                Byte[] atualizaTecnologiaBio = new byte[resposta.Conteudo.Length];
                Array.Copy(resposta.Conteudo, atualizaTecnologiaBio, resposta.Conteudo.Length);

                AtualizacaoTecnologiaBio tecnologia = new AtualizacaoTecnologiaBio(ref atualizaTecnologiaBio);

                Driver.RaiseM05_34AtualizaTecnologiaBio(numero, tecnologia);
            }
            catch (Exception err)
            {
                // The message name is prefixed so the log shows which handler failed. The original
                // exception is then passed with the queued object to ResponderErroExecucao.
                LOG.LOGManager.GetInstance().GravaLogException(new Exception("M05_34AtualizaTecnologiaBio -> " + err.Message));
                ResponderErroExecucao(o, err);
            }
        }

        #endregion
    }
}
