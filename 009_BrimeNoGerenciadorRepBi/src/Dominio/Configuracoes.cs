/*
 * Reads and writes the single-row settings tables ConfiguracoesGerais and ColetaAutomatica, plus
 * the per-REP columns ConfiguracaoGeral.redeRemota and RepBase.UltimoNSR. Reads take the first row
 * returned and fall back to a new entity with default values when the table is empty. Updates have
 * no WHERE clause, so they change every row of the table. ColetaAutomatica offers static entry
 * points that each build their own instance. ColetaAutomaticaSenior forwards to them, adding the
 * machine-name check and the NSR parse.
 */
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// The general settings (one row).
    /// </summary>
    public class ConfiguracoesGerais : AcessoDados
    {
        public Entidade.ConfiguracoesGerais PesquisarConfigGerais()
        {
            // The query has LIMIT 1 without ORDER BY, so if the table held more than one row, the
            // database would choose which one comes back.
            List<Entidade.ConfiguracoesGerais> lista = Consultar("SELECT RedeRemota, GrupoEmpregados, DuasDigitais, PortaleitorFacial,"
                + " UnificaColetaAFD, Modelo, TempoEnvioAutomatico FROM ConfiguracoesGerais LIMIT 1", dr =>
                {
                    Entidade.ConfiguracoesGerais config = new Entidade.ConfiguracoesGerais();
                    config.RedeRemota = LerBIT(dr, "RedeRemota");
                    config.GrupoEmpregados = LerBIT(dr, "GrupoEmpregados");
                    config.DuasDigitais = LerBIT(dr, "DuasDigitais");
                    config.PortaleitorFacial = LerInteiro(dr, "PortaleitorFacial");
                    config.UnificaColetaAFD = LerBIT(dr, "UnificaColetaAFD");
                    // The stored integer is cast straight to the enum, so a number with no
                    // matching member is kept as it is, not rejected.
                    config.Modelo = (Entidade.ConfiguracoesGerais.ModeloEnvioTemplate)LerInteiro(dr, "Modelo");
                    config.TempoEnvioAutomatico = LerInteiro(dr, "TempoEnvioAutomatico");
                    return config;
                });
            // An empty table yields a fresh entity, so this method never returns null.
            return lista.Count > 0 ? lista[0] : new Entidade.ConfiguracoesGerais();
        }

        public Entidade.ConfiguracoesGerais PesquisarConfigGeraisSenior()
        {
            return PesquisarConfigGerais();
        }

        /// <summary>
        /// Writes what the general settings screen edits.
        /// </summary>
        public int AtualizarConfiguracoesGeraisSenior(Entidade.ConfiguracoesGerais objConfigGerais)
        {
            // Leaves Modelo and TempoEnvioAutomatico untouched;
            // AtualizarConfiguracoesEnvioTemplate writes those. With no WHERE clause, every row of
            // the table is updated.
            return Executar("UPDATE ConfiguracoesGerais SET RedeRemota = @RedeRemota, GrupoEmpregados = @GrupoEmpregados,"
                + " DuasDigitais = @DuasDigitais, PortaleitorFacial = @PortaleitorFacial", ValidaBIT("@RedeRemota", objConfigGerais.RedeRemota),
                ValidaBIT("@GrupoEmpregados", objConfigGerais.GrupoEmpregados), ValidaBIT("@DuasDigitais", objConfigGerais.DuasDigitais),
                ValidaInteiro("@PortaleitorFacial", objConfigGerais.PortaleitorFacial));
        }

        /// <summary>
        /// Writes how templates go to the HR server (Modelo) and the interval of the automatic send.
        /// </summary>
        public void AtualizarConfiguracoesEnvioTemplate(Entidade.ConfiguracoesGerais configuracoes)
        {
            // The enum is stored as its integer value, which PesquisarConfigGerais casts back.
            Executar("UPDATE ConfiguracoesGerais SET Modelo = @Modelo, TempoEnvioAutomatico = @TempoEnvioAutomatico",
                ValidaInteiro("@Modelo", (int)configuracoes.Modelo), ValidaInteiro("@TempoEnvioAutomatico", configuracoes.TempoEnvioAutomatico));
        }

        /// <summary>
        /// Every REP's configuration takes the remote-network setting.
        /// </summary>
        public void AtualizarRepsConfiguracoesGeraisRedeRemota(Entidade.ConfiguracoesGerais objConfigGerais)
        {
            // Copies the general setting into every REP's ConfiguracaoGeral row, overwriting
            // whatever value each REP had.
            Executar("UPDATE ConfiguracaoGeral SET redeRemota = @redeRemota", ValidaBIT("@redeRemota", objConfigGerais.RedeRemota));
        }
    }

    /// <summary>
    /// The automatic collection and paper check settings (one row).
    /// </summary>
    public class ColetaAutomatica : AcessoDados
    {
        public static Entidade.ColetaAutomatica PesquisarColetaAutomatica()
        {
            // The method is static, so it creates an instance to reach the instance helper
            // Consultar.
            List<Entidade.ColetaAutomatica> lista = new ColetaAutomatica().Consultar("SELECT ColetaAutoHabilitada, ColetaProgHabilitada,"
                + " ColetaAutoIntervaloIndex, NomeMaquina, Servidor, VerificarStatusPapel, TempoEnvioStatusPapel FROM ColetaAutomatica LIMIT 1", dr =>
                {
                    Entidade.ColetaAutomatica coleta = new Entidade.ColetaAutomatica();
                    coleta.ColetaAutoHabilitada = LerBIT(dr, "ColetaAutoHabilitada");
                    coleta.ColetaProgHabilitada = LerBIT(dr, "ColetaProgHabilitada");
                    coleta.ColetaAutoIntervaloIndex = LerInteiro(dr, "ColetaAutoIntervaloIndex");
                    coleta.NomeMaquina = Texto(dr, "NomeMaquina");
                    coleta.Servidor = LerBIT(dr, "Servidor");
                    coleta.VerificarStatusPapel = LerBIT(dr, "VerificarStatusPapel");
                    coleta.TempoEnvioStatusPapel = LerInteiro(dr, "TempoEnvioStatusPapel");
                    return coleta;
                });
            return lista.Count > 0 ? lista[0] : new Entidade.ColetaAutomatica();
        }

        public static void AlterarColetaAutomatica(Entidade.ColetaAutomatica coletaAutomatica)
        {
            // Discards the value that Alterar returns; AlterarColetaAutomaticaSenior is the caller
            // that uses it.
            Alterar(coletaAutomatica);
        }

        internal static int Alterar(Entidade.ColetaAutomatica coleta)
        {
            ColetaAutomatica dao = new ColetaAutomatica();
            // Rewrites every column, including NomeMaquina and Servidor, which GravarMaquina also
            // sets. Callers must pass the current values of those two to keep them.
            return dao.Executar("UPDATE ColetaAutomatica SET ColetaAutoHabilitada = @ColetaAutoHabilitada, ColetaProgHabilitada = @ColetaProgHabilitada,"
                + " ColetaAutoIntervaloIndex = @ColetaAutoIntervaloIndex, NomeMaquina = @NomeMaquina, Servidor = @Servidor,"
                + " VerificarStatusPapel = @VerificarStatusPapel, TempoEnvioStatusPapel = @TempoEnvioStatusPapel",
                dao.ValidaBIT("@ColetaAutoHabilitada", coleta.ColetaAutoHabilitada), dao.ValidaBIT("@ColetaProgHabilitada", coleta.ColetaProgHabilitada),
                dao.ValidaInteiro("@ColetaAutoIntervaloIndex", coleta.ColetaAutoIntervaloIndex), dao.ValidaString("@NomeMaquina", coleta.NomeMaquina),
                dao.ValidaBIT("@Servidor", coleta.Servidor), dao.ValidaBIT("@VerificarStatusPapel", coleta.VerificarStatusPapel),
                dao.ValidaInteiro("@TempoEnvioStatusPapel", coleta.TempoEnvioStatusPapel));
        }

        /// <summary>
        /// Names the machine that collects, and whether it is the server.
        /// </summary>
        internal static void GravarMaquina(string nomeMaquina, bool servidor)
        {
            ColetaAutomatica dao = new ColetaAutomatica();
            // Changes only the machine columns; the collection schedule and the paper-check values
            // stay as they were.
            dao.Executar("UPDATE ColetaAutomatica SET NomeMaquina = @NomeMaquina, Servidor = @Servidor",
                dao.ValidaString("@NomeMaquina", nomeMaquina), dao.ValidaBIT("@Servidor", servidor));
        }

        /// <summary>
        /// The last NSR read from the REP is kept on its row.
        /// </summary>
        internal static void GravarUltimoNsr(int repId, int nsr)
        {
            ColetaAutomatica dao = new ColetaAutomatica();
            // Writes to RepBase, not ColetaAutomatica; a repId with no row changes nothing.
            dao.Executar("UPDATE RepBase SET UltimoNSR = @UltimoNSR WHERE RepId = @RepId", dao.ValidaInteiro("@UltimoNSR", nsr), dao.ValidaInteiro("@RepId", repId));
        }
    }

    /// <summary>
    /// The collection settings as the HR link and the service use them.
    /// </summary>
    public class ColetaAutomaticaSenior
    {
        public static Entidade.ColetaAutomatica PesquisarColetaAutomatica()
        {
            return ColetaAutomatica.PesquisarColetaAutomatica();
        }

        public static bool AlterarColetaAutomaticaSenior(Entidade.ColetaAutomatica coletaAutomatica)
        {
            // True only when Executar returns more than zero, so a ColetaAutomatica table with no
            // row gives false.
            return ColetaAutomatica.Alterar(coletaAutomatica) > 0;
        }

        /// <summary>
        /// Makes this machine (nodoEntidade.NomeMaquina) the one whose service collects.
        /// </summary>
        public static void ConfigurarSomenteServico(Entidade.ColetaAutomatica nodoEntidade)
        {
            // Stores the machine name and the server flag as given; the other collection settings
            // stay as they were.
            ColetaAutomatica.GravarMaquina(nodoEntidade.NomeMaquina, nodoEntidade.Servidor);
        }

        /// <summary>
        /// Whether this machine is the one named to collect.
        /// </summary>
        public static bool PermissaoColeta()
        {
            // Reads the settings on each call, so a change of machine takes effect at once.
            // EnvironmentHelper makes the comparison.
            return EnvironmentHelper.VerifyMachineName(PesquisarColetaAutomatica().NomeMaquina);
        }

        /// <summary>
        /// Keeps the NSR the REP answered (e.NsrSolicitado) as its last NSR read.
        /// </summary>
        public static void GravarRegistro(RepBase repDominio, Entidade.NotificarRegistroDoNsrSolicitadoSeniorEventArgs e)
        {
            // int.Parse throws on a null, non-numeric or out-of-range NSR before anything is
            // written; for example, "000123" is stored as 123.
            ColetaAutomatica.GravarUltimoNsr(repDominio.RepId, int.Parse(e.NsrSolicitado));
        }
    }
}
