/*
 * Decodes an incoming card-list reply on the thread pool and raises one driver event with the
 * result. The content is consumed in order: an ack byte, a four-byte return code, then a four-byte
 * count followed by that many employee records. An optional eleven-byte responsible identifier,
 * copied to every employee, comes next. Repeated blocks then attach a twelve-byte value to the
 * employee whose Pessoa matches a 23-byte identifier. A decoding error is logged and answered with
 * a NACK that carries the message number.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tallania.Entidades;
using Tallania.Evento;
namespace Tallania.DriverCliente.Recepcao
{
    public class M05_32ListaCartoesRep : MsgRespostaSenior
    {
        public M05_32ListaCartoesRep()
        {
            // Every instance, including the copy queued by FormarRetorno, carries this flag.
            RespondeMensagemRecebida = true;
        }
        public override void FormarRetorno()
        {
            try
            {
                M05_32ListaCartoesRep resposta = new M05_32ListaCartoesRep();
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
            // The cast and the number are taken before the try block, so the catch can still send
            // the NACK with the right message number.
            M05_32ListaCartoesRep resposta = (M05_32ListaCartoesRep)o;
            byte numero = resposta.Numero;

            try
            {
                Thread.Sleep(1);
                byte[] Conteudo = new byte[resposta.Conteudo.Length];
                Array.Copy(resposta.Conteudo, Conteudo, resposta.Conteudo.Length);

                List<Empregado> cartoesList = new List<Empregado>();

                // Any nonzero byte converts to true.
                bool ack = Convert.ToBoolean(DeslocaArrayBytesNumeros(ref Conteudo, 1)[0]);
                int codigoRetorno = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref Conteudo, 4), 0);

                int contador = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref Conteudo, 4), 0);
                for (int i = 0; i < contador; i++)
                {
                    // Conteudo is passed by reference, so whatever each record consumes is gone
                    // before the next record is read; records must be read in order.
                    cartoesList.Add(new Empregado(ref Conteudo,true));
                    Thread.Sleep(1);
                }

                // This trailing data is optional; with fewer than eleven bytes left, no
                // responsible identifier is assigned.
                if (Conteudo.Length >= 11)
                {
                    string personId = System.Text.Encoding.Default.GetString(DeslocaArrayBytes(ref Conteudo, 11));
                    foreach (Empregado emp in cartoesList)
                    {
                        emp.CPFResponsavel = personId;

                    }
                }
                // Each block needs 4 + 23 + 12 = 39 bytes; a shorter remainder ends the loop, and
                // so does a length field of zero or less.
                while (Conteudo.Length >= 4 + 23 + 12)
                {
                    // Only the sign of this length is used; the identifier and the value are
                    // always read with the fixed sizes 23 and 12.
                    int qtdbytesEmpresa = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref Conteudo, 4), 0);
                    if (qtdbytesEmpresa > 0)
                    {
                        string personId = System.Text.Encoding.Default.GetString(DeslocaArrayBytes(ref Conteudo, 23));
                        string cpf = System.Text.Encoding.Default.GetString(DeslocaArrayBytes(ref Conteudo, 12));

                        // An identifier that matches no employee is skipped; with duplicate Pessoa
                        // values, only the first match receives the value.
                        Empregado emp2 = cartoesList.Find(a => a.Pessoa == personId);
                        if (emp2 != null)
                        {
                            emp2.CPFPessoa = cpf;
                        }
                    }
                    else
                    {
                        break;
                    }

                }

                Driver.RaiseM05_32ListaListaCartoesEmpregadoRep(numero, ack, codigoRetorno, cartoesList);

            }
            catch (Exception ex)
            {
                Tallania.LOG.LOGManager.GetInstance().GravaLogException(new Exception("M05_32ListaCartoesRep -> " + ex.Message));
                Driver.EnviarNack(numero, 1, "Erro ao interpretar a M05_32: " + ex.Message);
            }
        }
    }
}
