using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Testa a comunicação com o REP dos dados da tela de cadastro: lê o relógio dele; um REP
    /// cliente é esperado na porta do servidor pelo tempo de espera cadastrado.
    /// </summary>
    public class frmTestaComunicREP : frmTarefasRep
    {
        public void ShowDialog(RepBase rep)
        {
            Mostrar(rep, "Testar comunicação", false, false, () => rep.repClient ? AguardarRepCliente(rep) : Testar(rep));
        }

        private bool Testar(RepBase rep)
        {
            NotificarParaUsuarioEventArgs fim = Rodar(UIValidacoes.isRepPlus(rep.TipoTerminalId)
                ? GerenciadorSolicitaRelogioREPPlus.getInstance(rep, false) : GerenciadorSolicitaRelogioREP.getInstance(rep, false));
            bool ok = Sucesso(fim);
            Escrever(ok ? "Comunicação com o REP estabelecida." : "Falha na comunicação com o REP.");
            return ok;
        }

        private bool AguardarRepCliente(RepBase rep)
        {
            Escrever("Aguardando o REP se conectar na porta " + rep.portaServidor + "...");
            Task<ClienteRep> espera = Task.Run(() => ClienteRep.AguardarRep(rep.portaServidor, Math.Max(rep.tempoEspera, 10) * 1000));
            while (!espera.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            if (espera.IsFaulted)
            {
                Escrever(espera.Exception.GetBaseException().Message);
                return false;
            }
            espera.Result.Desconectar();
            Escrever("O REP se conectou: comunicação estabelecida.");
            return true;
        }
    }
}
