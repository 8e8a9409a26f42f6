using System;
using System.Windows.Forms;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    static class Program
    {
        /// <summary>
        /// Verifica o banco de dados na tela de abertura e abre a tela principal.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Forms.SplashScreen splash = new Forms.SplashScreen();
            splash.Show(Application.ProductVersion);
            Application.DoEvents();
            bool ok = splash.prgMain();
            splash.Close();
            if (!ok)
            {
                return;
            }
            Application.Run(new frmMainMulti());
        }
    }
}
