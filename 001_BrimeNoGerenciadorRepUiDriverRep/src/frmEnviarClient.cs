using System;
using System.Threading;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using EnvioRep = BrimeNo.GerenciadorRep.Bi.Entidade.EnvioRep;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Numa máquina que não é a da coleta, pede o trabalho ao serviço da máquina que é: o pedido
    /// entra na fila de envio do REP com o tipo operacao (1 configurações, 3 relógio, 5 coleta do AFD,
    /// 7 alterações de empregados, 10 tipo da placa biométrica) e a tela espera o serviço terminá-lo.
    /// TipoPlacaFim é o modelo da placa que o serviço gravou no pedido.
    /// </summary>
    public class frmEnviarClient : frmTarefasRep
    {
        private const int ESPERA_SEGUNDOS = 120;

        public int TipoPlacaFim { get; set; }

        public int ShowDialog(RepBase rep, int operacao, string titulo, bool fecharAutomaticamente)
        {
            _marcarEmUso = false;
            return Mostrar(rep, titulo, true, fecharAutomaticamente, () =>
            {
                EnvioREP fila = new EnvioREP();
                fila.InserirEnvioREP(new EnvioRep { Rep = rep.RepId, TipoRegistro = operacao, empregadorID = rep.Empregador.EmpregadorId,
                    Cpf_responsavel = rep.CpfResponsavel ?? "", Erro = "" });
                int id = fila.PesquisarEnvioREPGeral().FindLast(p => p.Rep == rep.RepId).ID;
                Escrever("Pedido enviado ao servidor da coleta. Aguardando...");
                DateTime fim = DateTime.Now.AddSeconds(ESPERA_SEGUNDOS);
                EnvioRep pedido = null, visto = null;
                while (DateTime.Now < fim && (pedido = fila.PesquisarEnvioREPGeral().Find(p => p.ID == id)) != null && !pedido.Enviado)
                {
                    visto = pedido;
                    Application.DoEvents();
                    Thread.Sleep(500);
                }
                if (pedido == null && visto != null)
                {
                    // O serviço apaga os pedidos que enviou: um pedido que saiu da fila foi concluído, e o
                    // modelo da placa que ele leu fica no cadastro do REP.
                    pedido = visto;
                    pedido.Enviado = true;
                    pedido.ModeloFim = new RepBase().PesquisarRepPorIDRepSenior(rep.RepId).ModeloFim;
                }
                if (pedido == null || !pedido.Enviado)
                {
                    Escrever("O servidor não concluiu o pedido.");
                    return false;
                }
                TipoPlacaFim = pedido.ModeloFim;
                Escrever(string.IsNullOrEmpty(pedido.Erro) ? "Pedido concluído." : pedido.Erro);
                return string.IsNullOrEmpty(pedido.Erro);
            });
        }
    }
}
