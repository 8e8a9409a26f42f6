/*
 * Reads and writes the RepBase and ConfiguracaoGeral rows of the REPs, plus the ConfiguracoesBio
 * row of a configuration. Inserts use RETURNING to write the generated id back onto the entity.
 * ParametrosRep and ParametrosConfiguracao build the parameter sets that insert and update share,
 * so SQL text and parameter names must stay in step. Call order matters: InserirRepSenior sets
 * rep.RepId, which InserirConfiguracoesRepSenior stores in the configuration row and which in turn
 * sets the rep.ConfiguracaoId that InserirConfiguracoesBio takes. The rest are single-column
 * updates, counts behind existence and duplicate checks, and delegations to RepBase and
 * Da.TipoTerminal.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Writes the REP rows and their configuration rows, and reads the REP models.
    /// </summary>
    public class TipoTerminal : AcessoDados
    {
        /// <summary>
        /// Twenty columns, matched by position with ValoresConfiguracao in both the INSERT and the
        /// row-valued UPDATE. A new column must go in at the same position in both lists and get a
        /// parameter in ParametrosConfiguracao.
        /// </summary>
        private const string ColunasConfiguracao = "Local, SenhaComunic, SenhaRelogio, SenhaBio, SenhaEmpregado, Porta, Numero, repClient,"
            + " redeRemota, portaVariavel, ipServidor, portaServidor, nomeServidor, mascaraRede, Gateway, DNS, TipoConexaoDNS, NomeRep,"
            + " intervaloConexao, tempoEspera";

        private const string ValoresConfiguracao = "@Local, @SenhaComunic, @SenhaRelogio, @SenhaBio, @SenhaEmpregado, @Porta, @Numero,"
            + " @repClient, @redeRemota, @portaVariavel, @ipServidor, @portaServidor, @nomeServidor, @mascaraRede, @Gateway, @DNS,"
            + " @TipoConexaoDNS, @NomeRep, @intervaloConexao, @tempoEspera";

        #region REP
        /// <summary>
        /// Inserts the REP row and sets its new RepId on rep.
        /// </summary>
        public int InserirRepSenior(Entidade.RepBase rep)
        {
            // RETURNING RepId makes the INSERT yield the generated key, which ConsultarInteiro
            // reads and which is stored on rep before the method returns, so the caller's entity
            // carries the new id.
            rep.RepId = ConsultarInteiro("INSERT INTO RepBase (RepIdSenior, RepIdLeitoraSenior, EmpregadorId, grupoId, TerminalId,"
                + " Descricao, CAEPF, Ip, Host, TipoConexao, ChaveComunicacao, FormatoCartaoId, FormatoCartaoProxId, Ativo, Online,"
                + " StatusEnviado, Sincronizado, RepAtualizado, ProcessandoLista, EstadoEnvioTemplate, Serial, VersaoFWCompleto,"
                + " ModeloFim, TecnologiaBiometrica, TecnologiaCartaoProx, ConfiguracaoLeitorCpf, ConfiguracaoLeitorDataHora,"
                + " DuplaVerificacao, idLeitorFacialSenior, numeroSerieFacial, NsrInicial, UltimoNSR, DataInicioRep, Gmt)"
                + " VALUES (@RepIdSenior, @RepIdLeitoraSenior, @EmpregadorId, @grupoId, @TerminalId, @Descricao, @CAEPF, @Ip, @Host,"
                + " @TipoConexao, @ChaveComunicacao, @FormatoCartaoId, @FormatoCartaoProxId, @Ativo, @Online, @StatusEnviado,"
                + " @Sincronizado, @RepAtualizado, @ProcessandoLista, @EstadoEnvioTemplate, @Serial, @VersaoFWCompleto, @ModeloFim,"
                + " @TecnologiaBiometrica, @TecnologiaCartaoProx, @ConfiguracaoLeitorCpf, @ConfiguracaoLeitorDataHora,"
                + " @DuplaVerificacao, @idLeitorFacialSenior, @numeroSerieFacial, @NsrInicial, @UltimoNSR, @DataInicioRep, @Gmt)"
                + " RETURNING RepId", ParametrosRep(rep));
            // The key becomes a row-count-style result: a new key of 15 gives 1, and a key of 0 or
            // less gives 0. rep.RepId keeps that key either way.
            return rep.RepId > 0 ? 1 : 0;
        }

        /// <summary>
        /// A REP registered on the manager's screen.
        /// </summary>
        public int InserirRep(Entidade.RepBase repEnt)
        {
            // This is the same statement as InserirRepSenior, so RepId is set on repEnt here too.
            return InserirRepSenior(repEnt);
        }

        /// <summary>
        /// Rewrites the REP row (not its configuration) from rep.
        /// </summary>
        public int AtualizarRepSenior(Entidade.RepBase repEnt)
        {
            // Every column is rewritten from the entity, so repEnt must carry the whole current
            // row: a field left at its default overwrites the stored value. The row is picked by
            // repEnt.RepId.
            return Executar("UPDATE RepBase SET RepIdSenior = @RepIdSenior, RepIdLeitoraSenior = @RepIdLeitoraSenior,"
                + " EmpregadorId = @EmpregadorId, grupoId = @grupoId, TerminalId = @TerminalId, Descricao = @Descricao, CAEPF = @CAEPF,"
                + " Ip = @Ip, Host = @Host, TipoConexao = @TipoConexao, ChaveComunicacao = @ChaveComunicacao,"
                + " FormatoCartaoId = @FormatoCartaoId, FormatoCartaoProxId = @FormatoCartaoProxId, Ativo = @Ativo, Online = @Online,"
                + " StatusEnviado = @StatusEnviado, Sincronizado = @Sincronizado, RepAtualizado = @RepAtualizado,"
                + " ProcessandoLista = @ProcessandoLista, EstadoEnvioTemplate = @EstadoEnvioTemplate, Serial = @Serial,"
                + " VersaoFWCompleto = @VersaoFWCompleto, ModeloFim = @ModeloFim, TecnologiaBiometrica = @TecnologiaBiometrica,"
                + " TecnologiaCartaoProx = @TecnologiaCartaoProx, ConfiguracaoLeitorCpf = @ConfiguracaoLeitorCpf,"
                + " ConfiguracaoLeitorDataHora = @ConfiguracaoLeitorDataHora, DuplaVerificacao = @DuplaVerificacao,"
                + " idLeitorFacialSenior = @idLeitorFacialSenior, numeroSerieFacial = @numeroSerieFacial, NsrInicial = @NsrInicial,"
                + " UltimoNSR = @UltimoNSR, DataInicioRep = @DataInicioRep, Gmt = @Gmt WHERE RepId = @RepId", ParametrosRep(repEnt));
        }

        /// <summary>
        /// Deletes the REP (of its employer) with its configuration and readers.
        /// </summary>
        public int ExcluirRepPorEmpregador(Entidade.RepBase repEnt)
        {
            return new RepBase().ExcluirRepPorId(repEnt.RepId, repEnt.EmpregadorId);
        }

        public int AtualizarTipoTerminal(Entidade.RepBase repEnt)
        {
            // Only TerminalId changes; the rest of the row is untouched, unlike in
            // AtualizarRepSenior.
            return Executar("UPDATE RepBase SET TerminalId = @TerminalId WHERE RepId = @RepId",
                ValidaInteiro("@TerminalId", repEnt.TerminalId), ValidaInteiro("@RepId", repEnt.RepId));
        }

        /// <summary>
        /// Whether the REP has received everything (RepAtualizado) since the last change.
        /// </summary>
        public void AtualizarRep(Entidade.TipoTerminal entidade)
        {
            new Da.TipoTerminal().AtualizarRep(entidade);
        }

        public void AtualizarRepSincronizacao(Entidade.TipoTerminal entTipoTerminal)
        {
            // Only Sincronizado changes; the flag goes through ValidaBIT like the other booleans.
            Executar("UPDATE RepBase SET Sincronizado = @Sincronizado WHERE RepId = @RepId",
                ValidaBIT("@Sincronizado", entTipoTerminal.Sincronizado), ValidaInteiro("@RepId", entTipoTerminal.RepId));
        }

        /// <summary>
        /// online takes TipoEventoSenior's values: 2 online, 3 offline.
        /// </summary>
        public void AtualizarRepStatusOnline(Entidade.TipoTerminal pe, int online)
        {
            // pe supplies only RepId; no other field of that entity is read.
            Executar("UPDATE RepBase SET Online = @Online WHERE RepId = @RepId", ValidaInteiro("@Online", online), ValidaInteiro("@RepId", pe.RepId));
        }

        /// <summary>
        /// The link to the HR server is down: every REP is marked offline.
        /// </summary>
        public void DesconectarReps()
        {
            // With no WHERE, every RepBase row, active or not, gets SituacaoRep.Offline as its
            // integer value.
            Executar("UPDATE RepBase SET Online = @Online", ValidaInteiro("@Online", (int)SituacaoRep.Offline));
        }
        #endregion

        #region Configuração
        /// <summary>
        /// Inserts a configuration row for rep.RepId and sets its id on rep (the REP Plus
        /// biometric settings that follow are stored under it).
        /// </summary>
        public int InserirConfiguracoesRepSenior(Entidade.RepBase rep)
        {
            // @RepId must already hold the REP's id, which InserirRepSenior sets for a new REP.
            // Each call adds a row rather than replacing one. RepBio reads the configuration with
            // the highest ConfiguracaoId, so the latest insert becomes the configuration in
            // effect.
            rep.ConfiguracaoId = ConsultarInteiro("INSERT INTO ConfiguracaoGeral (RepId, " + ColunasConfiguracao + ") VALUES (@RepId, "
                + ValoresConfiguracao + ") RETURNING ConfiguracaoId", ParametrosConfiguracao(rep));
            // Same 1 or 0 convention as InserirRepSenior; rep.ConfiguracaoId keeps the returned
            // key either way.
            return rep.ConfiguracaoId > 0 ? 1 : 0;
        }

        public int InserirConfiguracoesRep(Entidade.RepBase repEnt)
        {
            return InserirConfiguracoesRepSenior(repEnt);
        }

        /// <summary>
        /// Inserts a configuration row for rep.RepId and sets its id on rep.
        /// </summary>
        public void InserirRepConfiguracalGeralSenior(Entidade.RepBase rep)
        {
            // The 1 or 0 result is dropped, which leaves rep.ConfiguracaoId as the only sign of
            // what was inserted.
            InserirConfiguracoesRepSenior(rep);
        }

        public int AtualizarConfiguracoesRep(Entidade.RepBase repEnt)
        {
            // The row-valued SET (columns) = (values) form reuses both constants, so the update
            // writes exactly the twenty columns the insert wrote. Both ConfiguracaoId and RepId
            // must match, so a configuration id that belongs to another REP changes no row.
            return Executar("UPDATE ConfiguracaoGeral SET (" + ColunasConfiguracao + ") = (" + ValoresConfiguracao + ")"
                + " WHERE ConfiguracaoId = @ConfiguracaoId AND RepId = @RepId", ParametrosConfiguracao(repEnt));
        }

        /// <summary>
        /// The biometric adjustment and reader type of a configuration; a second call replaces them.
        /// </summary>
        public int InserirConfiguracoesBio(int configuracaoId, int ajusteBiometricoId, Entidade.AjusteBiometrico biometria)
        {
            // ON CONFLICT (ConfiguracaoId) needs a unique index or constraint on that column.
            // EXCLUDED holds the values this INSERT proposed, and those three columns replace the
            // stored ones. The adjustment id comes from ajusteBiometricoId, not from biometria,
            // which supplies only BioLFD and FFD.
            return Executar("INSERT INTO ConfiguracoesBio (ConfiguracaoId, AjusteBiometricoId, BioLFD, FFD)"
                + " VALUES (@ConfiguracaoId, @AjusteBiometricoId, @BioLFD, @FFD) ON CONFLICT (ConfiguracaoId) DO UPDATE"
                + " SET AjusteBiometricoId = EXCLUDED.AjusteBiometricoId, BioLFD = EXCLUDED.BioLFD, FFD = EXCLUDED.FFD",
                ValidaInteiro("@ConfiguracaoId", configuracaoId), ValidaInteiro("@AjusteBiometricoId", ajusteBiometricoId),
                ValidaInteiro("@BioLFD", biometria.BioLFD), ValidaInteiro("@FFD", biometria.FFD));
        }

        public int VerificarSeExisteConfiguracaoBio(int configuracaoId)
        {
            // Given the uniqueness that the ON CONFLICT above relies on, the count is 0 or 1.
            return ConsultarInteiro("SELECT COUNT(*) FROM ConfiguracoesBio WHERE ConfiguracaoId = @ConfiguracaoId",
                ValidaInteiro("@ConfiguracaoId", configuracaoId));
        }
        #endregion

        #region Verificações e pesquisas
        public int VerificarPelosMenosUmRepCadastrado()
        {
            // This is a count, not a flag: zero means no active REP, and inactive REPs never
            // count.
            return ConsultarInteiro("SELECT COUNT(*) FROM RepBase WHERE Ativo");
        }

        public int VerificarPelosMenosUmRepBioCadastrado()
        {
            // A REP counts as biometric when its TecnologiaBiometrica is above 0, so a value of 0
            // leaves it out.
            return ConsultarInteiro("SELECT COUNT(*) FROM RepBase WHERE Ativo AND TecnologiaBiometrica > 0");
        }

        public int VerificarPelosMenosUmRepCadastradoPorEmpregador(int empregadorId)
        {
            return ConsultarInteiro("SELECT COUNT(*) FROM RepBase WHERE Ativo AND EmpregadorId = @EmpregadorId", ValidaInteiro("@EmpregadorId", empregadorId));
        }

        public int VerificarPelosMenosUmRepPlusCadastradoPorEmpregador(int empregadorId)
        {
            // RepBase.SqlRepPlus is inserted as SQL text after AND, in a query that aliases
            // RepBase as r.
            return ConsultarInteiro("SELECT COUNT(*) FROM RepBase r WHERE r.Ativo AND r.EmpregadorId = @EmpregadorId AND " + RepBase.SqlRepPlus,
                ValidaInteiro("@EmpregadorId", empregadorId));
        }

        /// <summary>
        /// The employer's active REPs.
        /// </summary>
        public SortableBindingList<Entidade.RepBase> PesquisarRepPorEmpregadorSenior(int empregadorId)
        {
            // RepBase.SqlRep gets the WHERE appended directly and is filtered through the r alias,
            // so it must end where a WHERE can follow and name RepBase as r. RepBase.LerRep maps
            // the rows, which are sorted by description.
            return Lista(Consultar(RepBase.SqlRep + " WHERE r.EmpregadorId = @EmpregadorId AND r.Ativo ORDER BY r.Descricao", RepBase.LerRep,
                ValidaInteiro("@EmpregadorId", empregadorId)));
        }

        /// <summary>
        /// How many other REPs of the employer have this description.
        /// </summary>
        public int VerificarSeExisteDescricaoPorEmpregadorSenior(Entidade.RepBase repBase)
        {
            // RepId <> @RepId keeps an edited REP from matching itself. An entity with RepId 0 is
            // compared against every stored REP. Inactive REPs count too, unlike in the IP check
            // below.
            return ConsultarInteiro("SELECT COUNT(*) FROM RepBase WHERE EmpregadorId = @EmpregadorId AND Descricao = @Descricao AND RepId <> @RepId",
                ValidaInteiro("@EmpregadorId", repBase.EmpregadorId), ValidaString("@Descricao", repBase.Desc), ValidaInteiro("@RepId", repBase.RepId));
        }

        /// <summary>
        /// How many other active REPs have this IP.
        /// </summary>
        public int VerificarSeExisteIpSenior(Entidade.RepBase repBase)
        {
            // Only active REPs count, and the REP being checked is skipped by its RepId.
            return ConsultarInteiro("SELECT COUNT(*) FROM RepBase WHERE Ativo AND Ip = @Ip AND RepId <> @RepId",
                ValidaString("@Ip", repBase.Ip), ValidaInteiro("@RepId", repBase.RepId));
        }

        /// <summary>
        /// How many other active REPs connect out (REP client) to this server port.
        /// </summary>
        public int VerificarSePortaServidorDuplicadaSenior(Entidade.RepBase repBase)
        {
            // The join takes every ConfiguracaoGeral row of each REP, older ones included, so one
            // REP with two matching configurations adds 2. No repClient filter is applied.
            return ConsultarInteiro("SELECT COUNT(*) FROM RepBase r JOIN ConfiguracaoGeral c ON c.RepId = r.RepId"
                + " WHERE r.Ativo AND c.portaServidor = @portaServidor AND r.RepId <> @RepId",
                ValidaInteiro("@portaServidor", repBase.portaServidor), ValidaInteiro("@RepId", repBase.RepId));
        }

        public List<Entidade.TipoTerminal> PesquisarDescricaoTipoTerminal()
        {
            // Returns all terminal types, ordered by TerminalId, with only the id and description
            // filled.
            return Consultar("SELECT TerminalId, Descricao FROM TipoTerminal ORDER BY TerminalId", dr =>
            {
                Entidade.TipoTerminal tipo = new Entidade.TipoTerminal();
                tipo.TerminalId = LerInteiro(dr, "TerminalId");
                tipo.Descricao = Texto(dr, "Descricao");
                return tipo;
            });
        }
        #endregion

        private DbParameter[] ParametrosRep(Entidade.RepBase rep)
        {
            // The names must match the @ names in both RepBase statements; @RepId serves the
            // UPDATE's WHERE. Booleans go through ValidaBIT and dates through ValidaData.
            return new DbParameter[] {
                ValidaInteiro("@RepId", rep.RepId), ValidaInteiro("@RepIdSenior", rep.RepIdSenior),
                ValidaInteiro("@RepIdLeitoraSenior", rep.RepIdLeitoraSenior), ValidaInteiro("@EmpregadorId", rep.EmpregadorId),
                ValidaInteiro("@grupoId", rep.grupoId), ValidaInteiro("@TerminalId", rep.TerminalId), ValidaString("@Descricao", rep.Desc),
                ValidaString("@CAEPF", rep.CAEPF), ValidaString("@Ip", rep.Ip), ValidaString("@Host", rep.Host),
                ValidaInteiro("@TipoConexao", rep.TipoConexao), ValidaString("@ChaveComunicacao", rep.ChaveComunicacao),
                ValidaInteiro("@FormatoCartaoId", rep.FormatoCartaoId), ValidaInteiro("@FormatoCartaoProxId", rep.FormatoCartaoProxId),
                ValidaBIT("@Ativo", rep.Ativo), ValidaInteiro("@Online", rep.Online), ValidaBIT("@StatusEnviado", rep.StatusEnviado),
                ValidaBIT("@Sincronizado", rep.Sincronizado), ValidaBIT("@RepAtualizado", rep.RepAtualizado),
                ValidaBIT("@ProcessandoLista", rep.ProcessandoLista), ValidaInteiro("@EstadoEnvioTemplate", rep.EstadoEnvioTemplate),
                ValidaString("@Serial", rep.Serial), ValidaString("@VersaoFWCompleto", rep.VersaoFWCompleto),
                ValidaInteiro("@ModeloFim", rep.ModeloFim), ValidaInteiro("@TecnologiaBiometrica", rep.TecnologiaBiometrica),
                ValidaInteiro("@TecnologiaCartaoProx", rep.TecnologiaCartaoProx), ValidaString("@ConfiguracaoLeitorCpf", rep.ConfiguracaoLeitorCpf),
                ValidaData("@ConfiguracaoLeitorDataHora", rep.ConfiguracaoLeitorDataHora), ValidaBIT("@DuplaVerificacao", rep.DuplaVerificacao),
                ValidaInteiro("@idLeitorFacialSenior", rep.idLeitorFacialSenior), ValidaString("@numeroSerieFacial", rep.numeroSerieFacial),
                ValidaInteiro("@NsrInicial", rep.NsrInicial), ValidaInteiro("@UltimoNSR", rep.UltimoNSR),
                ValidaData("@DataInicioRep", rep.DataInicioRep), ValidaInteiro("@Gmt", rep.Gmt) };
        }

        private DbParameter[] ParametrosConfiguracao(Entidade.RepBase rep)
        {
            // @ConfiguracaoId serves only the UPDATE's WHERE, while @RepId fills the INSERT's
            // RepId column and the UPDATE's WHERE.
            return new DbParameter[] {
                ValidaInteiro("@ConfiguracaoId", rep.ConfiguracaoId), ValidaInteiro("@RepId", rep.RepId), ValidaString("@Local", rep.Local),
                ValidaString("@SenhaComunic", rep.SenhaComunic), ValidaString("@SenhaRelogio", rep.SenhaRelogio),
                ValidaString("@SenhaBio", rep.SenhaBio), ValidaString("@SenhaEmpregado", rep.SenhaEmpregado),
                ValidaInteiro("@Porta", rep.Porta), ValidaInteiro("@Numero", rep.Numero), ValidaBIT("@repClient", rep.repClient),
                ValidaBIT("@redeRemota", rep.redeRemota), ValidaBIT("@portaVariavel", rep.portaVariavel),
                ValidaString("@ipServidor", rep.ipServidor), ValidaInteiro("@portaServidor", rep.portaServidor),
                ValidaString("@nomeServidor", rep.nomeServidor), ValidaString("@mascaraRede", rep.mascaraRede),
                ValidaString("@Gateway", rep.Gateway), ValidaString("@DNS", rep.DNS), ValidaInteiro("@TipoConexaoDNS", rep.TipoConexaoDNS),
                ValidaString("@NomeRep", rep.NomeRep), ValidaInteiro("@intervaloConexao", rep.intervaloConexao),
                ValidaInteiro("@tempoEspera", rep.tempoEspera) };
        }
    }
}
