// Stand-in for the maker's device-communication library (BrimeNo.Framework.Comunicacao), which
// cannot be had here: the client side of the REP stand-in's line protocol (stubs/PROTOCOL-REP.md).
// The job classes open one ClienteRep per REP, call the operations and close it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BrimeNo.Framework.Comunicacao.REPAFD;
using BrimeNo.Framework.Core;

namespace BrimeNo.Framework.Comunicacao
{
    /// <summary>
    /// One employee as the REP holds it: PIS or CPF (11 digits), name, cards and password.
    /// </summary>
    public class EmpregadoRep
    {
        public string Identificador { get; set; }
        public string Nome { get; set; }
        public List<string> Cartoes { get; set; } = new List<string>();
        public string Senha { get; set; }
    }

    /// <summary>
    /// A connection to one REP. Every failure to reach or talk to it, and every command the REP
    /// refuses, is thrown as AppBrimenoComunicacaoException; nothing waits longer than the timeout.
    /// </summary>
    public class ClienteRep
    {
        private const int TIMEOUT_PADRAO = 5000;

        private readonly string host;
        private readonly int porta;
        private readonly int timeout;
        private TcpClient conexao;
        private StreamReader leitor;
        private StreamWriter escritor;

        public ClienteRep(string host, int porta)
        {
            this.host = host;
            this.porta = porta;
            this.timeout = TIMEOUT_PADRAO;
        }

        private ClienteRep(TcpClient conexao, int timeout)
        {
            this.host = ((IPEndPoint)conexao.Client.RemoteEndPoint).Address.ToString();
            this.timeout = timeout;
            Abrir(conexao);
        }

        /// <summary>
        /// REP-client mode: listens on portaServidor until the REP connects in (or the timeout
        /// passes) and returns a client over that connection.
        /// </summary>
        public static ClienteRep AguardarRep(int portaServidor, int timeout)
        {
            TcpListener ouvinte = new TcpListener(IPAddress.Loopback, portaServidor);
            try
            {
                ouvinte.Start();
                Task<TcpClient> aceite = ouvinte.AcceptTcpClientAsync();
                if (!aceite.Wait(timeout))
                {
                    throw new AppBrimenoComunicacaoException("O REP não se conectou à porta " + portaServidor + " em " + timeout + " ms.");
                }
                return new ClienteRep(aceite.Result, timeout);
            }
            catch (AppBrimenoComunicacaoException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new AppBrimenoComunicacaoException("Falha ao aguardar o REP na porta " + portaServidor + ": " + ex.Message, ex);
            }
            finally
            {
                ouvinte.Stop();
            }
        }

        public bool Conectado
        {
            get { return conexao != null && conexao.Connected; }
        }

        private void Conectar()
        {
            if (Conectado)
            {
                return;
            }
            TcpClient c = new TcpClient();
            try
            {
                if (!c.ConnectAsync(host, porta).Wait(timeout))
                {
                    throw new TimeoutException("sem resposta em " + timeout + " ms");
                }
                Abrir(c);
            }
            catch (Exception ex)
            {
                c.Close();
                throw new AppBrimenoComunicacaoException("Falha ao conectar ao REP " + host + ":" + porta + " - " + Mensagem(ex), ex);
            }
        }

        private void Abrir(TcpClient c)
        {
            conexao = c;
            conexao.ReceiveTimeout = timeout;
            conexao.SendTimeout = timeout;
            leitor = new StreamReader(c.GetStream(), Encoding.UTF8);
            escritor = new StreamWriter(c.GetStream(), new UTF8Encoding(false));
        }

        public void Desconectar()
        {
            if (conexao != null)
            {
                conexao.Close();
                conexao = null;
            }
        }

        private static string Mensagem(Exception ex)
        {
            return ex is AggregateException && ex.InnerException != null ? ex.InnerException.Message : ex.Message;
        }

