using System;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.DriverRepService.Bi.Repositorio
{
    /// <summary>
    /// The look-up of a REP row that the service's job handlers use.
    /// </summary>
    public class RepBase
    {
        public Entidade.RepBase PesquisarRepPorIDRepSenior(int repId)
        {
            return new Dominio.RepBase().PesquisarRepPorIDRepSenior(repId);
        }
    }
}
