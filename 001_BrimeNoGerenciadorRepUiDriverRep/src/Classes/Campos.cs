using System.Windows.Forms;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes
{
    /// <summary>
    /// Montagem das telas feitas em código: um campo com o seu rótulo à esquerda, e um botão.
    /// </summary>
    public static class Campos
    {
        /// <summary>
        /// O rótulo começa em esquerda, com larguraRotulo; o campo vem logo depois, com larguraCampo.
        /// </summary>
        public static void AdicionarCampo(Control pai, string titulo, Control campo, int esquerda, int topo, int larguraRotulo, int larguraCampo)
        {
            Label rotulo = new Label();
            rotulo.Text = titulo;
            rotulo.SetBounds(esquerda, topo + 3, larguraRotulo, 20);
            campo.SetBounds(esquerda + larguraRotulo + 4, topo, larguraCampo, 22);
            pai.Controls.Add(rotulo);
            pai.Controls.Add(campo);
        }

        public static Button AdicionarBotao(Control pai, string texto, int esquerda, int topo, int largura)
        {
            Button botao = new Button();
            botao.Text = texto;
            botao.SetBounds(esquerda, topo, largura, 28);
            pai.Controls.Add(botao);
            return botao;
        }
    }
}
