using System.Collections.Generic;

namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Um empregador como está no banco. isCnpj diz se o documento é Cnpj ou Cpf. ListaRep, os
    /// REPs do empregador, começa vazia; Cnpj e Cpf começam vazios (um empregador tem só um deles).
    /// </summary>
    public class Empregador
    {
        public int EmpregadorId { get; set; }
        public string EmpregadorDesc { get; set; }
        public string RazaoSocial { get; set; }
        public string Cnpj { get; set; } = "";
        public string Cpf { get; set; } = "";
        public bool isCnpj { get; set; }
        public string Cei { get; set; }
        public string Local { get; set; }
        public List<RepBase> ListaRep
        {
            get { return listaRep; }
            set { listaRep = value; }
        }

        List<RepBase> listaRep = new List<RepBase>();

        /// <summary>
        /// O nome com que as listas de escolha mostram o empregador.
        /// </summary>
        public override string ToString()
        {
            return EmpregadorDesc;
        }
    }
}
