/*
 * Writes two logs into a dated folder. Communication entries are passed to a BackgroundWorker,
 * buffered in memory and flushed in batches under a static lock. Exception entries are appended at
 * once under a one-slot semaphore. Both paths share the instance from GetInstance, the folder path
 * and the day check, and that check can close the shared writer and rescan both files. Whether
 * communication logging runs is read from the registry for each entry. Full files are shifted into
 * numbered copies by CascatarArquivo.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using Tallania.Entidades;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;

namespace Tallania.LOG
{
    /// <summary>
    /// Writes two rotating daily logs under a dated folder: device traffic (Comunicacao_Senior) and
    /// exceptions (TALLANIA_EXCEPTION). Once a file passes the size cap, it is shifted to numbered
    /// copies.
    /// </summary>
    public class LOGManager
    {
        /// <summary>
        /// Static lock held by IniciarGravacao across buffering, flushing and rotation.
        /// </summary>
        private static object objSenior = new object();
        /// <summary>
        /// Writer for the communication file only. It is opened on the first flush and closed on
        /// size rotation, on a day change, or when the 30-second check fires.
        /// </summary>
        private StreamWriter escreveLog;
        private string diretorioLog;
        /// <summary>
        /// Entries waiting to be written; replaced with a new list after each flush.
        /// </summary>
        private List<string> listaLogs = new List<string>();
        /// <summary>
        /// Time of the last timed close, compared against the clock by the 30-second check.
        /// </summary>
        private DateTime ultimaAtualzacao = DateTime.Now;
        /// <summary>
        /// Rotation threshold: 5 * 1024 * 1024 = 5,242,880 bytes.
        /// </summary>
        private int maximoBytes = 1024 * 1024 * 5; //5MB
        /// <summary>
        /// Running size totals per file: seeded from the existing file size, then increased by the
        /// UTF-8 byte count of each entry.
        /// </summary>
        private int qtdBytesArquivoException;
        private int qtdBytesArquivoSenior;
        /// <summary>
        /// Numbered-copy index per file; rotation increases it up to 50 and passes it to
        /// CascatarArquivo.
        /// </summary>
        private int numeroArquivoSenior;
        private int numeroArquivoException;
        /// <summary>
        /// One-slot semaphore, so only one thread writes the exception file at a time.
        /// </summary>
        private static Semaphore PoolException = new Semaphore(1,1);
        /// <summary>
        /// Date of the exception path's last day check; ValidarViradaDeDia compares only its day of
        /// month.
        /// </summary>
        DateTime dataException = DateTime.Now;
        DateTime dataGeral = DateTime.Now;
        DateTime dataSenior = DateTime.Now;
      

        public static LOGManager Log { get; set; }
        /// <summary>
        /// The first call builds the instance, which resolves the folder and scans existing files;
        /// later calls return the same object unless Log is reassigned.
        /// </summary>
        public static LOGManager GetInstance()
        {
            if (Log == null)
            {
                Log = new LOGManager();
            }
            return Log;
        }

        public LOGManager()
        {

            // Resolves and creates today's folder before both files in it are scanned.
            diretorioLog = VerificaDiretorioTemp();

            // Paths are passed without the .txt extension, because ValidarCaminho appends it
            // together with the numbered suffixes.
            ValidarCaminho(diretorioLog + "\\LOG_" + DateTime.Now.ToString("dd.MM") + "_Comunicacao_Senior", ref numeroArquivoSenior, ref qtdBytesArquivoSenior);
            ValidarCaminho(diretorioLog + "\\LOG_" + DateTime.Now.ToString("dd.MM") + "_TALLANIA_EXCEPTION", ref numeroArquivoException, ref qtdBytesArquivoException);
        }
        /// <summary>
        /// When the day of month differs from the stored date, resets the given counter, closes the
        /// shared writer, resolves the new dated folder and rescans both files through
        /// ValidarCaminho.
        /// </summary>
        private void ValidarViradaDeDia(ref DateTime data, ref int numero)
        {

            if (data.Day != DateTime.Now.Day)
            {
                data = DateTime.Now;
                numero = 0;
                // Closed before the folder changes, so the next flush opens a file under the new
                // path.
                FecharEscrevedor();
                diretorioLog = VerificaDiretorioTemp();

                ValidarCaminho(diretorioLog + "\\LOG_" + DateTime.Now.ToString("dd.MM") + "_Comunicacao_Senior", ref numeroArquivoSenior, ref qtdBytesArquivoSenior);
                ValidarCaminho(diretorioLog + "\\LOG_" + DateTime.Now.ToString("dd.MM") + "_TALLANIA_EXCEPTION", ref numeroArquivoException, ref qtdBytesArquivoException);

            }
        }
        /// <summary>
        /// Ignores any error so that closing never interrupts logging, and leaves the field null so
        /// the next flush opens a new writer.
        /// </summary>
        private void FecharEscrevedor()
        {
            try
            {

                if (escreveLog != null)
                {
                    escreveLog.Dispose();
                    escreveLog.Close();
                    escreveLog = null;
                }

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reads the GravarLogSenior value under a fixed registry path in LocalMachine ending in
        /// Utils.NomeSistema. A missing key returns false. Any exception returns true, including a
        /// missing value, whose ToString on null throws, or a refused writable open.
        /// </summary>
        public bool isGravarLogSenior()
        {
            try
            {
                bool LogSenior = false;
                Microsoft.Win32.RegistryKey chave = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true);
                chave = chave.OpenSubKey("Brimeno", true);
                if (chave != null)
                {
                    chave = chave.OpenSubKey(Utils.NomeSistema, true);
                    if (chave != null)
                    {
                        // A value that does not parse as a boolean leaves LogSenior false.
                        bool.TryParse(chave.GetValue("GravarLogSenior").ToString(), out LogSenior);
                    }
                }
                return LogSenior;
            }
            catch (Exception)
            {
                return true;
            }
        }
        /// <summary>
        /// Returns the CAMINHOLOGS value, or an empty string when a key or the value is missing or
        /// the read throws.
        /// </summary>
        private static string CaminhoLog()
        {
            try
            {
                string caminho = "";
                Microsoft.Win32.RegistryKey chave = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true);
                chave = chave.OpenSubKey("Brimeno", true);
                if (chave != null)
                {
                    chave = chave.OpenSubKey(Utils.NomeSistema, true);
                    if (chave != null && chave.GetValue("CAMINHOLOGS") != null)
                    {
                        caminho = chave.GetValue("CAMINHOLOGS").ToString();
                    }
                }
                return caminho;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Runs on BackgroundWorker threads and buffers each entry. It writes only when more than
        /// five entries are pending or the size total passes the cap, so the sixth buffered entry
        /// triggers a write of all six.
        /// </summary>
        public void IniciarGravacao(string log)
        {
            lock (objSenior)
            {
                try
                {
                    // The registry is checked for every entry, so changing the value takes effect
                    // without a restart.
                    if (isGravarLogSenior())
                    {

                        ValidarViradaDeDia(ref dataSenior, ref numeroArquivoSenior);

                        string Caminho = diretorioLog + "\\LOG_" + DateTime.Now.ToString("dd.MM") + "_Comunicacao_Senior.txt";

                        Thread.BeginCriticalRegion();
                        listaLogs.Add(log);
                        // Counted when the entry is buffered, so the total includes entries not
                        // yet on disk.
                        qtdBytesArquivoSenior += Encoding.UTF8.GetBytes(log).Length;
                        if (listaLogs.Count > 5 || qtdBytesArquivoSenior > maximoBytes)
                        {
               
                            Stopwatch sw = new Stopwatch();

                            if (escreveLog == null)
                            {
                                // Opened in append mode, so the existing content of today's file
                                // is kept.
                                escreveLog = new StreamWriter(Caminho, true);
                            }

                            foreach (string lo in listaLogs)
                            {
                                escreveLog.WriteLine(lo);
                            }

                            listaLogs = new List<string>();
                            // An over-cap file is closed after writing and shifted into numbered
                            // copies, so the next flush starts a fresh base file.
                            if (qtdBytesArquivoSenior > maximoBytes)
                            {
                                FecharEscrevedor();
                                // The index stops growing at 50; from then on each cascade deletes
                                // the _50 copy to make room.
                                numeroArquivoSenior = numeroArquivoSenior == 50 ? numeroArquivoSenior : numeroArquivoSenior + 1;
                                qtdBytesArquivoSenior = 0;

                                CascatarArquivo(Caminho, numeroArquivoSenior);
                            }

                        }
                        Thread.EndCriticalRegion();
                    }
                }
                catch (Exception ex)
                {
                    // Failures are sent to the exception log and never reach the BackgroundWorker.
                    GetInstance().GravaLogException(ex);
                }
                finally
                {
                    if (escreveLog != null)
                    {
                        // Closes the writer once more than 30 seconds have passed since the last
                        // timed close, which flushes its buffer to disk; Math.Abs handles a clock
                        // moved backwards the same way.
                        if (Math.Abs(DateTime.Now.Subtract(ultimaAtualzacao).TotalSeconds) > 30) // 30seg
                        {
                            FecharEscrevedor();
                            ultimaAtualzacao = DateTime.Now;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Shifts copies upward from the highest index. For numero 3 it deletes _3 and moves _2 to
        /// _3, then moves _1 to _2, then moves the base file to _1. Any error, such as a missing
        /// intermediate copy, silently stops the cascade with the remaining moves undone.
        /// </summary>
        private void CascatarArquivo(string caminho, int numero)
        {
            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                for (int i = numero; i > 0; i--)
                {
                    //Para mover o arquivo atual
                    Thread.Sleep(100);
                    if (File.Exists(caminho.Replace(".txt", "_" + i + ".txt")))
                    {
                        File.Delete(caminho.Replace(".txt", "_" + i + ".txt"));
                    }
                    if (i == 1)
                    {
                        File.Move(caminho, caminho.Replace(".txt", "_" + i + ".txt"));
                    }
                    else
                    {
                        File.Move(caminho.Replace(".txt", "_" + (i - 1) + ".txt"), caminho.Replace(".txt", "_" + i + ".txt"));
                    }
                }
                sw.Stop();
                DateTime resulttime = new DateTime(sw.ElapsedTicks);

            }
            catch (Exception)
            {


            }

        }
        /// <summary>
        /// Seeds the size total from the base file, then probes the base name, _1, _2 and so on,
        /// starting at the current numero, until a name is missing. For example, with the base file
        /// and _1 present and _2 missing, numero ends at 1.
        /// </summary>
        private void ValidarCaminho(string caminho, ref int numero, ref int qtdbytes)
        {
            string novoNome = "";
            try
            {

                if (File.Exists(caminho + ".txt"))
                {
                    // Reads the whole file only to get its length; when the file does not exist,
                    // the previous total is kept.
                    qtdbytes = File.ReadAllBytes(caminho + ".txt").Length;

                }
                bool continuar = false;
                do
                {
                    novoNome = caminho + (numero == 0 ? "" : "_" + numero.ToString()) + ".txt";
                    if (File.Exists(novoNome))
                    {
                        numero = numero + 1;
                    }
                    else
                    {
                        numero = numero - 1;
                        break;
                    }
                }
                while (!continuar);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the entry on the caller's thread, so the timestamp is the call time, then hands
        /// the write to a new BackgroundWorker; entries can therefore reach the file out of call
        /// order.
        /// </summary>
        public void GravarLogSenior(string mensagem, string buffer)
        {
            try
            {
                // PadRight(35) aligns the content column; longer messages are not cut.
                string log = "LOG:" + DateTime.Now.ToString("HH:mm:ss fff") + " Mensagem: " + mensagem.PadRight(35, ' ') + "| Conteúdo " + buffer;
                BackgroundWorker bw = new BackgroundWorker();
                bw.WorkerSupportsCancellation = true;
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                bw.RunWorkerAsync(log);
            }
            catch (Exception)
            {
            }
        }
        public void GravarLogSenior(string mensagem, byte[] pacote)
        {
            try
            {
                // BitConverter.ToString gives hyphen-separated hex pairs, e.g. {0x09, 0x00}
                // becomes "09-00".
                string buffer = BitConverter.ToString(pacote);
                string log = "LOG:" + DateTime.Now.ToString("HH:mm:ss fff") + " Mensagem: " + mensagem.PadRight(35, ' ') + "| Conteúdo " + buffer;
                BackgroundWorker bw = new BackgroundWorker();
                bw.WorkerSupportsCancellation = true;
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                bw.RunWorkerAsync(log);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Disposes each worker once its work has finished.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).Dispose();
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            string log = (string)e.Argument;
            IniciarGravacao(log);
        }
        /// <summary>
        /// Opens, appends and closes the exception file on every call, so nothing is buffered; only
        /// the message line counts toward the size total, not the trace line.
        /// </summary>
        public void GravaLogException(Exception erro)
        {

            try
            {
                // Waited inside the try, so the finally releases the slot even when writing fails.
                PoolException.WaitOne();
                Thread.BeginCriticalRegion();

                // The day check here can also close the shared communication writer.
                ValidarViradaDeDia(ref dataException, ref numeroArquivoException);

                string caminho = diretorioLog + "\\LOG_" + DateTime.Now.ToString("dd.MM") + "_TALLANIA_EXCEPTION.txt";
              
                StreamWriter escreveLogg = new StreamWriter(caminho, true);

                string m1 = "LOG:" + DateTime.Now.ToString("HH:mm:ss fff") + " Erro: " + erro.Message;
                escreveLogg.WriteLine(m1);
                escreveLogg.WriteLine("Trace:" + DateTime.Now.ToString("HH:mm:ss fff") + " Trace: " + erro.StackTrace);

                escreveLogg.Close();

              
                qtdBytesArquivoException += Encoding.UTF8.GetBytes(m1).Length;

                // Rotation happens after the write, so the base file can exceed the cap by up to
                // one entry.
                if (qtdBytesArquivoException > maximoBytes)
                {
                    numeroArquivoException = numeroArquivoException == 50 ? numeroArquivoException : numeroArquivoException + 1;
                    qtdBytesArquivoException = 0;
                    CascatarArquivo(caminho, numeroArquivoException);
                }
                Thread.EndCriticalRegion();

            }
            catch (Exception)
            {
                // Written to the console rather than logged, which keeps this method from calling
                // itself.
                Console.WriteLine("Ocorreu um erro e não foi possível gravar a exception");
            }
            finally
            {
                PoolException.Release();
            }
           

        }

        /// <summary>
        /// Uses the CAMINHOLOGS path when it is set, otherwise a LOG folder under the application
        /// base directory, then appends a yyyyMMdd subfolder and creates it if it is missing.
        /// </summary>
        private static string VerificaDiretorioTemp()
        {
            string caminho = CaminhoLog() == "" ? AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\LOG" : CaminhoLog();
            caminho = caminho + "\\" + DateTime.Now.ToString("yyyyMMdd");
            if (!Directory.Exists(caminho))
            {
                Directory.CreateDirectory(caminho);
            }
            return caminho;
        }

    }
}
