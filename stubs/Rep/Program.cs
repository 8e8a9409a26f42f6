// Stand-in for the REP time clocks that the Driver Rep service and the manager drive (the devices
// cannot be had here). One process serves every REP listed in the file named on the command line,
// each on 127.0.0.1 at its port, keeps each REP's state in memory and answers the line protocol
// written down in stubs/PROTOCOL-REP.md. Operator commands (punches, paper) come on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace BrimeNo.Stubs.Rep
{
    public class Program
    {
        private static readonly Dictionary<int, Rep> reps = new Dictionary<int, Rep>();

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("uso: mono Rep.exe <arquivo de REPs>");
                return 1;
            }
            foreach (string l in File.ReadAllLines(args[0]))
            {
                string[] c = l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (c.Length == 0 || c[0].StartsWith("#"))
                {
                    continue;
                }
                Rep rep = new Rep(int.Parse(c[0]), int.Parse(c[1]), c[2], int.Parse(c[3]), int.Parse(c[4]));
                reps[rep.Porta] = rep;
                rep.Iniciar();
                Console.WriteLine("REP {0}: tipo {1}, firmware {2}, ouvindo em 127.0.0.1:{0}", rep.Porta, rep.TipoTerminal, rep.Firmware);
            }
            Console.WriteLine("PRONTO");
            string linha;
            while ((linha = Console.ReadLine()) != "sair")
            {
                if (linha == null)
                {
                    // No operator input (started in the background): keep serving until killed.
                    Thread.Sleep(Timeout.Infinite);
                }
                try
                {
                    Console.WriteLine(Operar(linha.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ERRO " + ex.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// Operator commands: marcar PORTA ID|CARTAO [ddMMyyyyHHmm], papel PORTA STATUS1 [STATUS2],
        /// parar PORTA, iniciar PORTA, afd PORTA, estado PORTA.
        /// </summary>
        private static string Operar(string[] c)
        {
            if (c.Length < 2)
            {
                return "ERRO comandos: marcar, papel, parar, iniciar, afd, estado, sair";
            }
            Rep rep = reps[int.Parse(c[1])];
            lock (rep)
            {
                switch (c[0])
                {
                    case "marcar":
                        DateTime? hora = c.Length > 3 ? DateTime.ParseExact(c[3], "ddMMyyyyHHmm", CultureInfo.InvariantCulture) : (DateTime?)null;
                        return "OK NSR " + rep.Marcar(c[2], hora);
                    case "papel":
                        rep.Impressoras[0] = c[2];
                        rep.Impressoras[1] = c.Length > 3 ? c[3] : rep.Impressoras[1];
                        return "OK " + string.Join(",", rep.Impressoras);
                    case "parar":
                        rep.Parar();
                        return "OK parado";
                    case "iniciar":
                        rep.Iniciar();
                        return "OK ouvindo";
                    case "afd":
                        return string.Join(Environment.NewLine, rep.Afd) + Environment.NewLine + "OK " + rep.Afd.Count;
                    case "estado":
                        return rep.Executar(new[] { "ESTADO" }, null);
                }
            }
            return "ERRO comando desconhecido: " + c[0];
        }
    }

    public class Empregado
    {
        public string Id, Nome, Cartoes, Senha;

        public override string ToString()
        {
            return Id + "|" + Nome + "|" + Cartoes + "|" + Senha;
        }
    }

    /// <summary>
    /// One simulated REP. Every access to its state is made under lock (this).
    /// </summary>
    public class Rep
    {
        public readonly int Porta, TipoTerminal, TipoPlaca, ModeloLeitor;
        public readonly string Firmware;
        public readonly List<string> Afd = new List<string>();
        public readonly string[] Impressoras = { "OK", "OK" };

        private TimeSpan deslocamento = TimeSpan.Zero;
        private int fuso = -3;
        private DateTime inicioVerao = DateTime.MinValue, fimVerao = DateTime.MinValue;
        private string[] empregador = { "", "", "", "", "" };
        private readonly List<Empregado> empregados = new List<Empregado>();
        private readonly Dictionary<string, string[]> templates = new Dictionary<string, string[]>();
        private readonly string chavePublica = new RSACryptoServiceProvider(1024).ToXmlString(false);
        private readonly Dictionary<string, string> config = new Dictionary<string, string>
        {
            { "formatoCartao", "0" }, { "senhaMenu", "" }, { "senhaComunicacao", "" }, { "senhaBio", "" },
            { "nivelBiometria", "0" }, { "repClient", "0" }, { "hostServidor", "" }, { "portaServidor", "0" }
        };
        private TcpListener ouvinte;
        private readonly List<TcpClient> conexoes = new List<TcpClient>();

        public Rep(int porta, int tipoTerminal, string firmware, int tipoPlaca, int modeloLeitor)
        {
            Porta = porta;
            TipoTerminal = tipoTerminal;
            Firmware = firmware;
            TipoPlaca = tipoPlaca;
            ModeloLeitor = modeloLeitor;
            new Thread(ConectarComoCliente) { IsBackground = true }.Start();
        }

        private bool V5
        {
            get { return int.Parse(Firmware.Split('.')[0]) >= 5; }
        }

        public void Iniciar()
        {
            if (ouvinte != null)
            {
                return;
            }
            ouvinte = new TcpListener(IPAddress.Loopback, Porta);
            ouvinte.Start();
            TcpListener l = ouvinte;
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient c;
                    try
                    {
                        c = l.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    new Thread(() => Atender(c)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops listening and drops the open connections: the REP is then offline.
        /// </summary>
        public void Parar()
        {
            if (ouvinte != null)
            {
                ouvinte.Stop();
                ouvinte = null;
            }
            foreach (TcpClient c in conexoes.ToArray())
            {
                c.Close();
            }
        }

        /// <summary>
        /// In REP-client mode the REP connects out to hostServidor:portaServidor every 2 s and
        /// answers the same protocol on that connection until the server closes it.
        /// </summary>
        private void ConectarComoCliente()
        {
            while (true)
            {
                Thread.Sleep(2000);
                string host;
                int porta;
                lock (this)
                {
                    if (config["repClient"] != "1" || ouvinte == null)
                    {
                        continue;
                    }
                    host = config["hostServidor"];
                    porta = int.Parse(config["portaServidor"]);
                }
                try
                {
                    TcpClient c = new TcpClient();
                    c.Connect(host, porta);
                    Atender(c);
                }
                catch (Exception)
                {
                }
            }
        }

        private void Atender(TcpClient c)
        {
            lock (this)
            {
                conexoes.Add(c);
            }
            try
            {
                using (c)
                using (StreamReader leitor = new StreamReader(c.GetStream(), Encoding.UTF8))
                using (StreamWriter escritor = new StreamWriter(c.GetStream(), new UTF8Encoding(false)))
                {
                    string linha;
                    while ((linha = leitor.ReadLine()) != null)
                    {
                        string[] campos = linha.Split('|');
                        List<string> extras = new List<string>();
                        if (campos[0] == "EMPREGADOS")
                        {
                            for (int i = int.Parse(campos[1]); i > 0; i--)
                            {
                                extras.Add(leitor.ReadLine());
                            }
                        }
                        string resposta;
                        lock (this)
                        {
                            try
                            {
                                resposta = Executar(campos, extras);
                            }
                            catch (Exception ex)
                            {
                                resposta = "ERRO|" + ex.Message;
                            }
                        }
                        Console.Error.WriteLine("REP {0}: {1} -> {2}", Porta, Curto(linha), Curto(resposta.Split('\n')[0]));
                        escritor.Write(resposta + "\n");
                        escritor.Flush();
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                lock (this)
                {
                    conexoes.Remove(c);
                }
            }
        }

        private static string Curto(string texto)
        {
            return texto.Length > 100 ? texto.Substring(0, 100) + "..." : texto;
        }

        private bool VeraoAtivo(DateTime dia)
        {
            return inicioVerao != DateTime.MinValue && dia.Date >= inicioVerao && dia.Date < fimVerao;
        }

        private DateTime Agora()
        {
            DateTime hora = DateTime.Now + deslocamento;
            return VeraoAtivo(hora) ? hora.AddHours(1) : hora;
        }

        // AFD fields. Firmware 5 and later write the date as yyyy-MM-ddTHH:mm:ss plus the time zone
        // (-0300) and the employee as 11 digits (PIS or CPF); older firmware writes ddMMyyyyHHmm and
        // 12 digits. These are the offsets the service reads (GerenciadorMeldaLix.MontarNotificacaoEnvio
        // and ...V5, ManutencaoTemplate.BuscarIdentificadorAlteracao and ExtrairDataDoRegistroAFD).
        private string DataAfd(DateTime d)
        {
            if (!V5)
            {
                return d.ToString("ddMMyyyyHHmm", CultureInfo.InvariantCulture);
            }
            return d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + (fuso < 0 ? "-" : "+") + Math.Abs(fuso).ToString("00") + "00";
        }

        private string IdAfd(string id)
        {
            return id.PadLeft(V5 ? 11 : 12, '0');
        }

        private int Registrar(char tipo, string dados)
        {
            Afd.Add((Afd.Count + 1).ToString("000000000") + tipo + dados);
            return Afd.Count;
        }

        private static string Identificador(string id)
        {
            string limpo = id.Trim().TrimStart('0').PadLeft(11, '0');
            if (limpo.Length > 11 || !limpo.All(char.IsDigit))
            {
                throw new ArgumentException("PIS/CPF invalido: " + id);
            }
            return limpo;
        }

        /// <summary>
        /// A punch (AFD type 3) of the employee with this PIS/CPF or card.
        /// </summary>
        public int Marcar(string idOuCartao, DateTime? hora)
        {
            Empregado e = empregados.FirstOrDefault(x => x.Id == idOuCartao.TrimStart('0').PadLeft(11, '0') || x.Cartoes.Split(',').Contains(idOuCartao));
            if (e == null)
            {
                throw new ArgumentException("empregado nao cadastrado no REP: " + idOuCartao);
            }
            return Registrar('3', DataAfd(hora ?? Agora()) + IdAfd(e.Id));
        }

        public string Executar(string[] c, List<string> extras)
        {
            switch (c[0])
            {
                case "ESTADO":
                    StringBuilder sb = new StringBuilder("OK|tipo=" + TipoTerminal + "|firmware=" + Firmware + "|placa=" + TipoPlaca
                        + "|modelo=" + ModeloLeitor + "|relogio=" + Agora().ToString("ddMMyyyyHHmmss") + "|fuso=" + fuso
                        + "|inicioVerao=" + (inicioVerao == DateTime.MinValue ? "" : inicioVerao.ToString("ddMMyyyy"))
                        + "|fimVerao=" + (fimVerao == DateTime.MinValue ? "" : fimVerao.ToString("ddMMyyyy"))
                        + "|tipoDocumento=" + empregador[0] + "|documento=" + empregador[1] + "|cei=" + empregador[2]
                        + "|razaoSocial=" + empregador[3] + "|local=" + empregador[4] + "|nsr=" + Afd.Count
                        + "|empregados=" + empregados.Count + "|templates=" + templates.Count
                        + "|impressora1=" + Impressoras[0] + "|impressora2=" + Impressoras[1]);
                    foreach (KeyValuePair<string, string> kv in config)
                    {
                        sb.Append("|" + kv.Key + "=" + kv.Value);
                    }
                    return sb.ToString();
                case "RELOGIO":
                    if (c.Length > 1)
                    {
                        DateTime antes = Agora();
                        DateTime nova = DateTime.ParseExact(c[1], "ddMMyyyyHHmmss", CultureInfo.InvariantCulture);
                        deslocamento = nova - DateTime.Now - (VeraoAtivo(nova) ? TimeSpan.FromHours(1) : TimeSpan.Zero);
                        Registrar('4', DataAfd(antes) + DataAfd(nova));
                    }
                    return "OK|" + Agora().ToString("ddMMyyyyHHmmss");
                case "FUSO":
                    fuso = int.Parse(c[1]);
                    return "OK";
                case "VERAO":
                    inicioVerao = c[1] == "" ? DateTime.MinValue : DateTime.ParseExact(c[1], "ddMMyyyy", CultureInfo.InvariantCulture);
                    fimVerao = c[2] == "" ? DateTime.MinValue : DateTime.ParseExact(c[2], "ddMMyyyy", CultureInfo.InvariantCulture);
                    return "OK";
                case "EMPREGADOR":
                    empregador = c.Skip(1).Take(5).ToArray();
                    Registrar('2', DataAfd(Agora()) + empregador[0] + empregador[1].PadLeft(14, '0') + empregador[2].PadLeft(12, '0')
                        + empregador[3].PadRight(150).Substring(0, 150) + empregador[4].PadRight(100).Substring(0, 100));
                    return "OK";
                case "EMPREGADOS":
                    return SubstituirEmpregados(extras);
                case "LEREMPREGADOS":
                    return "OK|" + empregados.Count + string.Concat(empregados.Select(e => "\n" + e));
                case "CONFIG":
                    foreach (string par in c.Skip(1))
                    {
                        string[] kv = par.Split(new[] { '=' }, 2);
                        if (!config.ContainsKey(kv[0]))
                        {
                            throw new ArgumentException("configuracao desconhecida: " + kv[0]);
                        }
                        config[kv[0]] = kv[1];
                    }
                    return "OK";
                case "CHAVE":
                    return "OK|" + chavePublica;
                case "REGISTROS":
                    List<string> linhas = Afd.Skip(Math.Max(int.Parse(c[1]), 1) - 1).ToList();
                    return "OK|" + linhas.Count + string.Concat(linhas.Select(l => "\n" + l));
                case "NSR":
                    int nsr = int.Parse(c[1]);
                    return "OK|" + Afd.Count + "|" + (nsr >= 1 && nsr <= Afd.Count ? Afd[nsr - 1] : "");
                case "IMPRESSORA":
                    return "OK|" + Impressoras[0] + "|" + Impressoras[1];
                case "TEMPLATES":
                    return "OK|" + templates.Count + string.Concat(templates.Keys.Select(k => "\n" + k));
                case "LERTEMPLATE":
                    return templates.ContainsKey(c[1]) ? "OK|" + templates[c[1]][0] + "|" + templates[c[1]][1] : "OK";
                case "GRAVARTEMPLATE":
                    templates[c[1]] = new[] { c[2], c.Length > 3 ? c[3] : "" };
                    return "OK";
                case "EXCLUIRTEMPLATE":
                    return "OK|" + (templates.Remove(c[1]) ? 1 : 0);
                case "PLACA":
                    return "OK|" + TipoPlaca + "|" + ModeloLeitor;
            }
            throw new ArgumentException("comando desconhecido: " + c[0]);
        }

        /// <summary>
        /// Replaces the employee list and writes one AFD type 5 record per change: I for a new
        /// PIS/CPF, A for a changed name, card or password, E for one no longer in the list.
        /// </summary>
        private string SubstituirEmpregados(List<string> linhas)
        {
            List<Empregado> novos = new List<Empregado>();
            foreach (string linha in linhas)
            {
                string[] f = (linha ?? "").Split('|');
                novos.Add(new Empregado { Id = Identificador(f[0]), Nome = f[1], Cartoes = f.Length > 2 ? f[2] : "", Senha = f.Length > 3 ? f[3] : "" });
            }
            int[] total = new int[3];
            string data = DataAfd(Agora());
            foreach (Empregado n in novos)
            {
                Empregado antigo = empregados.FirstOrDefault(e => e.Id == n.Id);
                if (antigo == null || antigo.ToString() != n.ToString())
                {
                    char op = antigo == null ? 'I' : 'A';
                    total[antigo == null ? 0 : 1]++;
                    Registrar('5', data + op + IdAfd(n.Id) + n.Nome.PadRight(52).Substring(0, 52));
                }
            }
            foreach (Empregado antigo in empregados.Where(e => !novos.Any(n => n.Id == e.Id)))
            {
                total[2]++;
                Registrar('5', data + 'E' + IdAfd(antigo.Id) + antigo.Nome.PadRight(52).Substring(0, 52));
            }
            empregados.Clear();
            empregados.AddRange(novos);
            return "OK|" + string.Join("|", total);
        }
    }
}
