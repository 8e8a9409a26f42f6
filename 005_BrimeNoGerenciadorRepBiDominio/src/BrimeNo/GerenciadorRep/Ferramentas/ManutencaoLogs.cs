using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BrimeNo.MeldaLix;

namespace BrimeNo.GerenciadorRep.Ferramentas
{
    /// <summary>
    /// Política automática de logs:
    /// menos de 2 dias = manter; a partir disso até o prazo de exclusão = compactar por
    /// data (LOG_AAAAMMDD.zip); mais antigos que o prazo (padrão 90) = excluir. Cada regra tem prazos
    /// independentes (retenção em dias) na chave
    /// HKLM\Software\Brimeno\DriverRepBrimeno (números; ausentes = padrão embutido):
    ///   LogComandosDias{Zipar,Excluir} (2/90) · LogPisCpfDias{Zipar,Excluir} (2/90)
    ///   LogExcecaoDias{Zipar,Excluir}  (2/90) · LogGeralDias{Zipar,Excluir}  (2/90)
    ///   ManutencaoLogsAtrasoMinutos (5) · ManutencaoLogsIntervaloHoras (12)
    /// Roda no mesmo processo do serviço; suas próprias mensagens saem no console
    /// e no log "manutencao".
    /// Os zips gerados são ZIP32 (limite de 4 GB).
    /// </summary>
    public static class ManutencaoLogs
    {
        /// <summary>
        /// _lock allows a single run at a time. A concurrent caller returns at once with Ignorada
        /// set.
        /// </summary>
        private static readonly object _lock = new object();
        private static readonly object _lockAgenda = new object();

        /// <summary>
        /// Liga a saída das mensagens no console (uso interativo).
        /// </summary>
        public static bool ExibirConsole = false;

        /// <summary>
        /// Substitui a data de hoje no cálculo de idade dos logs (útil em testes).
        /// null = DateTime.Today.
        /// </summary>
        public static Nullable<DateTime> DataReferencia = null;

        private const int   DIAS_MINIMOS_COMPACTAR = 2;                 // mínimo: nunca zipa o que pode ser do dia a dia
        private const string CHAVE = @"Software\Brimeno\DriverRepBrimeno";

        private static readonly Regex _reDdMm = new Regex(@"_(\d{2})\.(\d{2})_", RegexOptions.Compiled);
        /// <summary>
        /// Group 1 is the batch date. The optional _N suffix covers the names ProximoNomeLote
        /// generates.
        /// </summary>
        private static readonly Regex _reZipLote = new Regex(@"^LOG_(\d{8})(_\d+)?\.zip$",
                                                              RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// A name matches when it contains any Contem entry, ignoring case. An empty Contem is the
        /// catch-all.
        /// </summary>
        private class Regra
        {
            public string[] Contem;
            public int DiasCompactar;
            public int DiasExcluir;
        }

        /// <summary>Lê DWORD do registry; valor ausente ou inválido = padrão. Lê
        /// a cada ciclo, então mudança nas chaves vale sem reiniciar o serviço.</summary>
        private static int Ler(string nome, int padrao)
        {
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(CHAVE))
                {
                    if (rk == null) return padrao;
                    object v = rk.GetValue(nome);
                    int n;
                    // Numeric strings are accepted too, since the value is parsed from ToString.
                    // Zero is allowed, so an Excluir of 0 deletes anything older than today.
                    if (v != null && int.TryParse(v.ToString(), out n) && n >= 0) return n;
                    return padrao;
                }
            }
            catch { return padrao; }
        }

        /// <summary>Lê e aplica o mínimo de 2 dias: nada vai para ZIP antes disso.</summary>
        private static int LerDiasCompactar(string nome)
        {
            // Absent, 0 or 1 gives 2, and 10 gives 10. Nothing checks Zipar against Excluir. With
            // Zipar 30 and Excluir 10, a file is kept until it turns 11 and is then deleted, never
            // zipped.
            return Math.Max(DIAS_MINIMOS_COMPACTAR, Ler(nome, DIAS_MINIMOS_COMPACTAR));
        }

        /// <summary>
        /// Regras na ordem de avaliação — a PRIMEIRA cujo trecho bate vence. Cada
        /// tipo tem seus próprios prazos (retenção em dias) vindos do registry; os
        /// defaults ficam embutidos (2/90) e a última regra vale para qualquer arquivo sem regra.
        /// Exemplo de ajuste: cria LogGeralDiasZipar e LogGeralDiasExcluir com
        /// novos valores DWORD.
        /// </summary>
        private static Regra[] CriarRegras()
        {
            // Order matters. A name containing both LOG_COMANDOS_ and TALLANIA_EXCEPTION takes
            // the comandos rule, and the catch-all must stay last.
            return new Regra[]
            {
                new Regra { Contem = new[] { "LOG_COMANDOS_" },          // comandos: maiores logs do driver
                            DiasCompactar = LerDiasCompactar("LogComandosDiasZipar"),
                            DiasExcluir   = Ler("LogComandosDiasExcluir", 90) },
                new Regra { Contem = new[] { "_CPF_PisDuplicado" },      // pis/cpf duplicado
                            DiasCompactar = LerDiasCompactar("LogPisCpfDiasZipar"),
                            DiasExcluir   = Ler("LogPisCpfDiasExcluir", 90) },
                new Regra { Contem = new[] { "TALLANIA_EXCEPTION",      // exceção / erro crítico
                                             "LOG_ERRO_CRITICO" },
                            DiasCompactar = LerDiasCompactar("LogExcecaoDiasZipar"),
                            DiasExcluir   = Ler("LogExcecaoDiasExcluir", 90) },
                new Regra { Contem = new string[0],                      // qualquer outro (sem exceção)
                            DiasCompactar = LerDiasCompactar("LogGeralDiasZipar"),
                            DiasExcluir   = Ler("LogGeralDiasExcluir", 90) }
            };
        }

