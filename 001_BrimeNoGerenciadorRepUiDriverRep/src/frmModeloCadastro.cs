namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// A tela de cadastro do REP aberta em resolução maior que 800x600: a mesma da baixa resolução,
    /// cujo Avançado abre frmModeloCadastroAvancado numa tela de 720 pixels de altura ou mais.
    /// </summary>
    public class frmModeloCadastro : frmModeloCadastroBaixaResolucao
    {
    }
}
