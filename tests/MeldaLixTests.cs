using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.MeldaLix;
using Xunit;
using Ent = BrimeNo.GerenciadorRep.Bi.Entidade;

namespace DriverRep.Tests
{
    /// <summary>
    /// GerenciadorMeldaLix started as the service starts it (IniciarComunicacao with the settings of
    /// the table Senior, the service's handlers of its events) against the HR stand-in, once for
    /// the class: the manager ends the process when its link drops while connected, so the
    /// stand-in stays up until the class ends and the manager is marked disconnected first. The
    /// HR devices are 970001 (CNPJ 97.*) and 970002 (CPF 970.*).
    /// </summary>
    public sealed class ConexaoMeldaLix : IDisposable
    {
        /// <summary>
        /// One device-list line per REP, read back by the tests as description, IP, CNPJ or CPF
        /// digits, company name and place, reader id and TIPO/PORTA. For example, TIPO=13 becomes
        /// TerminalId 13 and PORTA=3001 the configured port.
        /// </summary>
        public const string RepCnpj = "970001;REP MeldaLix;127.0.0.1;-180;97000000000100;;123456789012;Empresa MeldaLix;Matriz;9701;1;0;TIPO=13,PORTA=3001\n";
        public const string RepCpf = "970002;REP Pessoa;127.0.0.1;-180;;97000000001;123456789012;Pessoa MeldaLix;Casa;9702;2;0;TIPO=3,PORTA=3002\n";

        public readonly ServidorSenior Servidor;
        /// <summary>
        /// getInstance returns the process-wide manager, so its state outlives any one fixture;
        /// NovoProcesso resets the part that matters.
        /// </summary>
        public readonly GerenciadorMeldaLix Gerenciador = GerenciadorMeldaLix.getInstance();
        /// <summary>
        /// The handler and the tests both lock this list, since the event can fire while a test
        /// reads or clears it.
        /// </summary>
        public readonly List<int> Sincronizados = new List<int>();
        /// <summary>
        /// Tests compare against a value read before their trigger, because the fixture, and so
        /// this count, is shared by every test.
        /// </summary>
        public int SeniorOff;
        /// <summary>
        /// What the service answers when a command reaches a REP: in its REP list and idle.
        /// </summary>
        public bool RepNoServico = true;

        public ConexaoMeldaLix()
        {
            // Removes leftovers of an aborted run before the server and manager start, so the
            // first device list creates fresh rows.
            Limpar();
            Servidor = new ServidorSenior(RepCnpj + RepCpf, 0);
            try
            {
                Conectar();
            }
            catch
            {
                // If construction fails, nobody gets the object to dispose, so it stops the server
                // and cleans the database itself before rethrowing.
                Dispose();
                throw;
            }
        }

        private void Conectar()
        {
            // The certificate only has to exist; its 17 ASCII bytes are what the authentication
            // test expects to see reported.
            string certificado = Path.GetTempFileName();
            File.WriteAllText(certificado, "certificado teste");
            DbTests.Executar("UPDATE Senior SET InterfaceHabilitada = true, IP = '127.0.0.1', Porta = " + Servidor.Porta
                + ", DriverID = 9, CaminhoCer = '" + certificado + "'");

            // Must come before IniciarComunicacao: a manager that already authenticated in this
            // process would not ask for the devices, and the wait below would not see the request.
            NovoProcesso();
            ExecutorEventos eventos = Gerenciador.EventoSenior;
            // The handlers set their ref flags from RepNoServico, so one field switches every
            // command between a REP that is listed, online and free and one that is not.
            eventos.RecebendoComando += (ref bool online, int repId, ref bool livre) => { online = RepNoServico; livre = RepNoServico; };
            eventos.AtualizandoEmpregado += (ref bool online, int repId) => { online = RepNoServico; };
            eventos.EnviarSincronizacaoEquipamento += repId => { lock (Sincronizados) Sincronizados.Add(repId); };
            eventos.SeniorOFF += () => Interlocked.Increment(ref SeniorOff);
            Assert.True(Gerenciador.IniciarComunicacao());
            // Takes the number n of the R00_04 device request and waits for "n 0/0 M00_00", so the
            // fixture is ready only once the first device list was accepted.
            Servidor.Linha(@"<- n=" + Servidor.Linha(@"-> n=(\d+) 0/4 R00_04").Groups[1].Value + " 0/0 M00_00");
        }