        /// <summary>
        /// Raízes a varrer: as informadas em Iniciar/Executar ou, na falta delas,
        /// o LOG ao lado do executável e o LOG em CommonApplicationData,
        /// varridas nessa ordem.
        /// </summary>
        private static List<string> Raizes()
        {
            List<string> r = new List<string>();
            // Explicit roots replace both default folders; they are not added to them.
            if (_raizesFixas != null && _raizesFixas.Length > 0) { r.AddRange(_raizesFixas); return r; }
            r.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOG"));
            r.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                               @"Brimeno\Driver Rep Brimeno\LOG"));
            return r;
        }

        /// <summary>Referência de "hoje" para o cálculo de idade — a menos que
        /// DataReferencia esteja definido (datas forjadas para teste de compactação).</summary>
        private static DateTime Hoje()
        {
            // .Date drops the time, so ages are whole days.
            return DataReferencia.HasValue ? DataReferencia.Value.Date : DateTime.Today;
        }
        private static Thread _thread;
        private static ManualResetEvent _sinalParar;
        private static volatile bool _cancelar;
        private static string[] _raizesFixas;

        /// <summary>Inicia o agendador. O primeiro ciclo roda em ManutencaoLogsAtrasoMinutos
        /// (padrão 5; passa uns minutinhos depois do start do serviço), os seguintes a cada
        /// ManutencaoLogsIntervaloHoras horas (padrão 12; até 168 = 1 semana).</summary>
        public static void Iniciar() { Iniciar(null); }
        public static void Iniciar(string[] raizes)
        {
            lock (_lockAgenda)
            {
                // A second Iniciar while running changes nothing, including the roots.
                if (_thread != null) return;
                _raizesFixas = raizes;
                _cancelar = false;
                _sinalParar = new ManualResetEvent(false);
                _thread = new Thread(Laco);
                _thread.Name = "ManutencaoLogs";
                _thread.IsBackground = true;             // serviço já reciclado não prende o processo
                _thread.Priority = ThreadPriority.BelowNormal;
                // The event is passed as the thread's state, so the loop keeps waiting on its own
                // instance after Parar clears the field.
                _thread.Start(_sinalParar);
            }
        }

        /// <summary>Sinaliza ao laço e cancela o ciclo em execução; espera até 15 s
        /// pelo fim da thread antes de liberar o processo do serviço.</summary>
        public static void Parar()
        {
            Thread th;
            ManualResetEvent sinal;
            lock (_lockAgenda)
            {
                th = _thread;
                sinal = _sinalParar;
                if (th == null) return;
                _thread = null;
                _sinalParar = null;
                _cancelar = true;
                sinal.Set();
            }
            // The event is closed only once the thread has ended, because a thread still running
            // may yet wait on it.
            if (th.Join(TimeSpan.FromSeconds(15)))
                sinal.Close();
            else
                Registrar("ManutencaoLogs: serviço parado sem aguardar o fim da execução em andamento.");
        }

        /// <summary>O primeiro ciclo roda ManutencaoLogsAtrasoMinutos (máx. 1440)
        /// depois de iniciar a thread; os seguintes a cada ManutencaoLogsIntervaloHoras,
        /// relido a cada ciclo.</summary>
        private static void Laco(object estado)
        {
            ManualResetEvent sinal = (ManualResetEvent)estado;
            // The delay is read once per thread start. Zero runs the first cycle immediately, and
            // the cap is one day.
            int atrasoMin = Math.Min(Ler("ManutencaoLogsAtrasoMinutos", 5), 1440);
            TimeSpan espera = TimeSpan.FromMinutes(atrasoMin);
            // WaitOne returns true when Parar signals, which ends the loop. A run already under
            // way stops through _cancelar.
            while (!sinal.WaitOne(espera, false))
            {
                // Exceptions are logged so a failed cycle does not end the thread.
                try { Executar(); }
                catch (Exception ex) { Registrar("ManutencaoLogs falhou: " + ex.Message); }

                // A registry value of 0 becomes 1 hour, and 500 becomes 168.
                int h = Ler("ManutencaoLogsIntervaloHoras", 12);
                if (h < 1) h = 1;
                if (h > 168) h = 168;                      // 7 dias é a espera máxima
                espera = TimeSpan.FromHours(h);
            }
        }

        public static ResultadoManutencao Executar() { return Executar(null, false); }

        /// <param name="simular">true = nada é escrito/movido/excluído; só relata o que faria.</param>
        public static ResultadoManutencao Executar(string[] raizes, bool simular)
        {
            ResultadoManutencao rr = new ResultadoManutencao();
            rr.Simulacao = simular;
            // A skipped call returns without raising ExecucaoConcluida.
            if (!Monitor.TryEnter(_lock)) { rr.Ignorada = true; return rr; }
            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                // Roots given here persist in _raizesFixas and are used by later scheduled cycles
                // as well.
                if (raizes != null) _raizesFixas = raizes;
                // The mode is static and set under _lock, so helpers read it instead of taking a
                // parameter.
                _simular = simular;
                // Rules are rebuilt on every run, so registry edits take effect without a restart.
                Regra[] regras = CriarRegras();
                foreach (string raiz in Raizes())
                {
                    if (_cancelar) break;
                    if (Directory.Exists(raiz))
                        ProcessarPasta(raiz, raiz, regras, rr);
                    else
                        Escrever("Pasta não encontrada: " + raiz);
                }
                sw.Stop();
                rr.Duracao = sw.Elapsed;
                rr.Cancelada = _cancelar;

                string resumo = rr.ToString();
                // Simular ou ciclo sem efeito real → só console; não vai para o LOG de produção.
                if (simular || (rr.ArquivosCompactados == 0 && rr.Excluidos == 0 && rr.Erros == 0 && !rr.Cancelada))
                    Escrever(resumo);
                else
                    Registrar(resumo);
            }
            finally
            {
                // The reset means that later Escrever calls follow ExibirConsole alone.
                _simular = false;
                Monitor.Exit(_lock);
            }

            // The event is raised outside the lock, and handler exceptions are swallowed.
            var cb = ExecucaoConcluida;
            if (cb != null) { try { cb(rr); } catch { } }
            return rr;
        }

        public static event Action<ResultadoManutencao> ExecucaoConcluida;

        private static void ProcessarPasta(string raiz, string dir, Regra[] regras, ResultadoManutencao r)
        {
            if (_cancelar) return;

            string[] subs, arquivos;
            // The listing is taken once, so files created later are seen on the next cycle.
            try { subs = Directory.GetDirectories(dir); arquivos = Directory.GetFiles(dir); }
            catch (Exception ex) { r.Erros++; Escrever("ERRO ao listar " + dir + ": " + ex.Message); return; }

            // Subfolders are handled first so that the parent's emptiness check at the end sees
            // them already removed.
            foreach (string s in subs)                      // desce primeiro
            {
                if (_cancelar) return;
                ProcessarPasta(raiz, s, regras, r);
            }

            DateTime hoje = Hoje();
            // Batches are keyed by log date only, so files of different rules from the same day
            // share one zip.
            Dictionary<DateTime, List<string>> compactar = new Dictionary<DateTime, List<string>>();
            Dictionary<DateTime, int> manter = new Dictionary<DateTime, int>();

            foreach (string arq in arquivos)
            {
                if (_cancelar) return;
                try
                {
                    string nome = Path.GetFileName(arq);
                    string ext = Path.GetExtension(arq).ToLowerInvariant();

                    // Only .zip.tmp files older than 24 h are deleted. Other .tmp files are never
                    // touched.
                    if (ext == ".tmp")      // sobra de lote abortado; respeita escrita simultânea
                    {
                        if (nome.EndsWith(".zip.tmp", StringComparison.OrdinalIgnoreCase)
                            && (DateTime.Now - File.GetLastWriteTime(arq)).TotalHours > 24
                            && !_simular)
                            TentarExcluir(arq);
                        continue;
                    }
                    if (ext != ".txt" && ext != ".zip") continue;   // não-log: nunca

                    DateTime data = ObterDataLog(arq);

                    // Both values are whole dates, so age counts calendar days. A date after today
                    // gives a negative age, and such files are kept.
                    int idade = (int)(hoje - data).TotalDays;
                    // Existing zips are only ever deleted by age, never re-batched.
                    if (ext == ".zip")
                    {
                        // zip de lote: a idade vem da data do lote e o prazo é o
                        // mais longo prazo de exclusão entre os logs dentro dele.
                        int prazoZip = PrazoDoZip(arq, nome, regras);
                        // The comparison is strict, so with a deadline of 90 the zip goes at age
                        // 91.
                        if (idade > prazoZip)
                        {
                            if (_simular)
                            {
                                Escrever("EXCLUIR   " + arq + "  (zip, idade " + idade + " > " + prazoZip + ")");
                                r.Excluidos++;
                            }
                            else if (TentarExcluir(arq)) r.Excluidos++;
                        }
                        continue;
                    }

                    Regra regra = RegraPorNome(regras, nome);
                    // Deletion uses > and zipping uses >=. With 2/90, age 2 is zipped, age 90 is
                    // still zipped or kept, and age 91 is deleted.
                    if (idade > regra.DiasExcluir)
                    {
                        if (_simular)
                        {
                            Escrever("EXCLUIR   " + arq + "  (idade " + idade + " > " + regra.DiasExcluir + ")");
                            r.Excluidos++;
                        }
                        else if (TentarExcluir(arq)) r.Excluidos++;
                        continue;
                    }
                    if (idade >= regra.DiasCompactar)
                    {
                        List<string> lote;
                        if (!compactar.TryGetValue(data, out lote))
                        {
                            lote = new List<string>();
                            compactar[data] = lote;
                        }
                        lote.Add(arq);
                    }
                    else
                    {
                        int k;
                        manter.TryGetValue(data, out k);
                        manter[data] = k + 1;
                        if (_simular) Escrever("MANTER    " + arq + "  (idade " + idade + ")");
                    }
                }
                catch (Exception ex) { r.Erros++; Escrever("ERRO em " + arq + ": " + ex.Message); }
            }

            List<DateTime> datas = new List<DateTime>(compactar.Keys);
            datas.Sort();                                   // ordem cronológica
            foreach (DateTime data in datas)
            {
                if (_cancelar) return;
                int qtdManter;
                manter.TryGetValue(data, out qtdManter);
                // Todos os arquivos do mesmo dia vão para um único LOG_AAAAMMDD.zip;
                // se algum arquivo do mesmo dia ainda é mantido, o lote inteiro espera.
                if (qtdManter > 0) continue;
                try
                {
                    // A failed batch is counted and logged, and the other dates still run.
                    if (_simular) SimularLote(dir, data, compactar[data], r);
                    else CompactarLote(dir, data, compactar[data], r);
                }
                catch (Exception ex)
                {
                    r.Erros++;
                    Registrar("Falha ao compactar lote " + data.ToString("yyyyMMdd") + " em " + dir + ": " + ex.Message);
                }
            }

            // Roots are never removed, only subfolders left empty after this pass.
            if (!_simular && !_cancelar && !string.Equals(dir, raiz, StringComparison.OrdinalIgnoreCase))
                TentarRemoverPastaVazia(dir);
        }

        /// <summary>Parte o lote nos mesmos limites do CompactarParte (1 GB / 20.000
        /// entradas) e imprime o que geraria; nenhum arquivo é aberto para escrita,
        /// movido ou excluído.</summary>
        private static void SimularLote(string dir, DateTime data, List<string> arquivos, ResultadoManutencao r)
        {
            // Sorting changes the caller's list. It uses the same order as CompactarLote, so the
            // simulated parts match the real ones.
            arquivos.Sort(StringComparer.OrdinalIgnoreCase);
            List<List<string>> partes = Particionar(arquivos);
            // The name is computed once here. A real run calls ProximoNomeLote per part and gets
            // _2, _3, so simulation labels the parts instead.
            string nomeBase = Path.GetFileName(ProximoNomeLote(dir, data));
            for (int p = 0; p < partes.Count; p++)
            {
                string destino = partes.Count > 1 ? nomeBase + " (parte " + (p + 1) + "/" + partes.Count + ")" : nomeBase;
                foreach (string arq in partes[p])
                {
                    Escrever("COMPACTAR " + arq + "  ->  " + destino);
                    r.ArquivosCompactados++;
                    try { r.BytesOriginais += new FileInfo(arq).Length; } catch { }
                }
                r.ZipsCriados++;
            }
        }

        private static void CompactarLote(string dir, DateTime data, List<string> arquivos, ResultadoManutencao r)
        {
            // Em uso por outro processo → o lote inteiro fica para o próximo
            // ciclo; remover a parte antes da falha exigiria consultar o zip.
            List<string> aptos = new List<string>();
            foreach (string arq in arquivos)
            {
                if (_cancelar) return;
                // One busy file postpones the whole date batch before anything is written.
                // LotesAdiados rises once per batch, not per file.
                if (EmUso(arq))
                {
                    r.LotesAdiados++;
                    Escrever("ADIADO    lote " + data.ToString("yyyyMMdd") + " em " + dir
                             + " (arquivo em uso: " + Path.GetFileName(arq) + ")");
                    return;
                }
                // Files of 0xFFFFFFFF bytes or more are left in place and logged on every cycle.
                // The rest of the batch still goes ahead, and the age rules still delete them.
                if (new FileInfo(arq).Length >= 4294967295L)
                    Registrar("Arquivo maior que 4 GB não será compactado: " + arq);
                else
                    aptos.Add(arq);
            }
            aptos.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (List<string> parte in Particionar(aptos))
            {
                if (_cancelar) return;
                // When a part fails, the remaining parts stop. Earlier parts are already renamed
                // and their originals removed. The rest are retried next cycle under the next free
                // suffix.
                if (!CompactarParte(dir, data, parte, r)) return;
            }
        }

        private static bool CompactarParte(string dir, DateTime data, List<string> arquivos, ResultadoManutencao r)
        {
            // The name is chosen at write time. If LOG_AAAAMMDD.zip exists from an earlier cycle
            // or part, the result is LOG_AAAAMMDD_2.zip, then _3, and so on.
            string zipPath = ProximoNomeLote(dir, data);
            // The ".zip.tmp" suffix lets ProcessarPasta treat a temp left by a crash as stale and
            // delete it after 24 h. Its extension is .tmp, so it is never taken for a batch zip.
            string temp = zipPath + ".tmp";
            long orig;
            try
            {
                orig = ZipLote.Criar(temp, arquivos);
                // File.Move throws if the destination exists. In that case the temp is deleted and
                // the part counts as an error.
                File.Move(temp, zipPath);                    // só a parte pronta fica com o nome final
            }
            catch (Exception ex)
            {
                TentarExcluir(temp);
                // Cancellation surfaces as OperationCanceledException from Criar. It cleans up the
                // temp but is not counted as an error.
                if (!_cancelar) { r.Erros++; Registrar("Falha ao compactar " + zipPath + ": " + ex.Message); }
                return false;
            }

            r.ZipsCriados++;
            r.BytesOriginais += orig;
            try { r.BytesCompactados += new FileInfo(zipPath).Length; } catch { }

            // Compactar e Excluir: originais removidos só depois do rename.
            foreach (string arq in arquivos)
            {
                // TentarExcluir also returns true for a file that is already gone.
                if (TentarExcluir(arq)) r.ArquivosCompactados++;
                else { r.Erros++; Registrar("Compactado em " + Path.GetFileName(zipPath) + " mas não removido: " + arq); }
            }
            return true;
        }

        /// <summary>Mantém cada zip do lote do dia dentro do limite de 1 GB e 20.000
        /// entradas.</summary>
        private static List<List<string>> Particionar(List<string> arquivos)
        {
            List<List<string>> partes = new List<List<string>>();
            List<string> atual = new List<string>();
            long bytesAtual = 0;
            foreach (string arq in arquivos)
            {
                long tam = 0;
                try { tam = new FileInfo(arq).Length; } catch { }
                // The Count > 0 guard gives an oversized single file its own part instead of an
                // empty one. Example: 600 MB, 600 MB and 100 MB give [600] and [600, 100].
                if (atual.Count > 0 &&
                    (bytesAtual + tam > LIMITE_BYTES_POR_ZIP || atual.Count >= LIMITE_ENTRADAS_POR_ZIP))
                {
                    partes.Add(atual);
                    atual = new List<string>();
                    bytesAtual = 0;
                }
                atual.Add(arq);
                bytesAtual += tam;
            }
            if (atual.Count > 0) partes.Add(atual);
            return partes;
        }

        private const long LIMITE_BYTES_POR_ZIP = 1024L * 1024 * 1024;   // 1 GB
        /// <summary>
        /// 65535 is the most that the 16-bit entry count in the end record can hold.
        /// </summary>
        private const int LIMITE_ENTRADAS_POR_ZIP = 20000;               // bem abaixo de 65535

        private static string ProximoNomeLote(string dir, DateTime data)
        {
            string baseNome = "LOG_" + data.ToString("yyyyMMdd");
            string zipPath = Path.Combine(dir, baseNome + ".zip");
            int n = 2;
            while (File.Exists(zipPath))
            {
                zipPath = Path.Combine(dir, baseNome + "_" + n + ".zip");
                n++;
            }
            return zipPath;
        }

        /// <summary>Prazo de um .zip existente: nome fora do padrão LOG_AAAAMMDD.zip →
        /// prazo pela regra do nome; zip de lote ilegível ou vazio → maior prazo entre as
        /// regras; senão → maior prazo de exclusão entre suas entradas.</summary>
        private static int PrazoDoZip(string arq, string nome, Regra[] regras)
        {
            // A zip outside the batch pattern is judged by its own name's rule. Its date comes
            // from ObterDataLog's later fallbacks.
            if (!_reZipLote.IsMatch(nome))
                return RegraPorNome(regras, nome).DiasExcluir;

            List<string> entradas = ListarEntradas(arq);
            // An unreadable or empty batch zip gets the longest delete deadline of all rules, so
            // it is kept as long as any rule allows.
            if (entradas == null || entradas.Count == 0)
                return MaiorPrazoExcluir(regras);
            int prazo = 0;
            foreach (string e in entradas)
            {
                // Entries carry the original file names, so the same Contem rules apply to them.
                int p = RegraPorNome(regras, e).DiasExcluir;   // entrada pelo próprio nome
                if (p > prazo) prazo = p;
            }
            return prazo;
        }

        private static int MaiorPrazoExcluir(Regra[] regras)
        {
            int prazo = 0;
            foreach (Regra rg in regras)
                if (rg.DiasExcluir > prazo) prazo = rg.DiasExcluir;
            return prazo;
        }

        /// <summary>Lista os nomes no diretório central. Arquivo inválido → null (vale o maior prazo).</summary>
        private static List<string> ListarEntradas(string zipPath)
        {
            try
            {
                using (FileStream fs = new FileStream(zipPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    long len = fs.Length;
                    // 22 bytes is the smallest end-of-central-directory record. The window covers
                    // it plus the largest possible 65535-byte comment.
                    if (len < 22) return null;
                    int janela = (int)Math.Min(len, 22 + 0xFFFF);
                    byte[] fim = new byte[janela];
                    fs.Seek(len - janela, SeekOrigin.Begin);
                    LerTudo(fs, fim);
                    int eocd = -1;
                    // The scan runs backwards from the last spot where a full record fits, so the
                    // signature nearest the end wins.
                    for (int i = janela - 22; i >= 0; i--)
                        if (fim[i] == 0x50 && fim[i + 1] == 0x4B && fim[i + 2] == 0x05 && fim[i + 3] == 0x06)
                        { eocd = i; break; }
                    if (eocd < 0) return null;
                    // The offsets within the end record are 10 for the total entry count, 12 for
                    // the directory size and 16 for the directory offset.
                    int total = BitConverter.ToUInt16(fim, eocd + 10);
                    uint dirTam = BitConverter.ToUInt32(fim, eocd + 12);
                    uint dirOff = BitConverter.ToUInt32(fim, eocd + 16);
                    // The sum is taken in long so the uint addition cannot wrap.
                    if ((long)dirOff + dirTam > len) return null;
                    byte[] dir = new byte[(int)dirTam];
                    fs.Seek(dirOff, SeekOrigin.Begin);
                    LerTudo(fs, dir);
                    List<string> nomes = new List<string>();
                    int p = 0;
                    // The loop stops at the declared count, at the end of the buffer, or at the
                    // first bad signature. Names read so far are still returned.
                    for (int i = 0; i < total && p + 46 <= dir.Length; i++)
                    {
                        if (BitConverter.ToUInt32(dir, p) != 0x02014B50) break;
                        // The fixed central header is 46 bytes, and the name lengths sit at 28, 30
                        // and 32. The name follows the fixed part.
                        ushort nLen = BitConverter.ToUInt16(dir, p + 28);
                        ushort eLen = BitConverter.ToUInt16(dir, p + 30);
                        ushort cLen = BitConverter.ToUInt16(dir, p + 32);
                        if (p + 46 + nLen > dir.Length) break;
                        // Names are always decoded as UTF-8, which matches bit 11 as set by
                        // ZipLote.
                        nomes.Add(Encoding.UTF8.GetString(dir, p + 46, nLen));
                        p += 46 + nLen + eLen + cLen;
                    }
                    return nomes;
                }
            }
            catch { return null; }
        }

        private static void LerTudo(Stream s, byte[] buf)
        {
            int lido = 0;
            while (lido < buf.Length)
            {
                int r = s.Read(buf, lido, buf.Length - lido);
                // A short read throws. ListarEntradas catches it and returns null.
                if (r <= 0) throw new EndOfStreamException();
                lido += r;
            }
        }

        /// <summary>A data do arquivo vem do NOME, porque timestamp em cópia de backup
        /// não é confiável: LOG_AAAAMMDD.zip, pasta de lote .../LOG/AAAAMMDD/ e, onde
        /// ainda não passa disso, o legado DD.MM. Só sem nenhum nome aceitável é que
        /// vale a data de modificação.</summary>
        private static DateTime ObterDataLog(string arq)
        {
            string nome = Path.GetFileName(arq);

            DateTime data;
            // Precedence: batch zip name, then a yyyyMMdd folder, then the legacy DD.MM, then the
            // last write time.
            Match mZip = _reZipLote.Match(nome);
            if (mZip.Success &&
                DateTime.TryParseExact(mZip.Groups[1].Value, "yyyyMMdd",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                return data.Date;

            // Every file inside an 8-character yyyyMMdd folder takes the folder's date, whatever
            // its own name says.
            string pasta = Path.GetFileName(Path.GetDirectoryName(arq));
            if (pasta != null && pasta.Length == 8 &&
                DateTime.TryParseExact(pasta, "yyyyMMdd",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                return data.Date;

            Match m = _reDdMm.Match(nome);
            if (m.Success)
            {
                // The regex guarantees two digits, so Parse cannot fail here.
                int dia = int.Parse(m.Groups[1].Value);
                int mes = int.Parse(m.Groups[2].Value);
                DateTime hoje = Hoje();
                try
                {
                    // A day-month later than today is taken as last year's. Impossible pairs such
                    // as 31.02 or 00.13 throw and fall through to the write time.
                    DateTime dtLegado = new DateTime(hoje.Year, mes, dia);
                    if (dtLegado > hoje) dtLegado = new DateTime(hoje.Year - 1, mes, dia);
                    return dtLegado;
                }
                catch (ArgumentOutOfRangeException) { }
            }
            return File.GetLastWriteTime(arq).Date;
        }

        private static Regra RegraPorNome(Regra[] regras, string nome)
        {
            foreach (Regra rg in regras)
            {
                // An empty Contem matches everything, so no rule after it is ever reached.
                if (rg.Contem.Length == 0) return rg;          // regra genérica
                foreach (string trecho in rg.Contem)
                    if (nome.IndexOf(trecho, StringComparison.OrdinalIgnoreCase) >= 0)
                        return rg;
            }
            // This is reached only if no catch-all rule exists.
            return regras[regras.Length - 1];
        }

        /// <summary>Arquivo em uso por outro processo bloqueia a compactação, por isso
        /// o lote é adiado para o próximo ciclo, sem contar como erro
        /// (ResultadoManutencao.LotesAdiados).</summary>
        private static bool EmUso(string arq)
        {
            // Opening for ReadWrite with FileShare.None fails while any other handle is open. A
            // read-only file is refused too, and also counts as in use.
            try { using (File.Open(arq, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { return false; } }
            catch (IOException) { return true; }
            catch (UnauthorizedAccessException) { return true; }
        }

        private static bool TentarExcluir(string arq)
        {
            try
            {
                // A missing file counts as success.
                if (File.Exists(arq))
                {
                    FileAttributes atr = File.GetAttributes(arq);
                    // File.Delete refuses read-only files, so the attribute is cleared first.
                    if ((atr & FileAttributes.ReadOnly) != 0)
                        File.SetAttributes(arq, atr & ~FileAttributes.ReadOnly);
                    File.Delete(arq);
                }
                return true;
            }
            catch { return false; }
        }

        private static void TentarRemoverPastaVazia(string dir)
        {
            try
            {
                // Any remaining entry, even a .tmp, keeps the folder.
                if (Directory.GetFileSystemEntries(dir).Length != 0) return;
                // Three tries, 500 ms apart, allow for brief locks.
                for (int tentativa = 1; tentativa <= 3; tentativa++)
                {
                    try
                    {
                        DirectoryInfo di = new DirectoryInfo(dir);
                        if ((di.Attributes & FileAttributes.ReadOnly) != 0)
                            di.Attributes &= ~FileAttributes.ReadOnly;
                        di.Delete();
                        return;
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        if (tentativa == 3) { Registrar("Sem permissão para remover pasta " + dir + ": " + ex.Message); return; }
                        Thread.Sleep(500);
                    }
                    catch (IOException ex)
                    {
                        if (tentativa == 3) { Registrar("Pasta em uso, não removida " + dir + ": " + ex.Message); return; }
                        Thread.Sleep(500);
                    }
                }
            }
            catch (Exception ex) { Registrar("Falha ao avaliar pasta " + dir + ": " + ex.Message); }
        }

        private static bool _simular;

        /// <summary>Relatório de operador: console quando interativo ou em simulação.</summary>
        private static void Escrever(string msg)
        {
            if (ExibirConsole || _simular)
                try { Console.WriteLine(msg); } catch { }
        }

        /// <summary>Registro de produção: vai para o log "manutencao", além do console.</summary>
        private static void Registrar(string msg)
        {
            Escrever(msg);
            try { SeniorLogs.getInstance().GravarLog("manutencao", msg); } catch { }
        }

        /// <summary>
        /// Gravador mínimo de ZIP (deflate, ZIP32, nomes em UTF-8) para os lotes de log.
        /// </summary>
        private static class ZipLote
        {
            private sealed class Entrada
            {
                public byte[] Nome;
                public ushort Hora, Dia;
                public uint Crc, Comprimido, Original, Offset;
            }

            /// <summary>
            /// This builds the standard reflected CRC-32 table that ZIP uses.
            /// </summary>
            private static readonly uint[] _tabelaCrc = MontarTabela();

            private static uint[] MontarTabela()
            {
                uint[] t = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    uint c = i;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[i] = c;
                }
                return t;
            }

            private static ushort DosHora(DateTime d)
            {
                // DOS time has 2-second resolution. Example: 13:45:31 packs hour 13, minute 45 and
                // 15.
                return (ushort)((d.Hour << 11) | (d.Minute << 5) | (d.Second / 2));
            }

            private static ushort DosData(DateTime d)
            {
                int ano = d.Year;
                if (ano < 1980) ano = 1980;
                // The DOS year is a 7-bit offset from 1980.
                if (ano > 2107) ano = 2107;            // limites do formato DOS
                return (ushort)(((ano - 1980) << 9) | (d.Month << 5) | d.Day);
            }

            /// <returns>bytes originais incorporados</returns>
            public static long Criar(string zipPath, List<string> arquivos)
            {
                List<Entrada> entradas = new List<Entrada>();
                byte[] buf = new byte[80 * 1024];
                long origTotal = 0;

                // Create truncates a temp left from an earlier attempt.
                using (FileStream fs = new FileStream(zipPath, FileMode.Create, FileAccess.Write, FileShare.None))
                using (BinaryWriter w = new BinaryWriter(fs))
                {
                    foreach (string arq in arquivos)
                    {
                        if (_cancelar) throw new OperationCanceledException();

                        Entrada e = new Entrada();
                        e.Nome = Encoding.UTF8.GetBytes(Path.GetFileName(arq));
                        DateTime dt = File.GetLastWriteTime(arq);
                        e.Hora = DosHora(dt);
                        e.Dia = DosData(dt);

                        // Offsets are stored as uint in the central directory, so they must fit in
                        // 32 bits.
                        long offsetCabecalho = fs.Position;
                        if (offsetCabecalho >= 0xFFFFFFFFL) throw new IOException("Zip excede o limite ZIP32.");
                        e.Offset = (uint)offsetCabecalho;

                        // cabeçalho local: sizes ficam zerados até saber os bytes comprimidos
                        w.Write(0x04034b50u);
                        w.Write((ushort)20);
                        w.Write((ushort)0x0800);     // bit11: nomes em UTF-8
                        w.Write((ushort)8);          // deflate
                        w.Write(e.Hora);
                        w.Write(e.Dia);
                        w.Write(0u);
                        w.Write(0u);
                        w.Write(0u);
                        w.Write((ushort)e.Nome.Length);
                        w.Write((ushort)0);
                        w.Write(e.Nome);
                        // Flush the BinaryWriter before DeflateStream writes straight to fs.
                        // Otherwise the buffered header bytes could land after the compressed
                        // data, and Position would not be exact.
                        w.Flush();

                        long inicioDados = fs.Position;
                        // The CRC starts as all ones and is inverted at the end.
                        uint crc = 0xFFFFFFFFu;
                        long orig = 0;

                        // leaveOpen is true so that disposing DeflateStream writes the final block
                        // without closing the zip stream. Because the source is opened with
                        // FileShare.Read, a writer holding the file makes this throw, and the
                        // whole part fails.
                        using (FileStream src = new FileStream(arq, FileMode.Open, FileAccess.Read, FileShare.Read))
                        using (DeflateStream d = new DeflateStream(fs, CompressionMode.Compress, true))
                        {
                            int lido;
                            while ((lido = src.Read(buf, 0, buf.Length)) > 0)
                            {
                                if (_cancelar) throw new OperationCanceledException();
                                for (int i = 0; i < lido; i++)
                                    crc = _tabelaCrc[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
                                d.Write(buf, 0, lido);
                                orig += lido;
                            }
                        }

                        // entrada de 0 bytes: grava um bloco deflate vazio válido
                        if (fs.Position == inicioDados) { fs.WriteByte(3); fs.WriteByte(0); }

                        crc = ~crc;
                        long fimDados = fs.Position;
                        long comp = fimDados - inicioDados;
                        // 0xFFFFFFFF is the ZIP64 marker, so sizes at or above it are rejected.
                        // This is the same threshold CompactarLote checks.
                        if (comp >= 0xFFFFFFFFL || orig >= 0xFFFFFFFFL || fimDados >= 0xFFFFFFFFL)
                            throw new IOException("Arquivo excede o limite ZIP32.");

                        e.Crc = crc;
                        e.Comprimido = (uint)comp;
                        e.Original = (uint)orig;
                        origTotal += orig;

                        // The CRC field starts 14 bytes into the local header: signature 4,
                        // version 2, flags 2, method 2, time 2, date 2. The three zero fields
                        // written above are patched here.
                        fs.Seek(offsetCabecalho + 14, SeekOrigin.Begin);   // volta ao CRC e tamanhos
                        w.Write(e.Crc);
                        w.Write(e.Comprimido);
                        w.Write(e.Original);
                        w.Flush();
                        fs.Seek(fimDados, SeekOrigin.Begin);

                        entradas.Add(e);
                    }

                    long inicioDir = fs.Position;
                    foreach (Entrada e in entradas)
                    {
                        w.Write(0x02014b50u);
                        w.Write((ushort)20);         // "feito por": 2.0 / MS-DOS
                        w.Write((ushort)20);         // precisa de 2.0
                        w.Write((ushort)0x0800);
                        w.Write((ushort)8);
                        w.Write(e.Hora);
                        w.Write(e.Dia);
                        w.Write(e.Crc);
                        w.Write(e.Comprimido);
                        w.Write(e.Original);
                        w.Write((ushort)e.Nome.Length);
                        w.Write((ushort)0);          // extra
                        w.Write((ushort)0);          // comentário
                        w.Write((ushort)0);          // disco
                        w.Write((ushort)0);          // atributos internos
                        w.Write(0x00000020u);        // arquivo comum
                        w.Write(e.Offset);
                        w.Write(e.Nome);
                    }
                    w.Flush();

                    long tamDir = fs.Position - inicioDir;
                    if (fs.Position >= 0xFFFFFFFFL) throw new IOException("Zip excede o limite ZIP32.");
                    w.Write(0x06054b50u);
                    w.Write((ushort)0);
                    w.Write((ushort)0);
                    // The 20000-entry limit keeps this count within 16 bits.
                    w.Write((ushort)entradas.Count);
                    w.Write((ushort)entradas.Count);
                    w.Write((uint)tamDir);
                    w.Write((uint)inicioDir);
                    w.Write((ushort)0);              // comentário do arquivo
                    w.Flush();
                }
                // The value is returned after disposal closes the file, so CompactarParte can
                // rename it.
                return origTotal;
            }
        }
    }
}
