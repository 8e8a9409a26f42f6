using System;
using System.Windows.Forms;
using BrimeNo.Framework.Core;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes
{
    /// <summary>
    /// O tratamento de erro das telas: um AppBrimenoException da camada de dados passa pela
    /// "Politica Erro Tratado" e mostra a mensagem que ela deixou em Data["mensagem"]; outro erro
    /// passa pela "Politica Ui" e mostra a sua mensagem.
    /// </summary>
    public static class ErroTela
    {
        /// <summary>
        /// Mostra o erro; devolve true quando a política pede que ele seja relançado.
        /// </summary>
        public static bool Tratar(IWin32Window owner, string titulo, string mensagemStatus, Exception ex)
        {
            string detalheErro;
            if (ex is AppBrimenoException && ex.InnerException != null)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                detalheErro = string.Format(Resources.errACONTECEU_ERRO, ex.InnerException.Data["mensagem"], ex.Message);
            }
            else
            {
                if (ExceptionPolicy.HandleException(ex, "Politica Ui"))
                {
                    return true;
                }
                detalheErro = string.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message);
            }
            Mostrar(owner, titulo, mensagemStatus, TipoMensagem.Erro, detalheErro);
            return false;
        }

        /// <summary>
        /// Mostra uma mensagem; Confirmacao devolve Yes ou No.
        /// </summary>
        public static DialogResult Mostrar(IWin32Window owner, string titulo, string mensagemStatus, TipoMensagem tipo, string detalheErro = null)
        {
            Mensagem mensagem = new Mensagem();
            mensagem.Titulo = titulo;
            mensagem.MensagemStatus = mensagemStatus;
            mensagem.TipoMensagem = tipo;
            mensagem.DetalheErro = detalheErro;
            return new frmMensagem().ShowDialog(mensagem, owner);
        }
    }
}
