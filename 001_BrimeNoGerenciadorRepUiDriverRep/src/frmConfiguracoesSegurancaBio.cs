using System;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;
using RepBio = BrimeNo.GerenciadorRep.Bi.Dominio.RepBio;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// O ajuste biométrico do REP Plus: o nível de identificação do leitor (Sagem na tecnologia 1,
    /// Nitgen ou Cama nas outras), partindo do ajuste gravado para o REP, enviado ao REP.
    /// </summary>
    public class frmConfiguracoesSegurancaBio : frmTarefasRep
    {
        private readonly NumericUpDown numNivel = new NumericUpDown();
        private AjusteBiometrico _ajuste;

        public frmConfiguracoesSegurancaBio()
        {
            Label lblNivel = new Label();
            lblNivel.Text = "Nível:";
            lblNivel.Width = 60;
            lblNivel.Height = 26;
            lblNivel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            numNivel.Minimum = 1;
            numNivel.Maximum = 9;
            numNivel.Width = 60;
            AdicionarBotao("Enviar ao REP", btnEnviar_Click);
            pnlBotoes.Controls.Add(numNivel);
            pnlBotoes.Controls.Add(lblNivel);
        }

        public void ShowDialog(RepBase rep, string cpfOperador)
        {
            _ajuste = new RepBio().RecuperaAjusteBiometricoPorRep(rep.RepId) ?? new AjusteBiometrico { BioIdent = 5, IdentSagem = 5 };
            numNivel.Value = Math.Min(Math.Max(rep.TecnologiaBio == 1 ? _ajuste.IdentSagem : _ajuste.BioIdent, 1), 9);
            rep.CpfResponsavel = cpfOperador;
            Mostrar(rep, "Ajuste biométrico", false, false, null);
        }

        private void btnEnviar_Click(object sender, EventArgs e)
        {
            if (EmUso(_rep))
            {
                Escrever("O REP está em uso. Tente de novo em instantes.");
                return;
            }
            _ajuste.BioIdent = (int)numNivel.Value;
            _ajuste.IdentSagem = (int)numNivel.Value;
            _resultado = Trabalhar(() => RodarTodas(_rep.TecnologiaBio == 1 ? GerenciadorConfigNivelBiometriaRepPlusSagem.getInstance(_rep, _ajuste)
                : GerenciadorConfigNivelBiometriaRepPlus.getInstance(_rep, _ajuste))) ? OK : FALHA;
        }
    }
}
