using System;
using BrimeNo.GerenciadorRep.Da;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// The readers of the REPs as the HR server lists them.
    /// </summary>
    public class LeitorDispositivo : AcessoDados
    {
        /// <summary>
        /// Stores the reader, or its new data when the REP already has it.
        /// </summary>
        public void InserirLeitorDispositivo(Entidade.LeitorDispositivo leitorEnt)
        {
            Executar("INSERT INTO LeitorDispositivo (LeitorId, LeitorSeniorId, RepId, IdTecnologiaBio, Descricao)"
                + " VALUES (@LeitorId, @LeitorSeniorId, @RepId, @IdTecnologiaBio, @Descricao) ON CONFLICT (LeitorId, RepId) DO UPDATE"
                + " SET LeitorSeniorId = EXCLUDED.LeitorSeniorId, IdTecnologiaBio = EXCLUDED.IdTecnologiaBio, Descricao = EXCLUDED.Descricao",
                ValidaInteiro("@LeitorId", leitorEnt.LeitorId), ValidaInteiro("@LeitorSeniorId", leitorEnt.LeitorSeniorId),
                ValidaInteiro("@RepId", leitorEnt.RepId), ValidaInteiro("@IdTecnologiaBio", leitorEnt.IdTecnologiaBio),
                ValidaString("@Descricao", leitorEnt.Descricao));
        }
    }

    /// <summary>
    /// The daylight saving time of a REP configuration.
    /// </summary>
    public class Relogio : AcessoDados
    {
        public void AtualizarHorVeraoMulti(Entidade.Relogio geral)
        {
            Executar("UPDATE ConfiguracaoGeral SET InicioHorVerao = @Inicio, FimHorVerao = @Fim WHERE ConfiguracaoId = @ConfiguracaoId",
                ValidaData("@Inicio", geral.InicioHorVerao), ValidaData("@Fim", geral.FimHorVerao), ValidaInteiro("@ConfiguracaoId", geral.ConfiguracaoId));
        }
    }
}
