/*
 * Handles an authenticated-driver reply off the caller's thread. FormarRetorno copies the message
 * fields into a new instance and queues it on the thread pool. ExecutarThread parses a one-byte
 * count followed by that many property records from the content, then raises the driver's
 * authenticated event with the message number and the parsed list.
 */
#region Referências

using System.Collections.Generic;
using System.Threading;
using Tallania.LOG;
using Tallania.Entidades;

#endregion

namespace Tallania.DriverCliente.Recepcao
{
    public class R01_01DriverAutenticado : MsgRespostaSenior
    {
        #region Construtor

        public R01_01DriverAutenticado()
        {
        }

        #endregion

        #region Public Methods

        public override void FormarRetorno()
        {
            try
            {
                // metodo para transferir estes parametros para o evento da forma correta
            var nova = new R01_01DriverAutenticado
                           {
                               Conteudo = Conteudo,
                               Numero = Numero,
                               BufferOriginal = BufferOriginal,
                               TamanhoCabecalho = TamanhoCabecalho,
                               Mensagem = Mensagem,
                               TamanhoMensagem = TamanhoMensagem
                           };

            // The worker gets the copied instance, so it reads its fields from that separate
            // object rather than from this one.
            ThreadPool.QueueUserWorkItem(ExecutarThread, nova);
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        #endregion

        #region Private Methods

        void ExecutarThread(object o)
        {
            Thread.Sleep(1); // equivale a 'ms'

            var arg = (R01_01DriverAutenticado) o;
            var tipo = arg.Numero;
            // Working copy: the by-ref parsing below consumes this array, leaving arg.Conteudo as
            // it was.
            var conteudo = new byte[arg.Conteudo.Length];
            System.Array.Copy(arg.Conteudo, conteudo, arg.Conteudo.Length);
            var padroes = new List<PropriedadesExtensiveis>();
            try
            {
                //numero de contadores no pacote = 1 byte
                var num = DeslocaArrayBytesNumeros(ref conteudo, 1)[0];
                // Each constructor reads its record from the remaining bytes, so a count of 3
                // reads three records in sequence.
                for (var i = 0; i < num; i++)
                {
                    padroes.Add(new PropriedadesExtensiveis(ref conteudo));
                }
            }
            catch (System.Exception e)
            {
                LOGManager.GetInstance().GravaLogException(new System.Exception("R01_01DriverAutenticado -> " + e.Message));
                return;
            }
            finally
            {
                // Because this sits in finally, the event fires even after a parse error, carrying
                // a partial or empty list.
                Driver.RaiseR01_01Autenticado(tipo, padroes);
            }
        }

        #endregion
    }
}
