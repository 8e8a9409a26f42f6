// Stand-in for the HR ("Senior") server that the Driver Rep service links to. The real server is
// outside this product; this small program speaks the frame protocol of 003 Tallania and the payload
// layouts of stubs/PROTOCOL.md on 127.0.0.1, so the driver can connect, authenticate and work.
// It answers authentication, the device-list request (from a device-list file), punches and time
// requests, sends keep-alives, takes commands from a script file or standard input, and logs every
// frame both ways on standard output. What it sends is built from its arguments, its files and what
// it received.
//
//   mono SeniorServer.exe --port 9100 [--devices dispositivos.txt] [--script comandos.txt] [--alive 30]
//
// Device-list file, one REP a line (# starts a comment):
//   id;descricao;ip;gmt minutos;cnpj;cpf;cei;razao social;local;leitor;tecnologia;tecnologiaBio;NOME=valor,...[;inicio verao;fim verao]
// Employee file for "list", one employee a line:
//   pessoa;nome;pis;cpf;numero:tecnologia,...[;statusBio;verificacaoBio]
// Commands: wait <s> | time <dev> | list <dev> [arquivo] | status <dev> | collect <dev> nsr <a> <b> |
//   collect <dev> data <aaaa-mm-ddThh:mm> <aaaa-mm-ddThh:mm> | employee <op> <dev> <arquivo> (M05_31, the
//   file's first employee) | company <op> <dev> cnpj;cpf;cei;razao social;local (M05_35) | reauth |
//   raw <tipo> <codigo> <hex> | close
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SeniorServer
{
    public static class Program
    {
        private static readonly object lockEnvio = new object();
        private static TcpClient cliente;
        private static int numero;
        private static string arquivoDispositivos;
        private static Timer timerAlive;

        private static readonly Dictionary<string, string> nomes = new Dictionary<string, string>()
        {
            { "<-0/0", "M00_00 ACK" }, { "<-0/1", "M00_01 NACK" }, { "<-0/3", "R00_03 RECEBIDA" },
            { "<-0/6", "R00_06 DESCONHECIDO" }, { "<-0/7", "R00_07 ALIVE" }, { "<-1/1", "M01_01 AUTENTICACAO" },
            { "<-1/2", "M01_02 PEDE DISPOSITIVOS" }, { "<-2/1", "M02_01 MARCACAO" }, { "<-3/4", "M03_04 EVENTO" },
            { "<-4/4", "M04_04 PEDE DATA/HORA" }, { "<-5/24", "M05_24 BIOMETRIA" }, { "<-6/1", "R06_01 STATUS" },
            { "<-6/9", "R06_09 COLETA" },
            { "->0/0", "R00_00 ACK" }, { "->0/1", "R00_01 NACK" }, { "->0/4", "R00_04 DISPOSITIVOS" },
            { "->1/1", "R01_01 AUTENTICADO" }, { "->4/1", "M04_01 DATA/HORA" }, { "->4/4", "R04_04 DATA/HORA" },
            { "->4/6", "M04_06 ALIVE" }, { "->5/31", "M05_31 PESSOA" }, { "->5/32", "M05_32 LISTA" },
            { "->5/35", "M05_35 EMPRESA" }, { "->6/1", "M06_01 STATUS" },
            { "->6/9", "M06_09 COLETA" }
        };

        public static int Main(string[] args)
        {
            int porta = 0, alive = 30;
            string script = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": porta = int.Parse(args[i + 1]); break;
                    case "--devices": arquivoDispositivos = args[i + 1]; break;
                    case "--script": script = args[i + 1]; break;
                    case "--alive": alive = int.Parse(args[i + 1]); break;
                }
            }
            if (porta <= 0)
            {
                Console.Error.WriteLine("uso: SeniorServer.exe --port N [--devices arquivo] [--script arquivo] [--alive segundos]");
                return 2;
            }

            TcpListener escuta = new TcpListener(IPAddress.Loopback, porta);
            escuta.Start();
            Log("escutando em 127.0.0.1:" + porta);
            Thread aceitar = new Thread(() => Aceitar(escuta));
            aceitar.IsBackground = true;
            aceitar.Start();
            if (alive > 0)
            {
                timerAlive = new Timer(o => Enviar(4, 6, new byte[0], -1, false), null, alive * 1000, alive * 1000);
            }

            TextReader entrada = script != null ? new StreamReader(script) : Console.In;
            string linha;
            while ((linha = entrada.ReadLine()) != null)
            {
                Comando(linha.Trim());
            }
            // The input has ended: the server keeps answering until it is stopped.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void Aceitar(TcpListener escuta)
        {
            while (true)
            {
                TcpClient novo = escuta.AcceptTcpClient();
                Log("conexão de " + novo.Client.RemoteEndPoint);
                lock (lockEnvio)
                {
                    cliente = novo;
                }
                try
                {
                    NetworkStream fluxo = novo.GetStream();
                    byte[] quadro;
                    while ((quadro = LerQuadro(fluxo)) != null)
                    {
                        Tratar(quadro);
                    }
                }
                catch (Exception ex)
                {
                    Log("leitura: " + ex.Message);
                }
                Log("conexão encerrada");
                lock (lockEnvio)
                {
                    if (cliente == novo)
                    {
                        cliente = null;
                    }
                }
                novo.Close();
            }
        }

        /// <summary>
        /// Reads one whole frame, or null when the driver closed the connection or sent a length
        /// the protocol does not allow.
        /// </summary>
        private static byte[] LerQuadro(NetworkStream fluxo)
        {
            byte[] tamanho = LerExato(fluxo, 4);
            if (tamanho == null)
            {
                return null;
            }
            int total = (int)LerNumero(tamanho, 0, 4);
            if (total < 9 || total > 200 * 1024 * 1024)
            {
                Log("tamanho de mensagem inválido: " + total);
                return null;
            }
            byte[] resto = LerExato(fluxo, total - 4);
            if (resto == null)
            {
                return null;
            }
            byte[] quadro = new byte[total];
            Buffer.BlockCopy(tamanho, 0, quadro, 0, 4);
            Buffer.BlockCopy(resto, 0, quadro, 4, resto.Length);
            return quadro;
        }

        private static byte[] LerExato(NetworkStream fluxo, int quantidade)
        {
            byte[] dados = new byte[quantidade];
            int lidos = 0;
            while (lidos < quantidade)
            {
                int n = fluxo.Read(dados, lidos, quantidade - lidos);
                if (n <= 0)
                {
                    return null;
                }
                lidos += n;
            }
            return dados;
        }

        /// <summary>
        /// Logs the frame and sends the replies that the protocol makes automatic.
        /// </summary>
        private static void Tratar(byte[] quadro)
        {
            byte n = quadro[4], tipo = quadro[5], codigo = quadro[6];
            int cabecalho = (int)LerNumero(quadro, 7, 2);
            byte[] c = new byte[quadro.Length - cabecalho];
            Buffer.BlockCopy(quadro, cabecalho, c, 0, c.Length);
            string detalhe = "";
            try
            {
                detalhe = Decodificar(tipo, codigo, c);
            }
            catch (Exception ex)
            {
                detalhe = "conteúdo ilegível: " + ex.Message;
            }
            LogQuadro("<-", quadro, detalhe);

            if (tipo == 1 && codigo == 1)
            {
                // Authenticated, with no extensible properties: the payload is only the count byte.
                Enviar(1, 1, new byte[] { 0 }, -1, true);
            }
            else if (tipo == 1 && codigo == 2)
            {
                Enviar(0, 4, ListaDispositivos(), -1, true);
            }
            else if (tipo == 2 && codigo == 1)
            {
                Enviar(0, 0, new byte[0], n, true);
            }
            else if (tipo == 4 && codigo == 4)
            {
                Enviar(4, 4, Numero(Unix(DateTime.UtcNow), 4), n, true);
            }
        }

        private static string Decodificar(byte tipo, byte codigo, byte[] c)
        {
            int pos = 0;
            if (tipo == 0 && codigo == 1)
            {
                return "texto \"" + Texto(c, ref pos) + "\" código " + c[pos];
            }
            if (tipo == 1 && codigo == 1)
            {
                return "driver " + LerNumero(c, 0, 2) + ", certificado de " + LerNumero(c, 2, 4) + " bytes";
            }
            if (tipo == 2 && codigo == 1)
            {
                pos = 2;
                string data = Data(Ler(c, ref pos, 4)).ToString("yyyy-MM-dd HH:mm:ss");
                long gmt = (short)Ler(c, ref pos, 2);
                long leitor = Ler(c, ref pos, 4);
                pos += 4;
                string nsr = Texto(c, ref pos);
                return "data " + data + " gmt " + gmt + " leitor " + leitor + " nsr " + nsr + " pis " + Texto(c, ref pos);
            }
            if (tipo == 3 && codigo == 4)
            {
                long dispositivo = Ler(c, ref pos, 4);
                string data = Data(Ler(c, ref pos, 4)).ToString("yyyy-MM-dd HH:mm:ss");
                long gmt = (short)Ler(c, ref pos, 2);
                return "dispositivo " + dispositivo + " data " + data + " gmt " + gmt + " online " + c[pos] + " evento " + c[pos + 1];
            }
            if (tipo == 6 && codigo == 1)
            {
                StringBuilder sb = new StringBuilder();
                int quantidade = c[pos++];
                for (int i = 0; i < quantidade; i++)
                {
                    sb.Append(Texto(c, ref pos)).Append(": ").Append(Texto(c, ref pos)).Append("; ");
                }
                return sb.ToString();
            }
            if (tipo == 6 && codigo == 9)
            {
                return "dispositivo " + LerNumero(c, 0, 4) + " registros " + LerNumero(c, 4, 4) + " enviados " + LerNumero(c, 8, 4);
            }
            return "";
        }

        private static void Comando(string linha)
        {
            if (linha.Length == 0 || linha.StartsWith("#"))
            {
                return;
            }
            Log("comando: " + linha);
            string[] p = linha.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (p[0])
                {
                    case "wait":
                        Thread.Sleep((int)(double.Parse(p[1], CultureInfo.InvariantCulture) * 1000));
                        break;
                    case "time":
                        Enviar(4, 1, Numero(int.Parse(p[1]), 4), -1, true);
                        break;
                    case "list":
                        Enviar(5, 32, ListaEmpregados(int.Parse(p[1]), p.Length > 2 ? p[2] : null), -1, true);
                        break;
                    case "employee":
                        List<byte> pessoa = new List<byte>() { byte.Parse(p[1]) };
                        pessoa.AddRange(Numero(int.Parse(p[2]), 4));
                        Empregado(pessoa, LerLinhas(p[3])[0], new List<byte>());
                        Enviar(5, 31, pessoa.ToArray(), -1, true);
                        break;
                    case "company":
                        List<byte> empresa = new List<byte>() { byte.Parse(p[1]) };
                        foreach (string campo in string.Join(" ", p, 3, p.Length - 3).Split(';'))
                        {
                            AcrescentarTexto(empresa, campo);
                        }
                        empresa.AddRange(Numero(1, 4));
                        empresa.AddRange(Numero(int.Parse(p[2]), 4));
                        Enviar(5, 35, empresa.ToArray(), -1, true);
                        break;
                    case "status":
                        Enviar(6, 1, Numero(int.Parse(p[1]), 4), -1, true);
                        break;
                    case "collect":
                        List<byte> coleta = new List<byte>(Numero(int.Parse(p[1]), 4));
                        if (p[2] == "nsr")
                        {
                            coleta.AddRange(new byte[8]);
                            coleta.AddRange(Numero(long.Parse(p[3]), 4));
                            coleta.AddRange(Numero(long.Parse(p[4]), 4));
                        }
                        else
                        {
                            coleta.AddRange(Numero(Unix(DateTime.Parse(p[3], CultureInfo.InvariantCulture)), 4));
                            coleta.AddRange(Numero(Unix(DateTime.Parse(p[4], CultureInfo.InvariantCulture)), 4));
                            coleta.AddRange(new byte[8]);
                        }
                        Enviar(6, 9, coleta.ToArray(), -1, true);
                        break;
                    case "reauth":
                        Enviar(1, 1, new byte[] { 0 }, -1, true);
                        break;
                    case "raw":
                        string hex = p.Length > 3 ? p[3].Replace("-", "") : "";
                        byte[] conteudo = new byte[hex.Length / 2];
                        for (int i = 0; i < conteudo.Length; i++)
                        {
                            conteudo[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                        }
                        Enviar(byte.Parse(p[1]), byte.Parse(p[2]), conteudo, -1, true);
                        break;
                    case "close":
                        lock (lockEnvio)
                        {
                            if (cliente != null)
                            {
                                cliente.Client.Shutdown(SocketShutdown.Both);
                                cliente.Close();
                            }
                        }
                        break;
                    default:
                        Log("comando desconhecido");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log("erro no comando: " + ex.Message);
            }
        }

        /// <summary>
        /// A number of -1 takes the next one of 1..255. With esperar, a command issued before the
        /// driver has connected waits up to 60 s for it.
        /// </summary>
        private static void Enviar(byte tipo, byte codigo, byte[] conteudo, int n, bool esperar)
        {
            for (int i = 0; esperar && i < 600 && cliente == null; i++)
            {
                Thread.Sleep(100);
            }
            lock (lockEnvio)
            {
                if (cliente == null)
                {
                    if (esperar)
                    {
                        Log("sem conexão: mensagem " + tipo + "/" + codigo + " não enviada");
                    }
                    return;
                }
                if (n < 0)
                {
                    numero = numero % 255 + 1;
                    n = numero;
                }
                byte[] quadro = new byte[9 + conteudo.Length];
                Buffer.BlockCopy(Numero(quadro.Length, 4), 0, quadro, 0, 4);
                quadro[4] = (byte)n;
                quadro[5] = tipo;
                quadro[6] = codigo;
                quadro[8] = 9;
                Buffer.BlockCopy(conteudo, 0, quadro, 9, conteudo.Length);
                try
                {
                    cliente.GetStream().Write(quadro, 0, quadro.Length);
                    LogQuadro("->", quadro, "");
                }
                catch (Exception ex)
                {
                    Log("envio: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// R00_04 from the device-list file: each line is a manager device with one reader child.
        /// With no file the list is empty (three zero counts).
        /// </summary>
        private static byte[] ListaDispositivos()
        {
            List<string[]> linhas = LerLinhas(arquivoDispositivos);
            List<byte> c = new List<byte>(Numero(linhas.Count, 4));
            foreach (string[] d in linhas)
            {
                c.Add(1);
                c.AddRange(Numero(long.Parse(d[0]), 4));
                AcrescentarTexto(c, d[1]);
                AcrescentarTexto(c, d[2]);
                c.AddRange(Numero(int.Parse(d[3]), 2));
                c.AddRange(Numero(d.Length > 14 ? Unix(DateTime.Parse(d[13], CultureInfo.InvariantCulture)) : 0, 4));
                c.AddRange(Numero(d.Length > 14 ? Unix(DateTime.Parse(d[14], CultureInfo.InvariantCulture)) : 0, 4));
                for (int i = 4; i <= 8; i++)
                {
                    AcrescentarTexto(c, d[i]);
                }
                string[] propriedades = d[12].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                c.Add((byte)propriedades.Length);
                foreach (string propriedade in propriedades)
                {
                    string[] nv = propriedade.Split(new char[] { '=' }, 2);
                    AcrescentarTexto(c, nv[0]);
                    AcrescentarTexto(c, nv.Length > 1 ? nv[1] : "");
                }
                long leitor = long.Parse(d[9]);
                c.AddRange(Numero(leitor > 0 ? 1 : 0, 4));
                if (leitor > 0)
                {
                    c.Add(3);
                    c.AddRange(Numero(leitor, 4));
                    AcrescentarTexto(c, d[1] + " leitor");
                    c.Add(byte.Parse(d[10]));
                    c.Add(byte.Parse(d[11]));
                }
            }
            c.AddRange(new byte[8]);
            return c.ToArray();
        }

        /// <summary>
        /// M05_32 for one device: overwrite, the device, the employees of the file, then the CPF
        /// blocks, which the layout puts after an 11-byte responsible CPF (left as zeros here).
        /// </summary>
        private static byte[] ListaEmpregados(int dispositivo, string arquivo)
        {
            List<string[]> linhas = LerLinhas(arquivo);
            List<byte> c = new List<byte>() { 1 };
            c.AddRange(Numero(dispositivo, 4));
            c.AddRange(Numero(linhas.Count, 4));
            List<byte> cpfs = new List<byte>();
            foreach (string[] e in linhas)
            {
                Empregado(c, e, cpfs);
            }
            if (cpfs.Count > 0)
            {
                c.AddRange(Encoding.Default.GetBytes(new string('0', 11)));
                c.AddRange(cpfs);
            }
            return c.ToArray();
        }

        /// <summary>
        /// One Empregado record of an employee-file line; its CPF block (M05_32) goes to cpfs.
        /// </summary>
        private static void Empregado(List<byte> c, string[] e, List<byte> cpfs)
        {
            string pessoa = e[0].PadLeft(23, '0');
            AcrescentarTexto(c, pessoa);
            AcrescentarTexto(c, e[1]);
            AcrescentarTexto(c, e[2]);
            c.Add(e.Length > 5 ? byte.Parse(e[5]) : (byte)0);
            c.Add(e.Length > 6 ? byte.Parse(e[6]) : (byte)0);
            string[] cartoes = e[4].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            c.Add((byte)cartoes.Length);
            foreach (string cartao in cartoes)
            {
                string[] nt = cartao.Split(':');
                AcrescentarTexto(c, nt[0]);
                c.Add(byte.Parse(nt[1]));
                c.Add(0);
                AcrescentarTexto(c, pessoa);
                c.Add(0);
            }
            c.Add(0);
            if (e[3].Length > 0)
            {
                cpfs.AddRange(Numero(35, 4));
                cpfs.AddRange(Encoding.Default.GetBytes(pessoa));
                cpfs.AddRange(Encoding.Default.GetBytes(e[3].PadLeft(12, '0')));
            }
        }

        private static List<string[]> LerLinhas(string arquivo)
        {
            List<string[]> linhas = new List<string[]>();
            if (arquivo != null)
            {
                foreach (string linha in File.ReadAllLines(arquivo))
                {
                    if (linha.Trim().Length > 0 && !linha.TrimStart().StartsWith("#"))
                    {
                        linhas.Add(linha.Split(';'));
                    }
                }
            }
            return linhas;
        }

        private static byte[] Numero(long valor, int tamanho)
        {
            byte[] b = new byte[tamanho];
            for (int i = tamanho - 1; i >= 0; i--, valor >>= 8)
            {
                b[i] = (byte)valor;
            }
            return b;
        }

        private static long LerNumero(byte[] b, int pos, int tamanho)
        {
            long valor = 0;
            for (int i = 0; i < tamanho; i++)
            {
                valor = (valor << 8) | b[pos + i];
            }
            return valor;
        }

        private static long Ler(byte[] b, ref int pos, int tamanho)
        {
            long valor = LerNumero(b, pos, tamanho);
            pos += tamanho;
            return valor;
        }

        private static void AcrescentarTexto(List<byte> c, string texto)
        {
            byte[] b = Encoding.Default.GetBytes(texto);
            c.AddRange(Numero(b.Length, 2));
            c.AddRange(b);
        }

        private static string Texto(byte[] b, ref int pos)
        {
            int tamanho = (int)Ler(b, ref pos, 2);
            string texto = Encoding.Default.GetString(b, pos, tamanho);
            pos += tamanho;
            return texto;
        }

        private static long Unix(DateTime data)
        {
            return (long)(data - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        private static DateTime Data(long segundos)
        {
            return new DateTime(1970, 1, 1).AddSeconds(segundos);
        }

        private static void LogQuadro(string direcao, byte[] quadro, string detalhe)
        {
            string chave = quadro[5] + "/" + quadro[6];
            string nome;
            nomes.TryGetValue(direcao + chave, out nome);
            Log(direcao + " n=" + quadro[4] + " " + chave + " " + (nome ?? "?") + " | " + BitConverter.ToString(quadro)
                + (detalhe.Length > 0 ? " | " + detalhe : ""));
        }

        private static void Log(string texto)
        {
            lock (nomes)
            {
                Console.Out.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + texto);
                Console.Out.Flush();
            }
        }
    }
}