        /// <summary>
        /// The HR link manager as in a new process (it asks for the devices only on the first
        /// authentication of a process), for a fixture that connects it again.
        /// </summary>
        internal static void NovoProcesso()
        {
            GerenciadorMeldaLix gerenciador = GerenciadorMeldaLix.getInstance();
            // Reflection looks the private field up by name; if it were renamed, GetField would
            // return null and SetValue would throw NullReferenceException.
            typeof(GerenciadorMeldaLix).GetField("comunicouComSenior", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(gerenciador, false);
            gerenciador.RecebeuEquipamentos = false;
        }

        /// <summary>
        /// Sends a command and waits for the driver's reply of the type/code given to it.
        /// </summary>
        public string Responder(string comando, string resposta)
        {
            // Takes the line count before the command, so both matches below are looked for only
            // in later lines, and an older reply with the same code cannot satisfy them.
            int antes = Servidor.Linhas;
            Servidor.Comando(comando);
            // The number n of the command's own log line ties it to its reply; n=12 makes the next
            // pattern "<- n=12 6/1 R06_01.*".
            string n = Servidor.Linha(@"-> n=(\d+) \d+/\d+ ", antes).Groups[1].Value;
            return Servidor.Linha(@"<- n=" + n + " " + resposta + ".*", antes).Value;
        }

        /// <summary>
        /// Has the HR server send the device list again (what the manager asks for once connected)
        /// and checks whether the driver accepted (ACK) that list.
        /// </summary>
        public void PedirDispositivos(string dispositivos, bool aceita)
        {
            File.WriteAllText(Servidor.ArquivoDispositivos, dispositivos);
            int antes = Servidor.Linhas;
            Gerenciador.SolicitarDispositivos();
            // Contains no regex metacharacters, so it works both as the Linha pattern and as the
            // substring for Contains.
            string ack = "<- n=" + Servidor.Linha(@"-> n=(\d+) 0/4 R00_04", antes).Groups[1].Value + " 0/0 M00_00";
            if (aceita)
            {
                Servidor.Linha(ack, antes);
            }
            else
            {
                // A refusal sends nothing, so its absence can only be checked after a wait.
                Thread.Sleep(1500);
                Assert.DoesNotContain(Servidor.Log.Skip(antes), l => l.Contains(ack));
            }
        }

        /// <summary>
        /// Waits (5 s) for the condition and returns it.
        /// </summary>
        public static bool Ate(Func<bool> condicao)
        {
            // Checks up to 50 times, 100 ms apart, about 5 s in all; the check after the loop
            // gives the result, so a condition that turns true during the final sleep still
            // counts.
            for (int i = 0; i < 50 && !condicao(); i++)
            {
                Thread.Sleep(100);
            }
            return condicao();
        }

        public static int RepId(int dispositivo)
        {
            // Gives 0 when no REP has that HR id; MAX picks the highest RepId if several do.
            return Convert.ToInt32(DbTests.Executar("SELECT COALESCE(MAX(RepId), 0) FROM RepBase WHERE RepIdSenior = " + dispositivo));
        }

        public static string Texto(string sql)
        {
            return Convert.ToString(DbTests.Executar(sql));
        }

        /// <summary>
        /// Deletes the REPs of HR ids faixa0000-faixa9999 and the employers of CNPJ faixa.* or CPF
        /// faixa0.*, with their rows.
        /// </summary>
        internal static void Limpar(int faixa = 97)
        {
            // With faixa 97 this matches RepIdSenior 970000 to 979999, and employers whose
            // formatted CNPJ starts with "97." or CPF with "970.".
            string reps = "(SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN " + faixa + "0000 AND " + faixa + "9999)";
            string empregadores = "(SELECT EmpregadorId FROM Empregador WHERE Cnpj LIKE '" + faixa + ".%' OR Cpf LIKE '" + faixa + "0.%')";
            // Rows reached only through another table (ConfiguracoesBio via ConfiguracaoGeral,
            // GrupoRepXempregados via GrupoRep) are deleted first, since afterwards the subquery
            // would find nothing; RepBase and Empregador go last.
            DbTests.Executar("DELETE FROM ConfiguracoesBio WHERE ConfiguracaoId IN (SELECT ConfiguracaoId FROM ConfiguracaoGeral WHERE RepId IN " + reps + ");"
                + " DELETE FROM ConfiguracaoGeral WHERE RepId IN " + reps + "; DELETE FROM StatusPapel WHERE RepId IN " + reps + ";"
                + " DELETE FROM LeitorDispositivo WHERE RepId IN " + reps + "; DELETE FROM RepBase WHERE RepId IN " + reps + ";"
                + " DELETE FROM GrupoRepXempregados WHERE grupoID IN (SELECT grupoID FROM GrupoRep WHERE empregadorId IN " + empregadores + ");"
                + " DELETE FROM GrupoRep WHERE empregadorId IN " + empregadores + "; DELETE FROM Empregado WHERE EmpregadorId IN " + empregadores + ";"
                + " DELETE FROM Empregador WHERE EmpregadorId IN " + empregadores);
        }

        public void Dispose()
        {
            Gerenciador.Conectado = false;
            Servidor.Dispose();
            // Runs after the server stops, so no further device list can bring the rows back.
            Limpar();
            DbTests.RestaurarSenior();
        }
    }

