/*
 * Keeps two small tables that steer the automatic template sending: the times at which it runs and
 * the time windows in which it must not run. Both classes work the same way. Exibir reads every
 * row ordered by Codigo. Inserir writes a row or overwrites the one with the same Codigo. Remover
 * deletes by Codigo.
 */
using System;
using System.Collections.Generic;
using BrimeNo.GerenciadorRep.Da.Conexao;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Os horários do envio programado de templates; Inserir grava no lugar (Codigo 1 a 4).
    /// </summary>
    public class HorarioEnvioTemplateBI : AcessoBancoComando
    {
        public List<HorarioEnvioTemplate> Exibir()
        {
            // The Horario column is cast straight to TimeSpan, so a null value there would fail
            // the cast instead of being skipped.
            return Pesquisar("SELECT Codigo, Horario FROM HorarioEnvioTemplate ORDER BY Codigo", "Não foi possível pesquisar os horários de envio.",
                dr => new HorarioEnvioTemplate() { Codigo = LerInteiro(dr, "Codigo"), Horario = (TimeSpan)dr["Horario"] });
        }

        public void Inserir(HorarioEnvioTemplate horario)
        {
            // ON CONFLICT on Codigo makes this an upsert. Saving Codigo 2 twice leaves one row
            // holding the second time.
            Executar("INSERT INTO HorarioEnvioTemplate (Codigo, Horario) VALUES (@Codigo, @Horario) ON CONFLICT (Codigo) DO UPDATE SET Horario = @Horario",
                "Não foi possível gravar o horário de envio.", ValidaInteiro("@Codigo", horario.Codigo), ValidaHora("@Horario", horario.Horario));
        }

        public void Remover(int codigo)
        {
            // Deleting a Codigo that has no row affects nothing.
            Executar("DELETE FROM HorarioEnvioTemplate WHERE Codigo = @Codigo", "Não foi possível excluir o horário de envio.", ValidaInteiro("@Codigo", codigo));
        }
    }

    /// <summary>
    /// As faixas em que o envio automático de templates não é feito; Inserir grava no lugar.
    /// </summary>
    public class RestricoesEnvioTemplateBI : AcessoBancoComando
    {
        public List<RestricoesEnvioTemplate> Exibir()
        {
            // Both ends are read as stored. Nothing here checks that Inicio comes before Final.
            return Pesquisar("SELECT Codigo, Inicio, Final FROM RestricoesEnvioTemplate ORDER BY Codigo", "Não foi possível pesquisar as restrições de envio.",
                dr => new RestricoesEnvioTemplate() { Codigo = LerInteiro(dr, "Codigo"), Inicio = (TimeSpan)dr["Inicio"], Final = (TimeSpan)dr["Final"] });
        }

        public void Inserir(RestricoesEnvioTemplate restricao)
        {
            // On a Codigo conflict, both ends of the window are replaced together.
            Executar("INSERT INTO RestricoesEnvioTemplate (Codigo, Inicio, Final) VALUES (@Codigo, @Inicio, @Final) "
                   + "ON CONFLICT (Codigo) DO UPDATE SET Inicio = @Inicio, Final = @Final", "Não foi possível gravar a restrição de envio.",
                ValidaInteiro("@Codigo", restricao.Codigo), ValidaHora("@Inicio", restricao.Inicio), ValidaHora("@Final", restricao.Final));
        }

        public void Remover(int codigo)
        {
            Executar("DELETE FROM RestricoesEnvioTemplate WHERE Codigo = @Codigo", "Não foi possível excluir a restrição de envio.", ValidaInteiro("@Codigo", codigo));
        }
    }
}