        /// <summary>
        /// Sends one command (plus its extra lines) and returns the reply's fields after "OK".
        /// </summary>
        private string[] Executar(string comando, IList<string> extras = null)
        {
            Conectar();
            string resposta;
            try
            {
                escritor.Write(comando + "\n");
                foreach (string l in extras ?? new string[0])
                {
                    escritor.Write(l + "\n");
                }
                escritor.Flush();
                resposta = leitor.ReadLine();
                if (resposta == null)
                {
                    throw new IOException("conexão encerrada pelo REP");
                }
            }
            catch (Exception ex)
            {
                Desconectar();
                throw new AppBrimenoComunicacaoException("Falha de comunicação com o REP " + host + ":" + porta + " - " + Mensagem(ex), ex);
            }
            string[] campos = resposta.Split('|');
            if (campos[0] != "OK")
            {
                throw new AppBrimenoComunicacaoException("O REP " + host + ":" + porta + " recusou o comando " + comando.Split('|')[0] + " - " + (campos.Length > 1 ? campos[1] : resposta));
            }
            return campos.Skip(1).ToArray();
        }

        /// <summary>
        /// Commands whose reply is "OK|n" followed by n lines.
        /// </summary>
        private List<string> ExecutarLista(string comando)
        {
            int n = int.Parse(Executar(comando)[0]);
            List<string> linhas = new List<string>();
            try
            {
                for (int i = 0; i < n; i++)
                {
                    linhas.Add(leitor.ReadLine());
                }
            }
            catch (Exception ex)
            {
                Desconectar();
                throw new AppBrimenoComunicacaoException("Falha de comunicação com o REP " + host + ":" + porta + " - " + Mensagem(ex), ex);
            }
            return linhas;
        }

        /// <summary>
        /// Terminal type (tipo), firmware, reader (placa, modelo), clock, time zone, DST, employer,
        /// counts, printers and the configuration, by name.
        /// </summary>
        public Dictionary<string, string> LerEstado()
        {
            return Executar("ESTADO").Select(c => c.Split(new[] { '=' }, 2)).ToDictionary(c => c[0], c => c[1]);
        }

        public DateTime LerRelogio()
        {
            return DateTime.ParseExact(Executar("RELOGIO")[0], "ddMMyyyyHHmmss", CultureInfo.InvariantCulture);
        }

        public void AjustarRelogio(DateTime hora)
        {
            Executar("RELOGIO|" + hora.ToString("ddMMyyyyHHmmss", CultureInfo.InvariantCulture));
        }

        public void ConfigurarFusoHorario(int horas)
        {
            Executar("FUSO|" + horas);
        }