    /// <summary>
    /// The collection makes xUnit run these tests one at a time, never alongside other classes in
    /// BancoDeDados, since they share the database.
    /// </summary>
    [Collection("BancoDeDados")]
    public class MeldaLixTests : IClassFixture<ConexaoMeldaLix>
    {
        private readonly ConexaoMeldaLix c;

        public MeldaLixTests(ConexaoMeldaLix conexao)
        {
            c = conexao;
            // xUnit builds a new instance per test, so this undoes a test that took the REP off
            // the service.
            c.RepNoServico = true;
        }

        private static string Arquivo(string linhas)
        {
            // The list and employee commands carry this path, not the lines; the temporary files
            // are left in place.
            string arquivo = Path.GetTempFileName();
            File.WriteAllText(arquivo, linhas);
            return arquivo;
        }

        private static string Grupo(int repId)
        {
            // Lists the names of the employees in the REP's group, sorted and comma-joined, using
            // PostgreSQL's string_agg with ORDER BY.
            return ConexaoMeldaLix.Texto("SELECT string_agg(e.Nome, ',' ORDER BY e.Nome) FROM GrupoRepXempregados g JOIN Empregado e ON e.EmpregadoId = g.empregadoId"
                + " WHERE g.grupoID = (SELECT grupoId FROM RepBase WHERE RepId = " + repId + ")");
        }

        [Fact]
        public void Conexao_AutenticaComATabelaSeniorEPedeOsDispositivos()
        {
            // The authentication line must report the driver id and certificate size written by
            // Conectar.
            c.Servidor.Linha(@"<- n=1 1/1 M01_01 .*driver 9, certificado de 17 bytes");
            c.Servidor.Linha(@"<- n=\d+ 1/2 M01_02");
            Assert.True(c.Gerenciador.Conectado && c.Gerenciador.RecebeuEquipamentos);
        }

        [Fact]
        public void ListaDeDispositivos_CadastraRepEmpregadorELeitor_EDesativaQuemSaiDaLista()
        {
            // Both REPs are sent. The CNPJ digits 97000000000100 come back as 97.000.000/0001-00,
            // with Online 2, reader 9701 and port 3001.
            c.PedirDispositivos(ConexaoMeldaLix.RepCnpj + ConexaoMeldaLix.RepCpf, true);
            int rep = ConexaoMeldaLix.RepId(970001);
            Assert.Equal("REP MeldaLix|127.0.0.1|13|true|2|97.000.000/0001-00|Empresa MeldaLix|9701|3001", ConexaoMeldaLix.Texto(
                "SELECT concat_ws('|', r.Descricao, r.Ip, r.TerminalId, r.Ativo::text, r.Online, e.Cnpj, e.RazaoSocial, l.LeitorId, g.Porta) FROM RepBase r"
                + " JOIN Empregador e ON e.EmpregadorId = r.EmpregadorId JOIN LeitorDispositivo l ON l.RepId = r.RepId"
                + " JOIN ConfiguracaoGeral g ON g.RepId = r.RepId WHERE r.RepId = " + rep));
            Assert.Equal("970.000.000-01|true", ConexaoMeldaLix.Texto("SELECT concat_ws('|', e.Cpf, r.Ativo::text) FROM RepBase r"
                + " JOIN Empregador e ON e.EmpregadorId = r.EmpregadorId WHERE r.RepIdSenior = 970002"));

            // A list without 970002 keeps that REP's row but sets Ativo to false.
            c.PedirDispositivos(ConexaoMeldaLix.RepCnpj, true);
            Assert.Equal("true|false", ConexaoMeldaLix.Texto("SELECT string_agg(Ativo::text, '|' ORDER BY RepIdSenior) FROM RepBase"
                + " WHERE RepIdSenior IN (970001, 970002)"));
        }

