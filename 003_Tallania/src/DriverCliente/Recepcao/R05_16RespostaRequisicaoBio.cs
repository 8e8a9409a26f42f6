/*
 * Handles the reply to a biometric request. The reply is a four-byte person count followed by that
 * many person records. The ThreadPool worker reads the count and builds one PessoasBio per record
 * from a shared copy of the content. It then raises the driver's event with the message number and
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tallania.Entidades;

namespace Tallania.DriverCliente.Recepcao
{
    /// <summary>
    /// Unlike the other handlers in this group, this one does not set RespondeMensagemRecebida, and
    /// a failure is only logged.
    /// </summary>
    public class R05_16RespostaRequisicaoBio : MsgRespostaSenior
    {
        public override void FormarRetorno()
        {
            try
            {
                R05_16RespostaRequisicaoBio envio = new R05_16RespostaRequisicaoBio();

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
                R05_16RespostaRequisicaoBio resposta = (R05_16RespostaRequisicaoBio)o;

                Byte numero = resposta.Numero;

                Byte[] conteudoAuxiliar = new byte[resposta.Conteudo.Length];
                Array.Copy(resposta.Conteudo, conteudoAuxiliar, resposta.Conteudo.Length);

                List<PessoasBio> listaPessoas = new List<PessoasBio>();

                // BitConverter.ToInt32 reads the four bytes in the machine's byte order. A count
                // of zero or less skips the loop and raises the event with an empty list.
                Int32 quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudoAuxiliar, 4), 0);

                for (Int32 contador = 0; contador < quantidade; contador++)
                {
                    // The same array is passed by ref to every PessoasBio, so each record is read
                    // from what the previous constructor left in it.
                    listaPessoas.Add(new PessoasBio(ref conteudoAuxiliar));
                }

                Driver.RaiseR05_16RespostaRequisicaoBio(numero, listaPessoas);
            }
            catch (Exception err)
            {
                // No event is raised when parsing fails, so subscribers receive nothing for this
                // reply.
                LOG.LOGManager.GetInstance().GravaLogException(new Exception("R05_16RespostaRequisicaoBio -> " + err.Message));
            }
        }
    }
}
