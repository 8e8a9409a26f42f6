using System.Drawing;
using System.Windows.Forms;
using BrimeNo.Framework.Controles.FlatTabControl;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Os temas das telas (branco, preto e azul): SetarLayout* pinta a tela e grava o tema
    /// escolhido nas configurações Branco, Preto e Azul; RecuperarLayout* pinta uma tela com o tema
    /// gravado (nenhum gravado: as cores do designer, que são as do preto).
    /// </summary>
    public static class Interface
    {
        private static readonly Color fundoBranco = Color.FromArgb(240, 240, 240);
        private static readonly Color fundoPreto = Color.FromArgb(22, 22, 22);
        private static readonly Color fundoAzul = Color.FromArgb(16, 52, 96);

        public static void SetarLayoutBrancoMulti(Form form, bool gravar, PictureBox[] pic, FlatTabControl tab)
        {
            SetarLayout(form, gravar, pic, tab, true, false, false);
        }

        public static void SetarLayoutPretoMulti(Form form, bool gravar, PictureBox[] pic, FlatTabControl tab)
        {
            SetarLayout(form, gravar, pic, tab, false, true, false);
        }

        public static void SetarLayoutAzulMulti(Form form, bool gravar, PictureBox[] pic, FlatTabControl tab)
        {
            SetarLayout(form, gravar, pic, tab, false, false, true);
        }

        public static void RecuperarLayoutMulti(Form form, bool gravar, PictureBox[] pic, FlatTabControl tab)
        {
            if (Branco.Default.layoutAtual || Preto.Default.layoutAtual || Azul.Default.layoutAtual)
            {
                SetarLayout(form, false, pic, tab, Branco.Default.layoutAtual, Preto.Default.layoutAtual, Azul.Default.layoutAtual);
            }
        }

        /// <summary>
        /// Pinta uma tela com o tema gravado e, com tab, abre a aba de índice abaAtual.
        /// </summary>
        public static void RecuperarLayout(Form form, PictureBox[] pic = null, FlatTabControl tab = null, int abaAtual = 0)
        {
            RecuperarLayoutMulti(form, false, pic, tab);
            if (tab != null && abaAtual < tab.TabCount)
            {
                tab.SelectedIndex = abaAtual;
            }
        }

        /// <summary>
        /// A imagem de cada modelo de REP não vem com o programa: a caixa fica vazia.
        /// </summary>
        public static void RecuperarImagemTerminal(int tipoTerminalId, PictureBox picTerminal)
        {
            picTerminal.Image = null;
        }

        private static void SetarLayout(Form form, bool gravar, PictureBox[] pic, FlatTabControl tab, bool branco, bool preto, bool azul)
        {
            Color fundo = branco ? fundoBranco : (azul ? fundoAzul : fundoPreto);
            Color texto = branco ? Color.Black : Color.White;
            Pintar(form, fundo, texto);
            if (tab != null)
            {
                tab.myBackColor = fundo;
            }
            if (pic != null)
            {
                foreach (PictureBox p in pic)
                {
                    if (p != null)
                    {
                        p.BackColor = fundo;
                    }
                }
            }
            if (gravar)
            {
                Branco.Default.layoutAtual = branco;
                Preto.Default.layoutAtual = preto;
                Azul.Default.layoutAtual = azul;
                Branco.Default.Save();
                Preto.Default.Save();
                Azul.Default.Save();
            }
        }

        /// <summary>
        /// Fundo e texto das áreas da tela; os campos de edição e as grades guardam as suas cores.
        /// </summary>
        private static void Pintar(Control controle, Color fundo, Color texto)
        {
            if (controle is DataGridView)
            {
                ((DataGridView)controle).BackgroundColor = fundo;
                return;
            }
            if (controle is TextBoxBase || controle is ComboBox || controle is ListBox || controle is NumericUpDown
                || controle is DateTimePicker)
            {
                return;
            }
            controle.BackColor = controle is Label && controle.BackColor == Color.Transparent ? Color.Transparent : fundo;
            controle.ForeColor = texto;
            foreach (Control filho in controle.Controls)
            {
                Pintar(filho, fundo, texto);
            }
        }
    }
}