        [Fact]
        public void ListaDeEmpregados_GuardaEmpregadosECartoesESincronizaORep()
        {
            int rep = ConexaoMeldaLix.RepId(970001);
            lock (c.Sincronizados)
            {
                c.Sincronizados.Clear();
            }
            // Each employee line reads id;name;PIS;CPF;cards, with every card as number:kind.
            // Maria's PIS 12345678900 is stored as 012345678900, card 1001:1 as CartaoBarras and
            // 5551001:2 as CartaoProx.
            c.Responder("list 970001 " + Arquivo("7001;Maria Souza;12345678900;52998224725;1001:1,5551001:2\n7002;Joao Lima;;11144477735;1002:1\n"),
                "0/0 M00_00");

            Assert.Equal("Joao Lima,Maria Souza", Grupo(rep));
            Assert.Equal("012345678900|52998224725|1001|5551001", ConexaoMeldaLix.Texto("SELECT concat_ws('|', Pis, Cpf, CartaoBarras, CartaoProx)"
                + " FROM Empregado WHERE Nome = 'Maria Souza' AND EmpregadorId = (SELECT EmpregadorId FROM RepBase WHERE RepId = " + rep + ")"));
            // The sync event may fire after the reply, so the test waits up to 5 s for it.
            Assert.True(ConexaoMeldaLix.Ate(() => { lock (c.Sincronizados) return c.Sincronizados.Contains(rep); }));
            Assert.Equal("False", ConexaoMeldaLix.Texto("SELECT ProcessandoLista FROM RepBase WHERE RepId = " + rep));
            Assert.False(SeniorEmpregado.ListaEmProcessamento(rep));
        }

        [Fact]
        public void Empresa_OComandoAlteraSuaLinha()
        {
            c.Responder("company 1 970001 97000000000200;;123456789012;Empresa Nova;Filial", "0/0 M00_00");
            // Puts back the fixture's company so later tests see Empresa MeldaLix; the assert
            // expects one row for each of the two CNPJs.
            c.Responder("company 1 970001 97000000000100;;123456789012;Empresa MeldaLix;Matriz", "0/0 M00_00");
            Assert.Equal("Empresa MeldaLix|Empresa Nova", ConexaoMeldaLix.Texto("SELECT string_agg(RazaoSocial, '|' ORDER BY RazaoSocial) FROM Empregador"
                + " WHERE Cnpj IN ('97.000.000/0001-00', '97.000.000/0002-00')"));
        }

        [Fact]
        public void Status_RespondeComOPapelGuardado()
        {
            DbTests.Executar("INSERT INTO StatusPapel (RepId, MsgImpressora1, MsgImpressora2) VALUES (" + ConexaoMeldaLix.RepId(970001) + ", 'Sem papel', 'OK')");
            // The reply text is built from the StatusPapel messages just inserted.
            Assert.Contains("Impressora 1: Sem papel; Impressora 2: OK;", c.Responder("status 970001", "6/1 R06_01"));
        }

