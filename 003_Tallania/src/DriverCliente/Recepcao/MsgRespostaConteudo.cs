using System;
using System.Threading;

namespace Tallania.DriverCliente.Recepcao
{
    /// <summary>
    /// Base of the handlers that read their content in Interpretar: FormarRetorno hands a copy of
    /// this handler to a pool thread, which reads a copy of the content. A content that
    /// cannot be read is logged and answered with a NACK, like M05_09 and M06_09.
    /// </summary>
    public abstract class MsgRespostaConteudo : MsgRespostaSenior
    {
        public override void FormarRetorno()
        {
            ThreadPool.QueueUserWorkItem(ExecutarThread, MemberwiseClone());
        }

        private void ExecutarThread(object o)
        {
            try
            {
                MsgRespostaConteudo resposta = (MsgRespostaConteudo)o;
                byte[] conteudo = (byte[])resposta.Conteudo.Clone();
                resposta.Interpretar(resposta.Numero, ref conteudo);
            }
            catch (Exception ex)
            {
                LOG.LOGManager.GetInstance().GravaLogException(new Exception(GetType().Name + " -> " + ex.Message));
                ResponderErroExecucao(o, ex);
            }
        }

        protected abstract void Interpretar(byte numero, ref byte[] conteudo);
    }

    /// <summary>
    /// Base of the server commands whose content is only a 4-byte device id.
    /// </summary>
    public abstract class MsgRespostaDispositivo : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            Disparar(numero, BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0));
        }

        protected abstract void Disparar(byte numero, int dispositivo);
    }
}
