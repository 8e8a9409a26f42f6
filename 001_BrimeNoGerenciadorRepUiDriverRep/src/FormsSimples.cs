// The result of the HR settings' edit screen (Senior.frmCadastroConfig), which frmConfigSenior reads;
// the screens that stood here in their plainest form now have their own files.
namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Senior
{
    public enum DialogResultBrimeno
    {
        Ok,
        Erro,
        Cancelar
    }
}
