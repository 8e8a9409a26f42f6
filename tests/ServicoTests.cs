/*
 * Integration tests that drive the Driver Rep service against a separate REP process and an HR
 * server, both on local ports. ServicoRodando starts the service once for the class and stops its
 * worker. It then exposes helpers that run the service's own Maquina passes, send HR commands and
 * read results from the REP, the HR log and the database. Each test in ServicoTests first calls
 * Pronto so the shared REP is idle and synchronised. Tests that stop the REP, change its paper or
 * fill its task list put it back in a finally block, because the next test reuses the same REP and
 * Maquina.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.MeldaLix;
using Xunit;
using Ent = BrimeNo.GerenciadorRep.Bi.Entidade;
using Estados = BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina.MaquinaUtils.Estados;
using Servico = BrimeNo.GerenciadorRep.Bi.Dominio.DriverRepService.DriverRepService;

namespace DriverRep.Tests
{
    /// <summary>
    /// The Driver Rep service started as mono-service starts it (OnStart's steps: the database, the
    /// lists a stop cut off, the HR link from the table Senior, the worker, the log maintenance) against the
    /// HR stand-in (device 960001, CNPJ 96.*) and the REP stand-in (a REP Plus, firmware 5.2, Cama
    /// reader), once for the class. When the worker has loaded the REP it is stopped, and the tests
    /// run the service's own Maquina pass after pass with its waits rewound. The HR link stays up
    /// until the class ends (the service ends the process when it drops while connected).
    /// </summary>
    public sealed class ServicoRodando : IDisposable
    {
        /// <summary>
        /// HR device number of the REP under test; the REP line given to ServidorSenior, the list
        /// and time commands and the event pattern in Eventos all use it.
        /// </summary>
        public const int Dispositivo = 960001;
        /// <summary>
        /// Semicolon-separated employee lines for Lista; EmpregadosNoRep later returns each one's
        /// fourth field, so ListaNova expects 96000000340 and 96000000421 from Carla and Davi.
        /// Carla's third field is empty.
        /// </summary>
        public const string Ana = "9601;Ana Servico;96000000013;96000000189;9601:1\n";
        public const string Bruno = "9602;Bruno Servico;96000000021;96000000260;9602:1\n";
        public const string Carla = "9603;Carla Servico;;96000000340;9603:1\n";
        public const string Davi = "9604;Davi Servico;96000000030;96000000421;9604:1\n";
        public const string EvaPisInvalido = "9605;Eva Servico;96000000049;96000000502;9605:1\n";

        /// <summary>
        /// OnStart's steps after its first line, which logs the entry assembly's version (a test
        /// host has none, and OnStart then skips the rest); OnStop as it is.
        /// </summary>
        private sealed class ServicoDeTeste : Servico
        {
            private void Passo(string metodo)
            {
                // Calls a private, parameterless instance method of the service by name. A wrong
                // name makes GetMethod return null and fails here with NullReferenceException. An
                // exception thrown by the step arrives wrapped in TargetInvocationException.
                typeof(Servico).GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            }

            public void Iniciar()
            {
                Passo("TestarBanco");
                // Set between the database check and the update check, as the steps run here.
                Ent.RegistrySingleton.GetInstance().PINGINATIVO = 1;
                AtualizadorBI.VerificaAtualizacaoDriverSenior();
                Passo("ZerarProcessandoListaInicializacao");
                Passo("IniciarComunicacaoSenior");
                Passo("ConfiguracaoInicialServico");
                ManutencaoLogs.Iniciar(new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOG") });
            }

            /// <summary>
            /// Exposes the protected OnStop so the fixture's Dispose can stop the service.
            /// </summary>
            public void Parar() { OnStop(); }
        }

        /// <summary>
        /// The REP process; Dispose kills it and waits for it to exit.
        /// </summary>
        public readonly Process Rep;
        /// <summary>
        /// A free port shared by the REP process arguments, every ClienteRep and every operator
        /// command, so they all reach the same REP.
        /// </summary>
        public readonly int PortaRep;
        public readonly ServidorSenior Servidor;
        public readonly Maquina Maquina;
        public readonly int RepId, RepInterrompido;
        /// <summary>
        /// Kept as a value instead of asserted, so a slow worker fails one test (Inicio) instead of
        /// the fixture constructor.
        /// </summary>
        public readonly bool WorkerCarregouORep;
        private readonly ServicoDeTeste servico;

        public ServicoRodando()
        {
            // Removes rows left in the 96 range by an earlier run before anything is registered
            // again.
            ConexaoMeldaLix.Limpar(96);
            PortaRep = TarefasConfigTests.PortaLivre();
            Rep = TarefasConfigTests.IniciarSimulador(PortaRep + " 13 5.2 1 3");
            // The device line the HR server hands out for the REP. Its -180 offset is the -3 hours
            // the Configuracao and Hora tests expect, and TIPO/PORTA/VERSAOFIRMWARE point it at
            // the REP process on PortaRep.
            Servidor = new ServidorSenior(Dispositivo + ";REP Servico;127.0.0.1;-180;96000000000100;;123456789012;Empresa Servico;Matriz;9601;4;8;TIPO=13,PORTA="
                + PortaRep + ",VERSAOFIRMWARE=5.2\n", 0);
            try
            {
                string certificado = Path.GetTempFileName();
                File.WriteAllText(certificado, "certificado teste");
                // DriverID 9 is the value the Inicio test looks for in the M01_01 login line. The
                // certificate path must name an existing file, so a temporary one is written
                // first.
                DbTests.Executar("UPDATE Senior SET InterfaceHabilitada = true, IP = '127.0.0.1', Porta = " + Servidor.Porta + ", DriverID = 9, CaminhoCer = '"
                    + certificado + "'; UPDATE ColetaAutomatica SET VerificarStatusPapel = true, TempoEnvioStatusPapel = 10");
                // A list the last stop cut off, and a send left in the transient table.
                RepInterrompido = TarefasConfigTests.Cadastrar(960002, 3, TarefasConfigTests.PortaLivre(), 0, 0).RepId;
                // Sets all three flags to true so the Inicio test can see startup reset them to
                // false.
                DbTests.Executar("UPDATE RepBase SET ProcessandoLista = true, RepAtualizado = true, Sincronizado = true WHERE RepId = " + RepInterrompido);
                new EnvioREP().InserirEnvioREP(new Ent.EnvioRep { Rep = RepInterrompido, TipoRegistro = 1 });
                // As in a new process: no REP loaded, no device list yet.
                Maquina.dicRepsDominio.Clear();
                Maquina.LstProcesso.Clear();
                // Runs after the static Maquina collections are cleared, so the service starts
                // with nothing cached.
                ConexaoMeldaLix.NovoProcesso();

                servico = new ServicoDeTeste();
                servico.Iniciar();
                // The service keeps its Maquina in a private field; the tests read it to run
                // passes themselves.
                Maquina = (Maquina)typeof(Servico).GetField("maquina", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(servico);
                // Waits up to 10 s for the worker to put the REP in the static dictionary keyed by
                // its database id.
                WorkerCarregouORep = Esperar(() => Maquina.dicRepsDominio.ContainsKey(ConexaoMeldaLix.RepId(Dispositivo)), 10);
                RepId = ConexaoMeldaLix.RepId(Dispositivo);
                // Clearing the private executando flag stops the worker loop. The 2.5 s sleep
                // gives it time to leave its pass, so only the tests call Maquina.Processar from
                // here on.
                typeof(Servico).GetField("executando", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(servico, false);
                Thread.Sleep(2500);
                // Every test starts from the Ana and Bruno list, acknowledged by the driver.
                Lista(Ana + Bruno);
            }
            catch
            {
                // A constructor that throws leaves no object for xUnit to dispose, so the cleanup
                // runs here before the exception is rethrown.
                Dispose();
                throw;
            }
        }

        public RepUtilizado R
        {
            // Throws KeyNotFoundException when the worker never loaded the REP.
            get { return Maquina.dicRepsDominio[RepId]; }
        }

        public ClienteRep Cliente()
        {
            return new ClienteRep("127.0.0.1", PortaRep);
        }

        /// <summary>
        /// An operator command of the REP stand-in for the REP.
        /// </summary>
        public string Operar(string comando, string argumento = "")
        {
            // Builds "command port argument"; Trim drops the trailing space when there is no
            // argument, e.g. Operar("iniciar") sends "iniciar" plus the port.
            return TarefasConfigTests.Operar(Rep, (comando + " " + PortaRep + " " + argumento).Trim());
        }

        public static bool Esperar(Func<bool> condicao, int segundos)
        {
            DateTime fim = DateTime.Now.AddSeconds(segundos);
            // Polls every 50 ms. The condition is evaluated once more after the deadline, so the
            // result always reflects the last state.
            while (!condicao() && DateTime.Now < fim)
            {
                Thread.Sleep(50);
            }
            return condicao();
        }

        /// <summary>
        /// Runs the service's passes until the condition holds; the waits to connect and to
        /// validate the CPF are taken as elapsed half a second after the REP's last stamp.
        /// </summary>
        public bool Passar(Func<bool> condicao, int segundos = 20)
        {
            DateTime fim = DateTime.Now.AddSeconds(segundos);
            // A do-while, so at least one pass runs even when the time is already up.
            do
            {
                // Only the connect and CPF-validation waits are cleared, and only after 0.5 s. The
                // REP is given that long to answer before the next pass retries instead of waiting
                // out the service's delay.
                if ((R.EstadoAtual == Estados.EstadoConectar || R.EstadoAtual == Estados.EstadoValidarCPF) && DateTime.Now.Subtract(R.Aguarda).TotalSeconds > 0.5)
                {
                    R.Aguarda = DateTime.MinValue;
                }
                Maquina.Processar();
                if (condicao())
                {
                    return true;
                }
                // 20 ms between passes. A condition of () => false simply runs passes for the
                // whole time, which the tests use to catch late duplicates.
                Thread.Sleep(20);
            }
            while (DateTime.Now < fim);
            return false;
        }

        /// <summary>
        /// The REP online, synchronised and idle.
        /// </summary>
        public void Pronto()
        {
            Operar("iniciar");
            // Online 2 is the online value: Rep_Parado expects 2 after restart and 3 while the REP
            // is stopped. Thirty seconds covers a full connect and synchronisation.
            Assert.True(Passar(() => R.EstadoAtual == Estados.EstadoProcessoAutomatico && R.TarefaAbstrata.Count == 0 && R.RepEnt.RepAtualizado
                && R.RepEnt.Online == 2, 30));
        }

        /// <summary>
        /// The HR server sends the REP this employee list and the driver ACKs it.
        /// </summary>
        public void Lista(string empregados)
        {
            string arquivo = Path.GetTempFileName();
            File.WriteAllText(arquivo, empregados);
            // Log lines already present are skipped, so only the reply to this list counts.
            int antes = Servidor.Linhas;
            Servidor.Comando("list " + Dispositivo + " " + arquivo);
            // The inner call captures n from the 5/32 message; the outer call expects the M00_00
            // line with that same n, pairing the acknowledgement with this list.
            Servidor.Linha("<- n=" + Servidor.Linha(@"-> n=(\d+) 5/32 ", antes).Groups[1].Value + " 0/0 M00_00", antes);
        }

        /// <summary>
        /// The device events (M03_04) the HR server got for the REP from log line antes on.
        /// </summary>
        public int Eventos(int antes, int evento)
        {
            // The regex is anchored at the end, so evento 3 does not also match a line ending in
            // evento 30.
            return Servidor.Log.Skip(antes).Count(l => Regex.IsMatch(l, @"M03_04 .*dispositivo " + Dispositivo + " .*evento " + evento + "$"));
        }

        public string Coluna(string colunas)
        {
            // Joins the given columns with '|', e.g. "RepAtualizado::text, Sincronizado::text"
            // gives "true|true".
            return ConexaoMeldaLix.Texto("SELECT concat_ws('|', " + colunas + ") FROM RepBase WHERE RepId = " + RepId);
        }

        public void Dispose()
        {
            // Cleared before OnStop, since the service ends the process when the HR link drops
            // while this flag is set.
            GerenciadorMeldaLix.getInstance().Conectado = false;
            if (servico != null)
            {
                servico.Parar();
            }
            Servidor.Dispose();
            Rep.Kill();
            Rep.WaitForExit();
            Maquina.dicRepsDominio.Clear();
            // Drops the AFD table of every REP whose HR id is between 960000 and 969999, removes
            // their queued templates and turns the paper check off again.
            DbTests.Executar("DO $$ DECLARE t text; BEGIN FOR t IN SELECT nomeTabela FROM RepAFD WHERE repID IN (SELECT RepId FROM RepBase WHERE RepIdSenior"
                + " BETWEEN 960000 AND 969999) LOOP EXECUTE 'DROP TABLE IF EXISTS ' || t; END LOOP; END $$;"
                + " DELETE FROM TemplatesEnvioRep WHERE Rep IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 960000 AND 969999);"
                + " UPDATE ColetaAutomatica SET VerificarStatusPapel = false, TempoEnvioStatusPapel = 10");
            ConexaoMeldaLix.Limpar(96);
            DbTests.RestaurarSenior();
        }
    }

    /// <summary>
    /// The shared xUnit collection keeps these tests from running in parallel with the other
    /// database test classes.
    /// </summary>
    [Collection("BancoDeDados")]
    public class ServicoTests : IClassFixture<ServicoRodando>
    {
        private readonly ServicoRodando f;

        public ServicoTests(ServicoRodando servico)
        {
            f = servico;
        }

        private string[] EmpregadosNoRep()
        {
            // Read from the REP itself and sorted, so comparisons do not depend on its order.
            return f.Cliente().LerEmpregados().Select(e => e.Identificador).OrderBy(i => i).ToArray();
        }

        [Fact]
        public void Inicio_RetomaListasInterrompidasLimpaOsEnviosEConectaAoRh()
        {
            Assert.True(f.WorkerCarregouORep);
            // Driver 9 comes from the DriverID written to the Senior table by the fixture.
            f.Servidor.Linha(@"<- n=1 1/1 M01_01 .*driver 9");
            Assert.True(GerenciadorMeldaLix.getInstance().Conectado);
            // Startup must reset the flags of a REP whose list processing was cut off and empty
            // its pending sends.
            Assert.Equal("false|false|false", ConexaoMeldaLix.Texto("SELECT concat_ws('|', ProcessandoLista::text, RepAtualizado::text, Sincronizado::text) FROM RepBase"
                + " WHERE RepId = " + f.RepInterrompido));
            Assert.Equal("0", ConexaoMeldaLix.Texto("SELECT count(*) FROM EnvioRep WHERE Rep = " + f.RepInterrompido));
        }

        [Fact]
        public void Rep_ParadoFicaOfflineEVoltaOnline_ORhRecebeOsEventos()
        {
            f.Pronto();
            int antes = f.Servidor.Linhas;
            try
            {
                f.Operar("parar");
                // Clears the wait so the next pass notices the stopped REP at once.
                f.R.Aguarda = DateTime.MinValue;
                // Exactly one offline event (3) is expected, not one per pass; event 2 marks the
                // return online.
                Assert.True(f.Passar(() => f.Eventos(antes, 3) == 1 && f.Coluna("Online") == "3"));
                f.Operar("iniciar");
                Assert.True(f.Passar(() => f.Eventos(antes, 2) == 1 && f.Coluna("Online") == "2"));
            }
            finally
            {
                // Restarts the REP even after a failed assertion, since later tests share it.
                f.Operar("iniciar");
            }
        }

        [Fact]
        public void Configuracao_OEmpregadorEOsEmpregadosDoGrupoChegamAoRepQueFicaSincronizado()
        {
            f.Pronto();
            // Both the database and the in-memory entity are marked out of date, because the
            // passes read RepEnt.
            DbTests.Executar("UPDATE RepBase SET RepAtualizado = false, Sincronizado = false WHERE RepId = " + f.RepId);
            f.R.RepEnt.RepAtualizado = false;
            Assert.True(f.Passar(() => f.R.RepEnt.RepAtualizado && f.R.TarefaAbstrata.Count == 0));

            Assert.Equal("true|true", f.Coluna("RepAtualizado::text, Sincronizado::text"));
            Dictionary<string, string> estado = f.Cliente().LerEstado();
            // The REP's time zone comes from the -180 minutes of the device line: -180 / 60 = -3.
            Assert.Equal(new[] { "96000000000100", "Empresa Servico", "-3" }, new[] { estado["documento"], estado["razaoSocial"], estado["fuso"] });
            Assert.Equal(ConexaoMeldaLix.Texto("SELECT string_agg(e.Nome, ',' ORDER BY e.Nome) FROM GrupoRepXempregados g JOIN Empregado e"
                + " ON e.EmpregadoId = g.empregadoId WHERE g.grupoID = (SELECT grupoId FROM RepBase WHERE RepId = " + f.RepId + ")"),
                string.Join(",", f.Cliente().LerEmpregados().Select(e => e.Nome).OrderBy(n => n)));
        }

        [Fact]
        public void Hora_ORhAcertaORelogioDoRep()
        {
            f.Pronto();
            ClienteRep cliente = f.Cliente();
            cliente.AjustarRelogio(new DateTime(2020, 1, 1));
            f.Servidor.Comando("time " + ServicoRodando.Dispositivo);
            // Within one minute of UTC-3, the REP's -180-minute offset, after the clock was moved
            // back.
            Assert.True(f.Passar(() => Math.Abs((cliente.LerRelogio() - DateTime.UtcNow.AddHours(-3)).TotalMinutes) < 1));
        }

        [Fact]
        public void Marcacoes_ColetadasGuardadasEEnviadasAoRhCadaUmaUmaVez()
        {
            f.Pronto();
            int[] nsrs = { 0, 0 };
            for (int i = 0; i < 2; i++)
            {
                // The operator answer is "OK NSR n"; stripping the prefix leaves the number.
                nsrs[i] = int.Parse(f.Operar("marcar", EmpregadosNoRep()[0]).Replace("OK NSR ", ""));
            }
            int antes = f.Servidor.Linhas;
            // Matches the M02_01 send of one record by its NSR padded to nine digits, e.g. 42 as
            // 000000042.
            Func<int, string[]> enviadas = nsr => f.Servidor.Log.Skip(antes).Where(l => l.Contains(" 2/1 M02_01 ") && l.Contains(" nsr " + nsr.ToString("D9") + " ")).ToArray();
            f.R.AguardaColeta = DateTime.MinValue;
            Assert.True(f.Passar(() => nsrs.All(n => enviadas(n).Length > 0) && f.R.EstadoAtual == Estados.EstadoProcessoAutomatico));
            // A further second of passes would show a second send of either record.
            f.Passar(() => false, 1);

            foreach (int nsr in nsrs)
            {
                // Single fails if the record went out more than once; the R00_00 reply must carry
                // that send's n exactly once.
                string n = Regex.Match(enviadas(nsr).Single(), @"n=(\d+)").Groups[1].Value;
                Assert.Single(f.Servidor.Log.Skip(antes), l => l.Contains("-> n=" + n + " 0/0 R00_00"));
            }
            // Both records must end up in the REP's AFD table as type '3' and flagged as sent to
            // HR.
            Assert.True(f.Passar(() => ConexaoMeldaLix.Texto("SELECT count(*) FROM " + RepAFD.NomeTabela(f.RepId) + " WHERE EnviadoSenior"
                + " AND tipoRegistro = '3' AND NSR IN (" + nsrs[0] + ", " + nsrs[1] + ")") == "2"));
        }

        [Fact]
        public void ListaNova_RecarregaOsEmpregadosDoRep()
        {
            f.Pronto();
            // Eva's PIS fails its check digit and is not 12 digits long, so the list rejects her.
            f.Lista(ServicoRodando.Carla + ServicoRodando.Davi + ServicoRodando.EvaPisInvalido);
            // Ana and Bruno from the starting list must be gone from the REP, not just joined by
            // the new employees.
            Assert.True(f.Passar(() => f.R.RepEnt.RepAtualizado && f.R.TarefaAbstrata.Count == 0
                && EmpregadosNoRep().SequenceEqual(new[] { "96000000340", "96000000421" }), 30));
        }

        [Fact]
        public void Papel_AFaltaDePapelChegaAoRhComoEvento()
        {
            f.Pronto();
            try
            {
                // The first reading stores the status; the next one compares with it.
                f.R.AguardaPapel = DateTime.MinValue;
                // Waits until the first reading has set AguardaPapel, so the SEM_PAPEL reading is
                // compared with it.
                Assert.True(f.Passar(() => f.R.AguardaPapel > DateTime.MinValue && f.R.TarefaAbstrata.Count == 0));
                f.Operar("papel", "SEM_PAPEL");
                int antes = f.Servidor.Linhas;
                f.R.AguardaPapel = DateTime.MinValue;
                // Event 7 is the paper event the HR server must see once.
                Assert.True(f.Passar(() => f.Eventos(antes, 7) == 1));
            }
            finally
            {
                // Puts the paper back so later paper readings see no change.
                f.Operar("papel", "OK");
            }
        }

        /// <summary>
        /// The REP has firmware 5.2: a queued template row goes to it under the employee's CPF, as
        /// its employees do. An HR template insert (M05_36: technology 4, two templates of four
        /// bytes) goes whole, under the CPF of the employer's first employee, which its handler takes,
        /// and an HR template delete (M05_37) for the same device takes it off the REP.
        /// </summary>
        [Fact]
        public void Templates_DaFilaEDoRhVaoParaORep()
        {
            f.Pronto();
            string[] empregado = ConexaoMeldaLix.Texto("SELECT concat_ws('|', e.EmpregadoId, e.EmpregadorId, ltrim(e.Cpf, '0')) FROM GrupoRepXempregados g"
                + " JOIN Empregado e ON e.EmpregadoId = g.empregadoId WHERE g.grupoID = (SELECT grupoId FROM RepBase WHERE RepId = " + f.RepId + ")"
                + " AND ltrim(e.Cpf, '0') <> '' LIMIT 1").Split('|');
            // Leading zeros were trimmed in SQL and are restored, e.g. 12345 becomes 00000012345.
            string cpf = empregado[2].PadLeft(11, '0');
            new BrimeNo.GerenciadorRep.Da.EnvioRep().InserirTemplatesEnvioREPSenior(new Ent.EnvioTemplatesRep { Rep = f.RepId, empregadorID = int.Parse(empregado[1]),
                empregadoID = int.Parse(empregado[0]), Acao = "I", Template1 = "00000003A1B2C3", Template2 = "00000003D4E5F6" });
            ClienteRep cliente = f.Cliente();
            f.R.AguardaTemplate = DateTime.MinValue;
            Assert.True(f.Passar(() => cliente.ListarTemplates().Contains(cpf)));
            Assert.Equal(new[] { "00000003A1B2C3", "00000003D4E5F6" }, cliente.LerTemplates(cpf));
            // Once sent, the queued row must leave TemplatesEnvioRep.
            Assert.True(f.Passar(() => ConexaoMeldaLix.Texto("SELECT count(*) FROM TemplatesEnvioRep WHERE Rep = " + f.RepId) == "0", 5));
            // Removes the queued templates from the REP so the HR part starts without them.
            cliente.ExcluirTemplates(cpf);

            // From HR (M05_36, then M05_37 for the same device): the first employee's templates,
            // under the id the REP has for that employee on firmware 5, its CPF.
            cpf = ConexaoMeldaLix.Texto("SELECT ltrim(Cpf, '0') FROM Empregado WHERE EmpregadorId = " + empregado[1] + " ORDER BY Nome LIMIT 1").PadLeft(11, '0');
            // Eight hex digits: 960001 is 000EA601.
            string dispositivo = ServicoRodando.Dispositivo.ToString("X8");
            f.Servidor.Comando("raw 5 36 00" + dispositivo + "00000001" + "01" + "040002" + "0004A1B2C3D4" + "0004E5F60718");
            // Esperar, not Passar: no service pass runs here, since the HR message's handler
            // writes to the REP itself.
            Assert.True(ServicoRodando.Esperar(() => cliente.ListarTemplates().Contains(cpf), 10));
            Assert.Equal(new[] { "A1B2C3D4", "E5F60718" }, cliente.LerTemplates(cpf));
            f.Servidor.Comando("raw 5 37 " + dispositivo + "00000001" + "00");
            // The delete is queued as one row in TemplatesEnvioRep, and the next template pass
            // removes the CPF from the REP.
            Assert.True(f.Passar(() => ConexaoMeldaLix.Texto("SELECT count(*) FROM TemplatesEnvioRep WHERE Rep = " + f.RepId) == "1", 10));
            f.R.AguardaTemplate = DateTime.MinValue;
            Assert.True(f.Passar(() => !cliente.ListarTemplates().Contains(cpf)));
        }

        /// <summary>
        /// A log folder of the service dias days old.
        /// </summary>
        private static string PastaDeLog(int dias)
        {
            // A folder named yyyyMMdd for the day dias days back, holding one
            // LOG_dd.MM_comunic.txt file.
            string pasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOG", DateTime.Today.AddDays(-dias).ToString("yyyyMMdd"));
            Directory.CreateDirectory(pasta);
            File.WriteAllText(Path.Combine(pasta, "LOG_" + DateTime.Today.AddDays(-dias).ToString("dd.MM") + "_comunic.txt"), "log de " + dias + " dias");
            return pasta;
        }

        private static string Zip(string pasta)
        {
            // The zip sits inside the folder and takes the folder's name, as LOG_<folder>.zip.
            return Path.Combine(pasta, "LOG_" + Path.GetFileName(pasta) + ".zip");
        }

        [Fact]
        public void RepPerdido_ATarefaQueFalhaContaUmaTentativaSemTirarAProxima_NaQuintaORepVoltaAConectar()
        {
            f.Pronto();
            RepUtilizado rep = f.R;
            Tarefas tarefas = new Tarefas();
            try
            {
                f.Operar("parar");
                // Reading the REP's templates, then its paper.
                new EnvioREP().InserirEnvioREP(new Ent.EnvioRep { Rep = f.RepId, TipoRegistro = 4, AcaoTemplate = "A", empregadorID = rep.RepEnt.EmpregadorId });
                tarefas.PrepararTarefas(rep);
                tarefas.PrepararVerificarStatusPapel(rep);
                Assert.Equal(2, rep.TarefaAbstrata.Count);
                rep.EstadoAtual = Estados.EstadoExecutarTarefas;

                tarefas.ExecutarTarefas(rep);
                // The first failure counts one attempt, and the paper task behind it stays queued.
                Assert.True(ServicoRodando.Esperar(() => rep.Tentativas == 1, 10));
                // Gives any late change time to show before the state is checked.
                Thread.Sleep(200);
                Assert.Equal(TIPO_TAREFA.STATUS_IMPRESSORA, rep.TarefaAbstrata.Single().TipoTarefa);
                Assert.Equal(Estados.EstadoExecutarTarefas, rep.EstadoAtual);

                // Four attempts already made, so the next failure is the fifth.
                rep.Tentativas = 4;
                tarefas.ExecutarTarefas(rep);
                Assert.True(ServicoRodando.Esperar(() => rep.Tentativas == 5 && rep.TarefaAbstrata.Count == 0, 10));
                // On the fifth failure the task list is emptied and the REP goes back to
                // connecting.
                Assert.Equal(Estados.EstadoConectar, rep.EstadoAtual);

                // Offline is stored and sent to the HR server once, however often the REP is tried.
                int antes = f.Servidor.Linhas;
                Assert.True(f.Passar(() => f.Coluna("Online") == "3"));
                f.Passar(() => false, 1);
                // After a second of extra passes there is still one offline event, not one per
                // retry.
                Assert.Equal(1, f.Eventos(antes, 3));
                Assert.Equal(Estados.EstadoConectar, f.R.EstadoAtual);
            }
            finally
            {
                f.Operar("iniciar");
                // Clears what the failure left and resets the count so later tests start at zero.
                rep.TarefaAbstrata.Clear();
                rep.Tentativas = 0;
            }
        }

        [Fact]
        public void TarefaParada_MaisDe30MinutosSemProgressoECancelada()
        {
            f.Pronto();
            RepUtilizado rep = f.R;
            Tarefas tarefas = new Tarefas();
            int nsrInicial = rep.RepEnt.NsrInicial;
            try
            {
                // Three paper tasks, all running and created 31 minutes ago.
                for (int i = 0; i < 3; i++)
                {
                    tarefas.PrepararVerificarStatusPapel(rep);
                    rep.TarefaAbstrata[i].StatusProcesso = STATUS_PROCESSO_TAREFA.EXECUTANDO;
                    rep.TarefaAbstrata[i].DataCriacao = DateTime.Now.AddMinutes(-31);
                }
                // Task 1 has no progress date, so only its 31-minute-old creation counts. Task 2's
                // progress is 29 minutes old, under the 30-minute limit.
                TarefaAbstrata semProgresso = rep.TarefaAbstrata[1], comProgresso = rep.TarefaAbstrata[2];
                rep.TarefaAbstrata[0].DataUltimoProgresso = DateTime.Now.AddMinutes(-31);
                comProgresso.DataUltimoProgresso = DateTime.Now.AddMinutes(-29);

                // The last progress counts, else the creation.
                tarefas.ExecutarTarefas(rep);
                // Each call removes one stale task: task 0 first, then the task with no progress;
                // the task with recent progress stays.
                Assert.Same(semProgresso, rep.TarefaAbstrata[0]);
                tarefas.ExecutarTarefas(rep);
                Assert.Same(comProgresso, rep.TarefaAbstrata.Single());
                tarefas.ExecutarTarefas(rep);
                Assert.Same(comProgresso, rep.TarefaAbstrata.Single());

                // A REP Plus employee update that has just started counts from its creation.
                rep.TarefaAbstrata.Clear();
                tarefas.PrepararAtualizacaoEmpregados(rep);
                rep.TarefaAbstrata[0].StatusProcesso = STATUS_PROCESSO_TAREFA.EXECUTANDO;
                tarefas.ExecutarTarefas(rep);
                Assert.Single(rep.TarefaAbstrata);

                // The starting-NSR fetch is queued once, however many passes ask for it.
                rep.TarefaAbstrata.Clear();
                // NsrInicial above UltimoNSR makes a starting-NSR fetch necessary.
                rep.RepEnt.NsrInicial = rep.RepEnt.UltimoNSR + 10;
                Assert.True(tarefas.VerificarColetaNSRInicial(rep));
                tarefas.VerificarColetaNSRInicial(rep);
                Assert.Single(rep.TarefaAbstrata);
            }
            finally
            {
                rep.TarefaAbstrata.Clear();
                // The starting NSR is restored even on failure, since RepEnt is shared.
                rep.RepEnt.NsrInicial = nsrInicial;
            }
        }

        [Fact]
        public void ListaDoRhDuranteOEnvio_ORepContinuaDesatualizado()
        {
            f.Pronto();
            DbTests.Executar("UPDATE RepBase SET RepAtualizado = false WHERE RepId = " + f.RepId);
            f.R.RepEnt.RepAtualizado = false;
            // ToArray copies the task list before it is searched.
            Assert.True(f.Passar(() => f.R.TarefaAbstrata.ToArray().Any(t => t is GerenciadorConfigEmpregadosRepPlus)));

            // A list for the REP is being stored when the HR server sends the next command.
            DbTests.Executar("UPDATE RepBase SET ProcessandoLista = true WHERE RepId = " + f.RepId);
            bool livre = true;
            // With ProcessandoLista set, RecebendoComando clears livre and flags every queued task
            // as having had a list arrive during it.
            Assert.True(GerenciadorMeldaLix.getInstance().RecebendoComando(f.RepId, ref livre));
            Assert.False(livre);
            Assert.True(f.R.TarefaAbstrata.ToArray().All(t => t.ListaRecebidaDuranteTarefa));
            DbTests.Executar("UPDATE RepBase SET ProcessandoLista = false WHERE RepId = " + f.RepId);

            Assert.True(f.Passar(() => !f.R.TarefaAbstrata.ToArray().Any(t => t is GerenciadorConfigEmpregadosRepPlus)));
            // The flagged update finishes but does not mark the REP up to date in memory or in the
            // database, since a newer list arrived.
            Assert.False(f.R.RepEnt.RepAtualizado);
            Assert.Equal("false", f.Coluna("RepAtualizado::text"));
        }

        [Fact]
        public void ManutencaoLogs_ZipaAPartirDe2DiasEExcluiDepoisDe90()
        {
            string[] pastas = { PastaDeLog(1), PastaDeLog(2), PastaDeLog(90), PastaDeLog(91) };
            try
            {
                string raiz = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOG");
                ManutencaoLogs.Executar(new[] { raiz }, false);
                // Per folder, 1, 2, 90 and 91 days old: the 1-day folder keeps its text file, the
                // 2- and 90-day ones hold a single file, and the 91-day folder is gone.
                Assert.Equal(new[] { 1, 1, 1, 0 }, pastas.Select(p => Directory.Exists(p) ? Directory.GetFiles(p).Length : 0));
                Assert.EndsWith("_comunic.txt", Directory.GetFiles(pastas[0]).Single());
                Assert.True(File.Exists(Zip(pastas[1])) && File.Exists(Zip(pastas[2])));

                // A batch zip goes by its own date.
                Directory.CreateDirectory(pastas[3]);
                // The zip is a copy of the 90-day one, renamed after the 91-day folder; it is
                // deleted with that folder while the 90-day zip stays.
                File.Copy(Zip(pastas[2]), Zip(pastas[3]));
                ManutencaoLogs.Executar(new[] { raiz }, false);
                Assert.True(File.Exists(Zip(pastas[2])) && !Directory.Exists(pastas[3]));
            }
            finally
            {
                foreach (string p in pastas.Where(Directory.Exists))
                {
                    // Removes the test folders recursively, zips included, even after a failure.
                    Directory.Delete(p, true);
                }
            }
        }
    }
}
