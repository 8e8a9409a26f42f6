// Stand-in for the maker's BrimeNo.Framework.Controles.FlatTabControl (not available here): a TabControl whose tab strip
// and border are painted in myBackColor, so the manager's dark, white and blue themes reach the tabs too.
using System.Drawing;
using System.Windows.Forms;

namespace BrimeNo.Framework.Controles.FlatTabControl
{
    public class FlatTabControl : TabControl
    {
        private Color backColor = SystemColors.Control;

        public FlatTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        /// <summary>
        /// The colour behind the tabs; the selected tab takes its page's colour.
        /// </summary>
        public Color myBackColor
        {
            get { return backColor; }
            set { backColor = value; Invalidate(); }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            TabPage pagina = TabPages[e.Index];
            Color fundo = e.Index == SelectedIndex ? pagina.BackColor : backColor;
            using (SolidBrush pincel = new SolidBrush(fundo))
            {
                e.Graphics.FillRectangle(pincel, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, pagina.Text, Font, e.Bounds, pagina.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
