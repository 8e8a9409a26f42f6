using System;

namespace BrimeNo.GerenciadorRep.Da
{
    /// <summary>
    /// Writes whether a REP has received everything since the last change (RepAtualizado).
    /// </summary>
    public class TipoTerminal : AcessoDados
    {
        public void AtualizarRep(Bi.Entidade.TipoTerminal tipoTerminal)
        {
            Executar("UPDATE RepBase SET RepAtualizado = @RepAtualizado WHERE RepId = @RepId",
                ValidaBIT("@RepAtualizado", tipoTerminal.RepAtualizado), ValidaInteiro("@RepId", tipoTerminal.RepId));
        }
    }
}