        [Fact]
        public void Coleta_RespondeComAsMarcacoesGuardadasEEnviaUmaAUma()
        {
            int rep = ConexaoMeldaLix.RepId(970001);
            Ent.RepAFD afd = RepAFD.CriarRepAFD(rep, false);
            try
            {
                List<Ent.RegistroAFD> marcacoes = new List<Ent.RegistroAFD>();
                for (int nsr = 1; nsr <= 3; nsr++)
                {
                    // dtRegistro is yyMMddHHmm, so "2403050802" is 2024-03-05 08:02, which the
                    // M02_01 line reports with seconds and gmt 0.
                    marcacoes.Add(new Ent.RegistroAFD() { NSR = nsr, tipoRegistro = "3", dtRegistro = "240305080" + nsr, LeitorSenior = 9701,
                        dadosRegistro = "00000000" + nsr + "30503202408" + nsr.ToString("00") + "012345678903" });
                }
                new BrimeNo.GerenciadorRep.Da.RegistroAFD().InserirRegistrosAFD(afd, marcacoes);
                int antes = c.Servidor.Linhas;

                // The range 2 to 3 selects two of the three records; the reply counts 2 records
                // with 0 sent yet, and each is then sent on its own.
                Assert.Contains("registros 2 enviados 0", c.Responder("collect 970001 nsr 2 3", "6/9 R06_09"));
                foreach (string nsr in new[] { "2", "3" })
                {
                    string n = c.Servidor.Linha(@"<- n=(\d+) 2/1 M02_01 .*data 2024-03-05 08:0" + nsr + ":00 gmt 0 leitor 9701 nsr 00000000" + nsr, antes).Groups[1].Value;
                    // Waits for the 0/3 line that carries the same number as that record's line.
                    c.Servidor.Linha(@"<- n=" + n + " 0/3", antes);
                }
                string enviados = "SELECT string_agg(EnviadoSenior::text, ',' ORDER BY NSR) FROM " + afd.nomeTabela;
                // NSR 1 was outside the range and stays unsent.
                Assert.True(ConexaoMeldaLix.Ate(() => ConexaoMeldaLix.Texto(enviados) == "false,true,true"));
            }
            finally
            {
                // Drops the AFD table created for this test even when an assert fails.
                RepAFD.ExcluirTabelaREPAFD(afd);
            }
        }

        [Fact]
        public void Reautenticacao_DisparaSeniorOFF()
        {
            int antes = c.SeniorOff;
            c.Responder("reauth", "0/3");
            Assert.True(ConexaoMeldaLix.Ate(() => c.SeniorOff == antes + 1));
        }

        [Fact]
        public void ListaDeDispositivos_RecusaEmpresaSemCnpjNemCpfEIpInvalido()
        {
            // REP 970003 has neither CNPJ nor CPF: the list is still ACKed, but that REP is not
            // created.
            c.PedirDispositivos(ConexaoMeldaLix.RepCnpj + "970003;Sem Documento;127.0.0.1;-180;;;;Sem Doc;Casa;9703;1;0;TIPO=3\n", true);
            Assert.Equal(0, ConexaoMeldaLix.RepId(970003));

            // 300 is not a valid IPv4 octet; here the whole list is refused, so no ACK appears.
            c.PedirDispositivos(ConexaoMeldaLix.RepCnpj + "970004;IP Ruim;300.1.2.3;-180;97000000000100;;;Empresa;Casa;9704;1;0;TIPO=3\n", false);
            Assert.Equal(0, ConexaoMeldaLix.RepId(970004));
        }

        [Fact]
        public void ListaDeEmpregadosSubstituiOGrupo_EmpregadoAvulsoAcrescenta()
        {
            int rep = ConexaoMeldaLix.RepId(970001);
            c.Responder("list 970001 " + Arquivo("7011;Pedro Um;;11122233396;7011:1\n"), "0/0 M00_00");
            // "employee 0" adds to the group that "list" replaced, giving two members.
            c.Responder("employee 0 970001 " + Arquivo("7012;Paulo Dois;;22233344405;7012:1\n"), "0/0 M00_00");
            Assert.Equal("Paulo Dois,Pedro Um", Grupo(rep));

            // A new list replaces the group outright, dropping Paulo, who came from the employee
            // command.
            c.Responder("list 970001 " + Arquivo("7011;Pedro Um;;11122233396;7011:1\n7013;Tiago Tres;;33344455560;7013:1\n"), "0/0 M00_00");
            Assert.Equal("Pedro Um,Tiago Tres", Grupo(rep));
        }

        [Fact]
        public void NackDoDriver_LevaOMotivoEOTexto()
        {
            int rep = ConexaoMeldaLix.RepId(970001);
            // The handlers now report the REP as not online and not free, and the driver NACKs
            // with code 51.
            c.RepNoServico = false;
            Assert.Contains("texto \"O equipamento não está configurado corretamente, ou; não está online no Driver.\" código 51",
                c.Responder("list 970001", "0/1 M00_01"));

            // With RepBase also marking the REP offline (3), the NACK text and code change to the
            // off-line ones.
            DbTests.Executar("UPDATE RepBase SET Online = 3 WHERE RepId = " + rep);
            try
            {
                Assert.Contains("texto \"Dispositivo off-line!\" código 0", c.Responder("list 970001", "0/1 M00_01"));
            }
            finally
            {
                // Restores 2 (online) so the other tests sharing this REP find it online.
                DbTests.Executar("UPDATE RepBase SET Online = 2 WHERE RepId = " + rep);
            }
        }
    }
}
