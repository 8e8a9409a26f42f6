namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Um operador do gerenciador: o CPF (11 dígitos) o identifica e PrivilegiosCadastro tem um bit
    /// por privilégio (enmPrivilegios/Privilegio).
    /// </summary>
    public class Operador
    {
        public int OperadorId { get; set; }
        public string Nome { get; set; }
        public string Cpf { get; set; }
        public long PrivilegiosCadastro { get; set; }
    }
}
