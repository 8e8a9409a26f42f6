using System;
using System.IO;
using System.Windows.Forms;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// A ajuda (F1) das telas: o arquivo Ajuda.chm ao lado do programa, no tópico com o nome da
    /// tela. Sem o arquivo, nada é mostrado.
    /// </summary>
    public class HelpClass
    {
        public static void MostrarHelp(Form tela)
        {
            string arquivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ajuda.chm");
            if (File.Exists(arquivo))
            {
                Help.ShowHelp(tela, arquivo, HelpNavigator.Topic, tela.Name + ".htm");
            }
        }
    }
}
