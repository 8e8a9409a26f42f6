/*
 * Runs the clock, time-zone, DST, configuration, employer, employee, public-key and
 * terminal-identification jobs against the simulator, then reads the simulated REP's state through
 * ClienteRep to check what each job sent. Construction cleans the database, starts the simulator
 * and inserts an employer with CNPJ starting "98." and its group. It also inserts three employees,
 * of whom only two join the group, and registers both REPs under that employer and group; Dispose
 * kills the simulator and cleans again. The static helpers PortaLivre, IniciarSimulador, Operar,
 * Cadastrar and Cliente are shared with TarefasColetaTests. Rodar here waits for one final
 * OnNotificarParaUsuario or public-key notification.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using Xunit;
using Ent = BrimeNo.GerenciadorRep.Bi.Entidade;
using RepServico = BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepBase;

namespace DriverRep.Tests
{
    /// <summary>
    /// The clock, configuration, employer and employee jobs of a REP and the manager's device jobs,
    /// run against the REP stand-in (an Inner Rep and a REP Plus on free ports) with a REP's rows in
    /// the database (HR device ids 980001-980002, CNPJ 98.*): each changes the simulated REP as the
    /// database says and raises one final event.
    /// </summary>
    [Collection("BancoDeDados")]
    public class TarefasConfigTests : IDisposable
    {
        private readonly Process simulador;
        internal readonly RepServico inner;
        internal readonly RepServico plus;
        /// <summary>
        /// The PIS of the two group members, normalised to the 11 digits the REP reports, in
        /// insertion order.
        /// </summary>
        internal readonly List<string> pisGrupo = new List<string>();
        /// <summary>
        /// CPFs of the same two group members, which the REP reports as its identifiers from
        /// firmware 5 on.
        /// </summary>
        private readonly List<string> cpfGrupo = new List<string>();

        public TarefasConfigTests()
        {
            // Cleaning first clears rows left by an aborted run before the same CNPJ, group
            // description and device ids are inserted again.
            Limpar();
            int portaInner = PortaLivre(), portaPlus = PortaLivre();
            simulador = IniciarSimulador(portaInner + " 8 4.1 255 0", portaPlus + " 19 5.2 1 3");

            Empregador empregadorDa = new Empregador();
            Ent.Empregador empregador = new Ent.Empregador { Cnpj = "98.765.432/0001-10", Cpf = "", isCnpj = true, Cei = "123456789012",
                RazaoSocial = "Empresa Tarefas", EmpregadorDesc = "Empresa Tarefas", Local = "Matriz" };
            empregadorDa.InserirEmpregadorSenior(empregador);
            // The group is inserted and then looked up by its description to get its id, because
            // the insert call returns nothing here.
            GrupoRepBI.InserirGrupoRepSenior(new Ent.GrupoRep { descGrupo = "Grupo Rep - 980001", nomeGrupo = "Grupo", empregadorId = empregador.EmpregadorId });
            int grupoId = GrupoRepBI.PesquisarUltimoGrupoIdPorEmpregador("Grupo Rep - 980001");
            Empregado empregadoDa = new Empregado();
            // Employee i gets PIS "01234567890" followed by i, CPF "1112223330" followed by i,
            // card 1000 + i and password "12" followed by i.
            for (int i = 1; i <= 3; i++)
            {
                Ent.Empregado empregado = new Ent.Empregado { EmpregadorId = empregador.EmpregadorId, Nome = "Empregado " + i,
                    Pis = "01234567890" + i, Cpf = "1112223330" + i, CartaoBarras = (ulong)(1000 + i), Senha = "12" + i };
                int id = empregadoDa.InserirEmpregadoPorEmpregadorSenior(empregado);
                if (i < 3)
                {
                    // The third employee is the employer's but not in the REP's group.
                    GrupoRepXempregadoBI.InserirGrupoRep(new Ent.GrupoRepXempregados { grupoID = grupoId, empregadoId = id });
                    // For example, "012345678901" loses its leading zero to become "12345678901",
                    // which is already 11 digits, so PadLeft leaves it unchanged.
                    pisGrupo.Add(empregado.Pis.TrimStart('0').PadLeft(11, '0'));
                    cpfGrupo.Add(empregado.Cpf);
                }
            }
            inner = Cadastrar(980001, 8, portaInner, empregador.EmpregadorId, grupoId);
            plus = Cadastrar(980002, 19, portaPlus, empregador.EmpregadorId, grupoId);
            // Set only on the in-memory object, not in the database, so jobs built from plus act
            // as on firmware 5 and send CPF.
            plus.VersaoFW = 5;
        }

        public void Dispose()
        {
            simulador.Kill();
            simulador.WaitForExit();
            Limpar();
        }

        private static void Limpar()
        {
            // The id range 980000-989999 also covers TarefasColetaTests' REPs. Configuration rows
            // and REPs are deleted before groups, employees and the employer, so references go
            // before what they point to.
            DbTests.Executar("DELETE FROM ConfiguracaoGeral WHERE RepId IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 980000 AND 989999);"
                + " DELETE FROM RepBase WHERE RepIdSenior BETWEEN 980000 AND 989999;"
                + " DELETE FROM GrupoRepXempregados WHERE grupoID IN (SELECT grupoID FROM GrupoRep WHERE descGrupo LIKE 'Grupo Rep - 98%');"
                + " DELETE FROM GrupoRep WHERE descGrupo LIKE 'Grupo Rep - 98%';"
                + " DELETE FROM Empregado WHERE EmpregadorId IN (SELECT EmpregadorId FROM Empregador WHERE Cnpj LIKE '98.%');"
                + " DELETE FROM Empregador WHERE Cnpj LIKE '98.%'");
        }

        /// <summary>
        /// The REP stand-in serving the REPs of these lines of its file, once all listen; its
        /// standard input takes operator commands, each answered on one line of its output.
        /// </summary>
        internal static Process IniciarSimulador(params string[] reps)
        {
            // Writes one line per REP to a temporary file whose path is the simulator's only
            // argument.
            string arquivo = Path.GetTempFileName();
            File.WriteAllLines(arquivo, reps);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rep.exe");
            // Under Mono the executable is launched through the mono host, with its path as the
            // first argument.
            bool mono = Type.GetType("Mono.Runtime") != null;
            Process simulador = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "\"" + arquivo + "\"")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            });
            // Standard error is drained asynchronously so a full error pipe cannot block the
            // simulator.
            simulador.ErrorDataReceived += (s, e) => { };
            simulador.BeginErrorReadLine();
            // Blocks until the simulator prints PRONTO, after which every REP listed in the file
            // is listening.
            while (simulador.StandardOutput.ReadLine() != "PRONTO")
            {
            }
            return simulador;
        }

        /// <summary>
        /// An operator command to the stand-in; returns its answer.
        /// </summary>
        internal static string Operar(Process simulador, string comando)
        {
            simulador.StandardInput.WriteLine(comando);
            // Flushing sends the command before ReadLine blocks; reading exactly one line per
            // command keeps commands and answers in step.
            simulador.StandardInput.Flush();
            return simulador.StandardOutput.ReadLine();
        }

        internal static int PortaLivre()
        {
            // Port 0 lets the operating system choose a free port, and stopping the listener
            // releases it for the simulator or for a REP that must stay unreachable.
            TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            return porta;
        }

        /// <summary>
        /// The REP row and its configuration (passwords, card format, REP-client server, DST next
        /// year), loaded the way the service loads a REP.
        /// </summary>
        internal static RepServico Cadastrar(int dispositivo, int terminal, int porta, int empregadorId, int grupoId)
        {
            // Gmt -180 (minutes) is read back as time zone "-3", and the three passwords and card
            // format 3 are what the configuration tests expect on the REP.
            Ent.RepBase rep = new Ent.RepBase { RepIdSenior = dispositivo, EmpregadorId = empregadorId, grupoId = grupoId, Desc = "REP " + dispositivo,
                Ip = "127.0.0.1", Porta = porta, TerminalId = terminal, Ativo = true, Gmt = -180, FormatoCartaoId = 3,
                SenhaRelogio = "1111", SenhaComunic = "2222", SenhaBio = "3333", ipServidor = "127.0.0.1", portaServidor = 3999 };
            TipoTerminal tipoTerminal = new TipoTerminal();
            tipoTerminal.InserirRepSenior(rep);
            tipoTerminal.InserirConfiguracoesRepSenior(rep);
            // The DST period starts on day 20 of month 10 next year and ends on day 16 of month 2
            // the year after, so the REP reports "2010" and "1602" followed by those years.
            int ano = DateTime.Now.Year + 1;
            // Uses the most recently inserted configuration id, so this must follow
            // InserirConfiguracoesRepSenior for the same REP.
            new Relogio().AtualizarHorVeraoMulti(new Ent.Relogio { ConfiguracaoId = new RepBase().PesquisarUltimoIdConfiguracaoGeralSenior(),
                InicioHorVerao = new DateTime(ano, 10, 20), FimHorVerao = new DateTime(ano + 1, 2, 16) });
            RepServico servico = new RepServico();
            // Loads the inserted row into the service-side object, so jobs see the REP as the
            // service would load it.
            servico.PesquisarRepPorID(rep.RepId);
            return servico;
        }

        /// <summary>
        /// Connects to the REP's address and port from the loaded row, letting tests read or set
        /// the simulator's state directly.
        /// </summary>
        internal static ClienteRep Cliente(RepServico rep)
        {
            return new ClienteRep(rep.IpAddress, rep.Port);
        }

        /// <summary>
        /// Starts the job and returns its final notification, checking that it came once.
        /// </summary>
        internal static Ent.NotificarParaUsuarioEventArgs Rodar(TarefaAbstrata tarefa)
        {
            List<Ent.NotificarParaUsuarioEventArgs> finais = new List<Ent.NotificarParaUsuarioEventArgs>();
            // Progress notifications (NaoFinalizado) are skipped; the lock guards against jobs
            // raising events from another thread.
            EventHandler<Ent.NotificarParaUsuarioEventArgs> fim = (s, e) =>
            {
                if (e.EstadoResultadoProcesso != EnumEstadoResultadoFinalProcesso.NaoFinalizado)
                {
                    lock (finais) finais.Add(e);
                }
            };
            tarefa.OnNotificarParaUsuario += fim;
            // The public-key job also reports through NotificarParaUsuarioEventArgs, with the key
            // in Msg, so the same handler records it.
            if (tarefa is GerenciadorChavePublica)
            {
                ((GerenciadorChavePublica)tarefa).OnNotificarChavePublica += fim;
            }
            tarefa.IniciarProcesso();
            // Waits up to 200 × 50 ms = 10 s for the first final event, then 200 ms more so a
            // duplicate makes Assert.Single fail.
            for (int i = 0; i < 200 && finais.Count == 0; i++)
            {
                Thread.Sleep(50);
            }
            Thread.Sleep(200);
            Assert.Single(finais);
            return finais[0];
        }

        private static void Sucesso(TarefaAbstrata tarefa)
        {
            Ent.NotificarParaUsuarioEventArgs e = Rodar(tarefa);
            // The job's own message becomes the assertion text when the state is not
            // FinalizadoComSucesso.
            Assert.True(e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, e.Msg);
        }

        [Fact]
        public void RelogioFusoEHorarioVerao_AjustamORep()
        {
            // The clock is set two hours back; the check below allows -1.5 to 1 s for the time the
            // job and the read take.
            DateTime hora = DateTime.Now.AddHours(-2);
            Sucesso(new GerenciadorRelogio(inner, hora, true));
            Assert.InRange((Cliente(inner).LerRelogio() - DateTime.Now.AddHours(-2)).TotalSeconds, -1.5, 1);

            Sucesso(GerenciadorConfigFusoHorarioREPRepPlus.getInstance(plus));
            Sucesso(GerenciadorConfigHorarioVeraoREPRepPlus.getInstance(plus));
            // On the Inner Rep the HR server's DST command sends the period alone.
            Sucesso(new GerenciadorConfigGeraisREP(inner, true) { ChamadaPelaSenior = true });
            string inicio = "2010" + (DateTime.Now.Year + 1), fim = "1602" + (DateTime.Now.Year + 2);
            Dictionary<string, string> estadoPlus = Cliente(plus).LerEstado(), estadoInner = Cliente(inner).LerEstado();
            // Gmt -180 minutes reaches the plus REP as "-3".
            Assert.Equal("-3", estadoPlus["fuso"]);
            Assert.Equal(new[] { inicio, fim }, new[] { estadoPlus["inicioVerao"], estadoPlus["fimVerao"] });
            Assert.Equal(new[] { inicio, fim, "0", "" }, new[] { estadoInner["inicioVerao"], estadoInner["fimVerao"], estadoInner["formatoCartao"], estadoInner["senhaMenu"] });
        }

        [Fact]
        public void Configuracoes_CartaoSenhasBiometriaEChave()
        {
            // The full configuration job on inner sends card format and passwords, which the loop
            // below checks on both REPs.
            Sucesso(GerenciadorConfigGeraisREP.getInstance(inner));
            Sucesso(GerenciadorConfigFormatoCartaoREPRepPlus.getInstance(plus));
            Sucesso(GerenciadorConfigSenhasREPRepPlus.getInstance(plus));
            // Only IdentSagem reaches the REP as nivelBiometria (7); BioIdent 4 does not appear in
            // the checked state.
            Sucesso(GerenciadorConfigNivelBiometriaRepPlusSagem.getInstance(plus, new Ent.AjusteBiometrico { BioIdent = 4, IdentSagem = 7 }));
            foreach (Dictionary<string, string> estado in new[] { Cliente(inner).LerEstado(), Cliente(plus).LerEstado() })
            {
                Assert.Equal(new[] { "3", "1111", "2222", "3333" },
                    new[] { estado["formatoCartao"], estado["senhaMenu"], estado["senhaComunicacao"], estado["senhaBio"] });
            }
            Assert.Equal("7", Cliente(plus).LerEstado()["nivelBiometria"]);

            Ent.NotificarParaUsuarioEventArgs chave = Rodar(GerenciadorChavePublica.getInstance(plus));
            // The key in the job's final message must equal the key read straight from the REP.
            Assert.Equal(Cliente(plus).LerChavePublica(), chave.Msg);
        }

        [Fact]
        public void EmpregadorEEmpregados_OsDoBancoParaORep()
        {
            Sucesso(GerenciadorConfigEmpregadorRepPlus.getInstance(plus));
            Dictionary<string, string> estado = Cliente(plus).LerEstado();
            // The REP receives type "1" for a CNPJ, and the document with its punctuation removed.
            Assert.Equal(new[] { "1", "98765432000110", "123456789012", "Empresa Tarefas", "Matriz" },
                new[] { estado["tipoDocumento"], estado["documento"], estado["cei"], estado["razaoSocial"], estado["local"] });

            // The service sends the REP's group: PIS before firmware 5, CPF from 5 on.
            GerenciadorConfigEmpregados empregados = GerenciadorConfigEmpregados.getInstance(inner);
            empregados.ChamadaPeloDriverSenior = true;
            Sucesso(empregados);
            List<EmpregadoRep> noInner = Cliente(inner).LerEmpregados();
            // Only the two group members are sent, in database order; the third employee of the
            // employer is left out.
            Assert.Equal(pisGrupo, noInner.Select(e => e.Identificador));
            // Each employee's card reaches the REP as the decimal text of CartaoBarras.
            Assert.Equal(new[] { "1001", "1002" }, noInner.Select(e => e.Cartoes.Single()));

            // Without synchronising, the REP keeps the employee the database does not list.
            Cliente(plus).ConfigurarEmpregados(new List<EmpregadoRep> { new EmpregadoRep { Identificador = "99988877766", Nome = "Avulso", Senha = "" } });
            // With false, the job adds the group and keeps the extra employee after them.
            GerenciadorConfigEmpregadosRepPlus semSincronizar = GerenciadorConfigEmpregadosRepPlus.getInstance(plus, false);
            semSincronizar.ChamadaPeloSenior = true;
            Sucesso(semSincronizar);
            Assert.Equal(cpfGrupo.Concat(new[] { "99988877766" }), Cliente(plus).LerEmpregados().Select(e => e.Identificador));
            // The default instance synchronises, removing the employee the database does not list.
            GerenciadorConfigEmpregadosRepPlus sincronizar = GerenciadorConfigEmpregadosRepPlus.getInstance(plus);
            sincronizar.ChamadaPeloSenior = true;
            Sucesso(sincronizar);
            Assert.Equal(cpfGrupo, Cliente(plus).LerEmpregados().Select(e => e.Identificador));
        }

        [Fact]
        public void Gerenciador_IdentificacaoDoTerminal()
        {
            GerenciadorConfigComunicacao identificacao = new GerenciadorConfigComunicacao(plus);
            // Identification ends on an Informativa notification rather than a success or failure
            // state.
            Assert.Equal(EnumEstadoNotificacaoParaUsuario.Informativa, Rodar(identificacao).EstadoNotificacao);
            // LinhaProduto is read from the REP and matches the 19 given to the simulator for
            // plus.
            Assert.Equal(19, identificacao.LinhaProduto);
        }

        [Fact]
        public void RepForaDoAr_TerminaComFalhaEMensagem()
        {
            // Nothing listens on a port PortaLivre has just released; RepId is kept so the failure
            // notification can be matched to inner.
            RepServico foraDoAr = new RepServico { RepId = inner.RepId, IpAddress = "127.0.0.1", Port = PortaLivre() };
            Ent.NotificarParaUsuarioEventArgs e = Rodar(new GerenciadorRelogio(foraDoAr, DateTime.Now, true));
            Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComFalha, e.EstadoResultadoProcesso);
            Assert.Equal(EnumEstadoNotificacaoParaUsuario.Falha, e.EstadoNotificacao);
            Assert.Contains("Falha ao conectar", e.Msg);
            Assert.Equal(inner.RepId, e.RepId);
        }
    }
}
