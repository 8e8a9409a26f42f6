/*
 * Integration tests for the employer, REP, REP configuration, group and employee data classes, run
 * against real tables. Each test builds its data through CadastrarRepSenior, which finds or
 * inserts the test employer and then inserts a REP and its general configuration. Limpar runs in
 * the constructor and again in Dispose. Rows left by an interrupted earlier run are therefore gone
 * before a test starts, and its own rows are removed after it. Its statements delete child rows
 * (configuration, group members, employees) before the REPs, groups and employers they refer to.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Da.Conexao;
using Xunit;
using Ent = BrimeNo.GerenciadorRep.Bi.Entidade;

namespace DriverRep.Tests
{
    /// <summary>
    /// The REP, employer and employee data classes against the database that ConfigBD.ini names.
    /// Each test makes its own rows (HR device ids from 990001, CNPJ 99.*) and removes them.
    /// </summary>
    [Collection("BancoDeDados")]
    public class DominioParte1Tests : IDisposable
    {
        /// <summary>
        /// The CNPJ starts with 99., the pattern Limpar deletes by; a value outside it would leave
        /// rows behind.
        /// </summary>
        private const string Cnpj = "99.888.777/0001-66";
        private const string Cei = "000000000000";

        public DominioParte1Tests()
        {
            Limpar();
        }

        public void Dispose()
        {
            Limpar();
        }

        private static void Limpar()
        {
            // RepIdSenior >= 990000 covers every device id used here (990001 to 990007).
            // Descriptions starting 'Grupo Rep - 99' match the group the employee test makes.
            DbTests.Executar("DELETE FROM ConfiguracaoGeral WHERE RepId IN (SELECT RepId FROM RepBase WHERE RepIdSenior >= 990000);"
                + " DELETE FROM RepBase WHERE RepIdSenior >= 990000;"
                + " DELETE FROM GrupoRepXempregados WHERE grupoID IN (SELECT grupoID FROM GrupoRep WHERE descGrupo LIKE 'Grupo Rep - 99%');"
                + " DELETE FROM GrupoRep WHERE descGrupo LIKE 'Grupo Rep - 99%';"
                + " DELETE FROM Empregado WHERE EmpregadorId IN (SELECT EmpregadorId FROM Empregador WHERE Cnpj LIKE '99.%');"
                + " DELETE FROM Empregador WHERE Cnpj LIKE '99.%'");
        }

        /// <summary>
        /// The employer and a REP as the HR device list stores them (SeniorRep.CarregarRep, InserirRep).
        /// </summary>
        private static Ent.RepBase CadastrarRepSenior(int dispositivo, string ip)
        {
            Empregador empregadorDa = new Empregador();
            // When no employer matches, EmpregadorId stays 0. A second call within one test, as in
            // the active/inactive test, finds the employer from the first call and does not insert
            // it again.
            empregadorDa.PesquisarEmpregadorPorCNPJ(Cnpj, Cei);
            if (empregadorDa.EmpregadorId == 0)
            {
                Ent.Empregador empregador = new Ent.Empregador { Cnpj = Cnpj, Cpf = "", Cei = Cei, isCnpj = true, EmpregadorDesc = "Empresa", RazaoSocial = "Empresa" };
                Assert.Equal(1, empregadorDa.InserirEmpregadorSenior(empregador));
                // Searching again fills empregadorDa.EmpregadorId with the new row's id, which the
                // REP below takes.
                empregadorDa.PesquisarEmpregadorPorCNPJ(Cnpj, Cei);
            }

            RepBase domRep = new RepBase();
            Ent.RepBase rep = domRep.PesquisarRepPorIDSenior(dispositivo);
            // An unused device id must come back as an empty REP with RepId 0; that object is then
            // filled in and inserted.
            Assert.Equal(0, rep.RepId);
            rep.RepIdSenior = dispositivo;
            rep.EmpregadorId = empregadorDa.EmpregadorId;
            rep.Desc = "Portaria " + dispositivo;
            rep.Ip = ip;
            rep.Porta = 3001;
            rep.TerminalId = 19;
            rep.Ativo = true;
            rep.Online = 2;
            rep.SenhaBio = rep.SenhaComunic = rep.SenhaRelogio = "123456";
            TipoTerminal tipoTerminal = new TipoTerminal();
            // Two inserts, each expected to touch one row: first the REP, then its configuration.
            Assert.Equal(1, tipoTerminal.InserirRepSenior(rep));
            Assert.Equal(1, tipoTerminal.InserirConfiguracoesRepSenior(rep));
            // The configuration id is read back as the latest one, which assumes no other
            // configuration was inserted in between.
            rep.ConfiguracaoId = domRep.PesquisarUltimoIdConfiguracaoGeralSenior();
            return rep;
        }

        [Fact]
        public void RepCadastradoPeloRH_EAchadoPeloIdDoRHEPeloProprioId()
        {
            Ent.RepBase cadastrado = CadastrarRepSenior(990001, "127.0.0.1");

            RepBase porSenior = new RepBase();
            Ent.RepBase achado = porSenior.PesquisarRepPorIDSenior(990001);
            Assert.Equal(cadastrado.RepId, achado.RepId);
            Assert.Equal("Portaria 990001", achado.Desc);
            Assert.Equal(3001, achado.Porta);
            Assert.Equal("123456", achado.SenhaComunic);
            Assert.Equal(cadastrado.ConfiguracaoId, achado.ConfiguracaoId);
            // The test expects TerminalId 19 to read back under this model name.
            Assert.Equal("Inner Rep Plus", achado.Modelo);
            // The look-up also fills the domain object, as MeldaLix reads it (RepId, Empregador).
            Assert.Equal(cadastrado.RepId, porSenior.RepId);
            Assert.Equal(cadastrado.EmpregadorId, porSenior.Empregador.EmpregadorId);
            Assert.Equal(19, porSenior.TipoTerminalId);

            RepBase porId = new RepBase();
            // PesquisarRepPorID also fills the domain object, so RepIdSenior can be read from
            // porId afterwards.
            Assert.Equal("127.0.0.1", porId.PesquisarRepPorID(cadastrado.RepId).Ip);
            Assert.Equal(990001, porId.RepIdSenior);
            Assert.Equal(cadastrado.RepId, new RepBase().PesquisarRepPorIDRepSenior(cadastrado.RepId).RepId);
            // The employer is found from the REP's own id, not from the CNPJ.
            Assert.Equal(cadastrado.EmpregadorId, new Empregador().PesquisarEmpregadorDeUmREP(cadastrado.RepId).EmpregadorId);
        }

        [Fact]
        public void PesquisarRepsSenior_TrueDaSoOsAtivos_OsQueOURHNaoListouSaoDesativados()
        {
            int listado = CadastrarRepSenior(990002, "127.0.0.2").RepId;
            int naoListado = CadastrarRepSenior(990003, "127.0.0.3").RepId;

            // The text holds the comma-separated device ids the HR server listed. 990004 has no
            // REP here, and 990003 is missing from the text, so only 990003 is deactivated.
            new RepBase().DesativarRepsNaoRecebidosSenior("990002, 990004");

            RepBase rep = new RepBase();
            // true asks for active REPs and false for inactive ones; each id must appear in
            // exactly one of the two lists.
            List<int> ativos = rep.PesquisarRepsSenior(true).Select(r => r.RepId).ToList();
            List<int> inativos = rep.PesquisarRepsSenior(false).Select(r => r.RepId).ToList();
            Assert.Contains(listado, ativos);
            Assert.DoesNotContain(naoListado, ativos);
            Assert.Contains(naoListado, inativos);
            Assert.DoesNotContain(listado, inativos);
        }

        [Fact]
        public void ProcessandoLista_MarcadoLidoEZerado()
        {
            Ent.RepBase rep = CadastrarRepSenior(990005, "127.0.0.5");
            rep.ProcessandoLista = true;
            rep.Sincronizado = true;
            // Both flags are written to the REP's row in one update, which must touch one row.
            Assert.Equal(1, new TipoTerminal().AtualizarRepSenior(rep));

            BrimeNo.GerenciadorRep.Da.RepBase da = new BrimeNo.GerenciadorRep.Da.RepBase();
            Assert.Contains(rep.RepId, da.PesquisarRepsProcessandoListaSenior());
            bool processando, sincronizado;
            da.PesquisarSituacaoListaSenior(rep.RepId, out processando, out sincronizado);
            Assert.True(processando && sincronizado);

            // ZerarProcessandoListaSenior clears the flag on every REP at once, so at least this
            // row changes. Sincronizado must survive it, as the checks below show.
            Assert.True(da.ZerarProcessandoListaSenior() >= 1);
            Assert.DoesNotContain(rep.RepId, da.PesquisarRepsProcessandoListaSenior());
            da.PesquisarSituacaoListaSenior(rep.RepId, out processando, out sincronizado);
            Assert.False(processando);
            Assert.True(sincronizado);
        }

        [Fact]
        public void Empregados_PorEmpregadorEPorGrupo_ALimpezaDoGrupoNaoApagaOEmpregado()
        {
            Ent.RepBase rep = CadastrarRepSenior(990006, "127.0.0.6");
            Ent.GrupoRep grupo = new Ent.GrupoRep { descGrupo = "Grupo Rep - 990006", nomeGrupo = "Grupo Rep - 990006", empregadorId = rep.EmpregadorId };
            // The description begins 'Grupo Rep - 99', so Limpar removes the group; its id is then
            // looked up by that description.
            GrupoRepBI.InserirGrupoRepSenior(grupo);
            int grupoId = GrupoRepBI.PesquisarUltimoGrupoIdPorEmpregador(grupo.descGrupo);

            Empregado empregadoDa = new Empregado();
            List<int> ids = new List<int>();
            foreach (string nome in new[] { "Ana", "Bruno", "Carla" })
            {
                // Card numbers count down from ulong.MaxValue: 18446744073709551615,
                // 18446744073709551614 and 18446744073709551613. The first card therefore checks
                // that the full 64-bit range is stored and read back unchanged. PIS values end in
                // 0, 1 and 2 to stay distinct.
                Ent.Empregado empregado = new Ent.Empregado { EmpregadorId = rep.EmpregadorId, PersonId = nome, Nome = nome, NomeExibicao = nome,
                    Pis = "0000000000" + ids.Count, Cpf = "00000000000", CartaoBarras = 18446744073709551615UL - (ulong)ids.Count };
                // The insert returns the new employee's id, which the group rows and deletes below
                // use.
                ids.Add(empregadoDa.InserirEmpregadoPorEmpregadorSenior(empregado));
            }
            // Only the first and the third employee join the group; the second stays outside it.
            GrupoRepXempregadoBI.InserirGrupoRep(new Ent.GrupoRepXempregados { grupoID = grupoId, empregadoId = ids[0] });
            GrupoRepXempregadoBI.InserirGrupoRep(new Ent.GrupoRepXempregados { grupoID = grupoId, empregadoId = ids[2] });

            var doEmpregador = empregadoDa.PesquisarEmpregadosPorEmpregador(rep.EmpregadorId);
            // The employer query must return the three names in insertion order.
            Assert.Equal(new[] { "Ana", "Bruno", "Carla" }, doEmpregador.Select(e => e.Nome));
            Assert.Equal(18446744073709551615UL, doEmpregador[0].CartaoBarras);
            // Given the group id, this query returns only the group's members.
            Assert.Equal(new[] { "Ana", "Carla" }, empregadoDa.PesquisarEmpregadosPorEmpregadorSenior(grupoId).Select(e => e.Nome));

            // An employee with no group left is deleted; one still in a group is kept.
            Assert.Equal(1, GrupoRepXempregadoBI.ExcluirEmpregadoSemGrupoSenior(ids[1]));
            // The first employee is still in the group, so nothing is deleted.
            Assert.Equal(0, GrupoRepXempregadoBI.ExcluirEmpregadoSemGrupoSenior(ids[0]));
            // Removing the group's membership rows empties the group but keeps the employees. The
            // count of 2 below is the three inserted minus the one deleted for having no group.
            empregadoDa.ExcluirEmpregadoTemplateGrupo(grupoId);
            Assert.Empty(empregadoDa.PesquisarEmpregadosPorEmpregadorSenior(grupoId));
            Assert.Equal(2, empregadoDa.PesquisarEmpregadosPorEmpregador(rep.EmpregadorId).Count);
        }

        [Fact]
        public void LimiteDeEmpregados_ContaOsDoEmpregadorMaisOsNovos()
        {
            int empregadorId = CadastrarRepSenior(990007, "127.0.0.7").EmpregadorId;
            Empregado empregadoDa = new Empregado();
            // The employer has exactly one employee before the limit checks.
            empregadoDa.InserirEmpregadoPorEmpregadorSenior(new Ent.Empregado { EmpregadorId = empregadorId, Nome = "Ana", Pis = "000000000001" });

            // With true the employer's one employee is added to the new ones. 14999 plus 1 makes
            // 15000, which is not over the limit, while 15000 plus 1 is over.
            Assert.False(empregadoDa.LimiteDeEmpregadosUltrapassado(14999, empregadorId, true));
            Assert.True(empregadoDa.LimiteDeEmpregadosUltrapassado(15000, empregadorId, true));
            // With false, 5000 new employees is already over, so the limit in that mode is below
            // 5001.
            Assert.True(empregadoDa.LimiteDeEmpregadosUltrapassado(5000, empregadorId, false));
        }
    }
}