        /// <summary>
        /// DST from inicio to the day before fim; DateTime.MinValue in both turns it off.
        /// </summary>
        public void ConfigurarHorarioVerao(DateTime inicio, DateTime fim)
        {
            Executar("VERAO|" + (inicio == DateTime.MinValue ? "" : inicio.ToString("ddMMyyyy", CultureInfo.InvariantCulture))
                + "|" + (fim == DateTime.MinValue ? "" : fim.ToString("ddMMyyyy", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// tipoDocumento: 1 CNPJ, 2 CPF.
        /// </summary>
        public void ConfigurarEmpregador(int tipoDocumento, string documento, string cei, string razaoSocial, string local)
        {
            Executar("EMPREGADOR|" + tipoDocumento + "|" + documento + "|" + cei + "|" + razaoSocial + "|" + local);
        }

        /// <summary>
        /// Replaces the REP's employee list; returns how many were included, changed and removed.
        /// </summary>
        public int[] ConfigurarEmpregados(IList<EmpregadoRep> empregados)
        {
            List<string> linhas = empregados.Select(e => e.Identificador + "|" + e.Nome + "|" + string.Join(",", e.Cartoes) + "|" + e.Senha).ToList();
            return Executar("EMPREGADOS|" + linhas.Count, linhas).Select(int.Parse).ToArray();
        }

        public List<EmpregadoRep> LerEmpregados()
        {
            return ExecutarLista("LEREMPREGADOS").Select(l => l.Split('|')).Select(f => new EmpregadoRep
            {
                Identificador = f[0],
                Nome = f[1],
                Cartoes = f[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList(),
                Senha = f[3]
            }).ToList();
        }

        /// <summary>
        /// Sets configuration items by name: formatoCartao, senhaMenu, senhaComunicacao, senhaBio,
        /// nivelBiometria, repClient (0/1), hostServidor, portaServidor.
        /// </summary>
        private void Configurar(IDictionary<string, string> itens)
        {
            Executar("CONFIG" + string.Concat(itens.Select(kv => "|" + kv.Key + "=" + kv.Value)));
        }

        public void ConfigurarFormatoCartao(int formato)
        {
            Configurar(new Dictionary<string, string> { { "formatoCartao", formato.ToString() } });
        }

        public void ConfigurarSenhas(string senhaMenu, string senhaComunicacao, string senhaBio)
        {
            Configurar(new Dictionary<string, string> { { "senhaMenu", senhaMenu }, { "senhaComunicacao", senhaComunicacao }, { "senhaBio", senhaBio } });
        }

        public void ConfigurarNivelBiometria(int nivel)
        {
            Configurar(new Dictionary<string, string> { { "nivelBiometria", nivel.ToString() } });
        }

        public void ConfigurarRepClient(bool ativo, string hostServidor, int portaServidor)
        {
            Configurar(new Dictionary<string, string> { { "repClient", ativo ? "1" : "0" }, { "hostServidor", hostServidor }, { "portaServidor", portaServidor.ToString() } });
        }

        /// <summary>
        /// The REP's RSA public key, as an RSAKeyValue XML string.
        /// </summary>
        public string LerChavePublica()
        {
            return Executar("CHAVE")[0];
        }

        /// <summary>
        /// The AFD records from nsrInicial on, one line each.
        /// </summary>
        public List<string> LerRegistros(int nsrInicial)
        {
            return ExecutarLista("REGISTROS|" + nsrInicial);
        }

        public ResultadoBuscaRegistroNsr LerRegistroNsr(int nsr, out string linha, out int ultimoNsr)
        {
            string[] r = Executar("NSR|" + nsr);
            ultimoNsr = int.Parse(r[0]);
            linha = r[1];
            if (ultimoNsr == 0)
            {
                return ResultadoBuscaRegistroNsr.RepAcabouDeSerIniciado;
            }
            if (linha == "")
            {
                return ResultadoBuscaRegistroNsr.RepReseted;
            }
            return nsr == ultimoNsr ? ResultadoBuscaRegistroNsr.UltimoRegistro : ResultadoBuscaRegistroNsr.TemRegistro;
        }

        /// <summary>
        /// Status of printer 1 and 2 (OK, POUCO_PAPEL, SEM_PAPEL, ...).
        /// </summary>
        public string[] LerStatusImpressora()
        {
            return Executar("IMPRESSORA");
        }

        /// <summary>
        /// The users (PIS/CPF) that have templates on the REP.
        /// </summary>
        public List<string> ListarTemplates()
        {
            return ExecutarLista("TEMPLATES");
        }

        /// <summary>
        /// Template 1 and 2 of the user, or null when the REP has none.
        /// </summary>
        public string[] LerTemplates(string usuario)
        {
            string[] r = Executar("LERTEMPLATE|" + usuario);
            return r.Length == 0 ? null : r;
        }

        public void GravarTemplates(string usuario, string template1, string template2)
        {
            Executar("GRAVARTEMPLATE|" + usuario + "|" + template1 + "|" + template2);
        }

        /// <summary>
        /// False when the REP had no template for the user.
        /// </summary>
        public bool ExcluirTemplates(string usuario)
        {
            return Executar("EXCLUIRTEMPLATE|" + usuario)[0] == "1";
        }

        /// <summary>
        /// Reader board type (255 = no biometric reader) and, in modelo, the reader model.
        /// </summary>
        public int LerTipoPlaca(out int modelo)
        {
            string[] r = Executar("PLACA");
            modelo = int.Parse(r[1]);
            return int.Parse(r[0]);
        }

        // The AFD record layout (stubs/PROTOCOL-REP.md): NSR in 9 digits, then the type, then the date,
        // as ddMMyyyyHHmm or, from firmware 5 on, as yyyy-MM-ddTHH:mm:ss plus the time zone.
        public static int NsrDoRegistro(string linha)
        {
            return int.Parse(linha.Substring(0, 9));
        }

        public static char TipoDoRegistro(string linha)
        {
            return linha[9];
        }

        public static DateTime DataDoRegistro(string linha)
        {
            return linha[14] == '-'
                ? DateTime.ParseExact(linha.Substring(10, 19), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)
                : DateTime.ParseExact(linha.Substring(10, 12), "ddMMyyyyHHmm", CultureInfo.InvariantCulture);
        }
    }
}
