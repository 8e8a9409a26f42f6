// Stand-in for the maker's BrimeNo.Framework.Seguranca.Bi.Principal (not available here): the signed-in operator that
// the manager reads from Thread.CurrentPrincipal, with the bit mask of the screens it may use.
using System.Security.Principal;

namespace BrimeNo.Framework.Seguranca.Bi
{
    public class Principal : GenericPrincipal
    {
        public Principal(IIdentity identidade, long privilegiosCadastro)
            : base(identidade, new string[0])
        {
            PrivilegiosCadastro = privilegiosCadastro;
        }

        /// <summary>
        /// Bit n set: the operator may use the screens of privilege n.
        /// </summary>
        public long PrivilegiosCadastro { get; set; }
    }
}
