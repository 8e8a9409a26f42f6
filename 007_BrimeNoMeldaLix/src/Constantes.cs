/*
 * Holds shared integer codes for communication results, reading technologies, notification and
 * biometric process kinds, template kinds and terminal types, together with a file logger, an
 * exception carrying an NSR and a description, and a COM event source. SeniorLogs stamps each
 * message with the time, checks a registry flag, and hands the write to the thread pool. There
 * EscreveLog serializes writers with a static semaphore, appends to a per-day file named after the
 * log kind, and rotates that file once it passes 5 MB. The log folder is a dated subfolder,
 * rebuilt when the day of the month changes. ExecutorEventos raises its events only when they have
 * subscribers, and ref flags carry the handlers' answers back to the caller.
 */
using System;
using System.Runtime.InteropServices;
using BrimeNo.IxvaTix;
using BrimeNo.CallaRa;

namespace BrimeNo.MeldaLix
{
    public class Constantes
    {
        /// <summary>
        /// Outcome codes for a communication attempt; the five values 0 to 4 are all distinct.
        /// </summary>
        public struct ResultadoComunicacao
        {
            public const int SUCESSO = 0;
            public const int ERRO = 1;
            public const int TIMEOUT = 2;
            public const int REPOUSO = 3;
            public const int AGUARDANDO = 4;
        }

        /// <summary>
        /// Reading technology codes, numbered 1 to 5.
        /// </summary>
        public struct Tecnologias
        {
            /// <summary>
            /// Código de barras
            /// </summary>
            public const int Barras = 1;
            /// <summary>
            /// Proximidade
            /// </summary>
            public const int Proximidade = 2;
            /// <summary>
            /// Smart Card
            /// </summary>
            public const int Smart = 3;
            /// <summary>
            /// Tecnologia biométrica
            /// </summary>
            public const int TECNOLOGIABIO = 4;
            /// <summary>
            /// Teclado.
            /// </summary>
            public const int Teclado = 5;
        }

        public enum TipoNotificacao
        {
            SEM_NOTIFICACAO = 0,
            ACESSO = 1,
            STATUSPAPEL = 2,
            SOLICITAR_RELOGIO = 3
        }

        public enum TipoProcessoBio
        {
            SEM_PROCESSO = 0,
            ENVIAR_USUARIO_BIO = 1,
            RECEBER_TEMPLATES_USUARIO_BIO = 2,
            EXCLUIR_USUARIO_BIO = 3,
            RECEBER_LISTA_USUARIOS_BIO = 4
        }

        /// <summary>
        /// The values are not contiguous: 1 and 3 have no member, so casting an arbitrary int can
        /// give a value with no name.
        /// </summary>
        public enum TipoTemplate
        {
            FIM_NAO_RECONHECIDA = 0,
            Nitgen = 2,
            CAMA = 4,
            Sagem = 5
        }

        /// <summary>
        /// Two groups of constants share this struct: terminal type codes (1 to 19, then 24 to 35,
        /// with 20 to 23 unused) and combo index values. Index values repeat across names:
        /// INDEX_Inner_Rep_Plus_Bio_Prox and INDEX_REP_BIO are both 2.
        /// </summary>
        public struct TipoTerminal
        {
            //Tipo de terminal escolhida na interface do RIW
            public const int REP_BIO = 1;
            public const int REP_BARRAS = 2;
            public const int REP_PROX = 3;
            public const int REP_MAGNETICO = 4;
            public const int REP_NAO_SELECIONADO = 5;
            public const int REP_BIO_BARRAS = 6;
            public const int REP_BIO_PROX = 7;
            public const int Inner_Ponto_BIO = 8;
            public const int Inner_Ponto_Barras = 9;
            public const int Inner_Ponto_Prox = 10;
            public const int Inner_Ponto_BIO_Barras = 11;
            public const int Inner_Ponto_BIO_Prox = 12;
            public const int Inner_Rep_Plus_LFD = 13;
            public const int Inner_Rep_Plus_Bio_Prox = 14;
            public const int Inner_Rep_Plus_Bio_Barras = 15;
            public const int Inner_Rep_Plus_Demo = 16;
            public const int Inner_Rep_Plus_LC = 17;
            public const int Inner_Rep_Plus_LC_Demo = 18;
            public const int Inner_Rep_Plus = 19;
            public const int Inner_373_LFD = 24;
            public const int Inner_373_LC = 25;
            public const int INNER_REP_PLUS_LM = 26;
            public const int INNER_REP_PLUS_DEMO_LM = 27;
            public const int TASK_INOVA4_LM = 28;
            public const int TASK_INOVA4_LFD = 29;
            public const int TASK_INOVA4_373_LM = 30;
            public const int TASK_INOVA4_373_LFD = 31;
            public const int Inner_373_LM = 32;
            public const int Inner_Ponto4_LFD = 33;
            public const int Inner_Ponto4_LC = 34;
            public const int Inner_Ponto4_LM = 35;

            //Índices retornados do combo Tipos Terminais
            public const int INDEX_Inner_Rep_Plus = 1;
            public const int INDEX_Inner_Rep_Plus_Bio_Prox = 2;
            public const int INDEX_Inner_Rep_Plus_Bio_Barras = 3;
            public const int INDEX_REP_BIO = 2;
            public const int INDEX_REP_BIO_BARRAS = 5;
            public const int INDEX_REP_BIO_PROX = 6;
            public const int INDEX_Inner_Ponto_BIO = 7;
            public const int INDEX_Inner_Ponto_BIO_PROX = 10;
            public const int INDEX_Inner_Ponto_BIO_BARRAS = 11;
        }
    }

    public class SeniorLogs
    {
        /// <summary>
        /// 5242880 = 5 × 1024 × 1024. EscreveLog rotates a file once the length it reads after a
        /// write is above this.
        /// </summary>
        private const int maximoBytes = 5242880; //5MB
        /// <summary>
        /// Set by the constructor and replaced by ValidarViradaDeDia when the day changes.
        /// </summary>
        private string diretorioLog = "";
        /// <summary>
        /// Reference day for ValidarViradaDeDia. Only its Day component is compared.
        /// </summary>
        private DateTime data = DateTime.Now;

        #region Singleton

        private static SeniorLogs objetoUnico;
        /// <summary>
        /// Creates the instance lazily on first call. The constructor is public too, so other
        /// instances can exist, each with its own folder and date, but all of them share the static
        /// PoolLog semaphore.
        /// </summary>
        public static SeniorLogs getInstance()
        {
            if (objetoUnico == null)
            {
                objetoUnico = new SeniorLogs();
            }
            return objetoUnico;
        }

        #endregion

        /// <summary>
        /// Builds and creates the dated folder right away. Any exception from creating it reaches
        /// the caller here, unlike in the Gravar methods, which catch everything.
        /// </summary>
        public SeniorLogs()
        {
            this.diretorioLog = CriaDiretorioLog();
        }

        /// <summary>
        /// Método GravarLog para gravar excessões comum e de comunicação
        /// </summary>
        /// <param name="tipo">string</param>
        /// <param name="informacao">string</param>
        public void GravarLog(string tipo, string informacao)
        {
            try
            {
                // The comparison is exact and case-sensitive. The "exception" path goes to
                // LOGManager and skips both the registry flag and the file writing below. Any
                // other tipo goes to a file log.
                if (tipo == "exception")
                    Tallania.LOG.LOGManager.GetInstance().GravaLogException(new System.Exception(informacao, new System.Exception(informacao)));
                else
                {
                    // With LogEquipamento false, EscreveLog picks either the CPF/PIS file or the
                    // _comunic file, depending on LogCpfPisDuplicado.
                    ConfigLog objLog = new ConfigLog();
                    objLog.LogEquipamento = false;
                    objLog.Informacao = informacao;
                    this.PrepararLog(objLog);
                }
            }
            catch
            { /* Não deve lançar um exceção caso o log não consiga ser gravado pq a aplicação não pode ser interrompida por esse motivo. */}
        }

        /// <summary>
        /// Método GravarLogCpfPisDuplicado para gravar log em arquivo para contornar erro não permitido cadastrar CPF como pis.
        /// </summary>
        /// <param name="informacao">string</param>
        /// <param name="repIdSenior">int</param>
        public void GravarLogCpfPisDuplicado(string informacao, int repIdSenior)
        {
            try
            {
                // LogEquipamento is not set here. EscreveLog tests LogEquipamento first, so this
                // record reaches the CPF_PisDuplicado file only while that flag is false.
                ConfigLog objLog = new ConfigLog();
                objLog.LogCpfPisDuplicado = true;
                objLog.Informacao = informacao;
                objLog.RepIdSenior = repIdSenior;
                this.PrepararLog(objLog);
            }
            catch 
            { /* Não deve lançar um exceção caso o log não consiga ser gravado pq a aplicação não pode ser interrompida por esse motivo. */ }
        }

        /// <summary>
        /// Método GravarLog para gravar os logs do equipamento
        /// </summary>
        /// <param name="informacao">string</param>
        public void GravarLog(string informacao, int repIdSenior)
        {
            try
            {
                // Equipment logs go to one file per RepIdSenior, for example
                // LOG_dd.MM_RepIdSenior7.txt for id 7.
                ConfigLog objLog = new ConfigLog();
                objLog.LogEquipamento = true;
                objLog.Informacao = informacao;
                objLog.RepIdSenior = repIdSenior;
                this.PrepararLog(objLog);
            }
            catch
            { /* Não deve lançar um exceção caso o log não consiga ser gravado pq a aplicação não pode ser interrompida por esse motivo. */ }
        }

        public void PrepararLog(ConfigLog objLog)
        {
            try
            {
                // The timestamp is taken when the call is made, not when the line is written, for
                // example "14:03:07:125 - text". Queued items take the semaphore in no guaranteed
                // order, so lines may not appear in call order.
                objLog.Informacao = System.DateTime.Now.ToString("HH:mm:ss:fff") + " - " + objLog.Informacao;
                // The registry is read on every call. When the flag is false, the message is
                // dropped without being queued.
                if (this.isGravarLogSenior())
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(EscreveLog), objLog);
                }
            }
            catch (Exception) { /* Não pode dar erro na gravação do log da comunicação para não comprometer o 
                                  funcionamento da aplicação Comunicador*/ }
        }

        /// <summary>
        /// Static with a count of 1, so only one write or rotation runs at a time across all
        /// SeniorLogs instances.
        /// </summary>
        private static System.Threading.Semaphore PoolLog = new System.Threading.Semaphore(1, 1);
        
        /// <summary>
        /// Método EscreveLog para gravar os logs em arquivos de texto.
        /// </summary>
        /// <param name="informacao">string</param>
        private void EscreveLog(Object o)
        {
            try
            {
                // WaitOne is inside the try and Release is in the finally, so the slot is given
                // back even when the cast, the write or the rotation throws.
                PoolLog.WaitOne();
                ConfigLog objLog = (ConfigLog)o;
                System.IO.StreamWriter arq = null;
                // Runs while the semaphore is held, so diretorioLog and data are never changed by
                // two writers at once.
                this.ValidarViradaDeDia();
                
                string CaminhoArquivo;

                // The path is the dated folder plus LOG_, day.month from DateTime.Now, and a
                // suffix that depends on the log kind. The file is opened in append mode.
                if (objLog.LogEquipamento)
                    CaminhoArquivo = this.diretorioLog + "\\LOG_" + DateTime.Now.ToString("dd.MM") + "_RepIdSenior" + objLog.RepIdSenior.ToString() + ".txt";
                else if (objLog.LogCpfPisDuplicado)
                    CaminhoArquivo = this.diretorioLog + "\\LOG_" + DateTime.Now.ToString("dd.MM") + "_CPF_PisDuplicado" + objLog.RepIdSenior.ToString() + ".txt";
                else
                    CaminhoArquivo = this.diretorioLog + "\\LOG_" + DateTime.Now.ToString("dd.MM") + "_comunic.txt";

                long tamanhoArq = 0;

                System.Threading.Thread.BeginCriticalRegion();
                arq = new System.IO.StreamWriter(CaminhoArquivo, true);
                arq.WriteLine(objLog.Informacao);
                tamanhoArq = arq.BaseStream.Length;
                 
                arq.Dispose();        
                arq.Close();

                // Rotation runs after the writer is closed, so the file is no longer held open
                // when CascatarArquivo moves it.
                if (tamanhoArq > maximoBytes)
                    this.CascatarArquivo(CaminhoArquivo);
                System.Threading.Thread.EndCriticalRegion();
            }
            catch (Exception) { /* Não pode dar erro na gravação do log da comunicação para não comprometer o funcionamento da aplicação Comunicador*/ }
            finally {
                PoolLog.Release();
            }
        }

        /// <summary>
        /// Only the day of the month is compared. If the process writes nothing between the same
        /// day number of two consecutive months, the old folder is kept.
        /// </summary>
        private void ValidarViradaDeDia()
        {            
            if (this.data.Day != DateTime.Now.Day)
            {
                this.data = DateTime.Now;
                this.diretorioLog = CriaDiretorioLog();
            }
        }
               
        /// <summary>
        /// Método que le o registro do Senior 
        /// </summary>
        /// <returns></returns>
        private static string CaminhoLog()
        {
            // Returns BaseDirectory\LOG only when Software\Brimeno\DriverRepBrimeno exists under
            // LocalMachine; otherwise it returns "". Any failure, including a missing Software key
            // that makes the next call throw, also gives "". The keys are opened with write
            // access.
            try
            {
                // definicao do diretorio do arquivo de log
                Microsoft.Win32.RegistryKey config = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true);
                config = config.OpenSubKey("Brimeno", true);

                if (config != null)
                {
                    config = config.OpenSubKey("DriverRepBrimeno", true);
                    if (config != null)
                    {
                        return AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\LOG";
                    }
                    return "";
                }
                else
                    return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Método responsável por verificar se já existe diretório de log, caso não exista criar.
        /// </summary>
        /// <returns></returns>
        private static string CriaDiretorioLog()
        {
            // Both branches produce BaseDirectory\LOG, and CaminhoLog is read twice when it is not
            // empty. The result is that path plus a yyyyMMdd subfolder, created if absent.
            string diretorio = (CaminhoLog() == "") ? AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\LOG" : CaminhoLog();
            diretorio = diretorio + "\\" + DateTime.Now.ToString("yyyyMMdd");
            if (!System.IO.Directory.Exists(diretorio))
            {
                System.IO.Directory.CreateDirectory(diretorio);
            }
            return diretorio;
        }

        /// <summary>
        /// Método que le o registro do Senior e sabe se pode gravar logs
        /// </summary>
        /// <returns></returns>
        public bool isGravarLogSenior()
        {
            // Reads GravarLogSenior as a bool. A missing Brimeno or DriverRepBrimeno key gives
            // false, and so does a value that bool.TryParse rejects. A missing value makes
            // ToString throw on null, which the catch turns into true, so a present key with no
            // value enables logging.
            try
            {
                bool gravarLog = false;
                Microsoft.Win32.RegistryKey config = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true);

                config = config.OpenSubKey("Brimeno", true);

                if (config != null)
                {
                    config = config.OpenSubKey("DriverRepBrimeno", true);
                    if (config != null)
                    {
                        bool.TryParse(config.GetValue("GravarLogSenior").ToString(), out gravarLog);
                    }
                }

                return gravarLog;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// The first loop finds the next free suffix. If LOG_x_1.txt and LOG_x_2.txt exist,
        /// qtdArquivos becomes 3. The second loop then moves _2 to _3, _1 to _2, and the base file
        /// to _1. With no numbered files, qtdArquivos stays 1 and only the base file becomes _1.
        /// The check stops at _50. Each move waits 100 ms, and exceptions end the rotation and are
        /// only written to the console.
        /// </summary>
        private void CascatarArquivo(string caminho)
        {
            try
            {
                int qtdArquivos = 1;
                // Buscar a quantidade de arquivos
                for (int i = 1; i <= 50; i++)
                {
                    if (System.IO.File.Exists(caminho.Replace(".txt", "_" + i + ".txt")))
                        qtdArquivos = (i + 1);
                    else
                        break;
                }

                // for do maior para o menor
                for (int i = qtdArquivos; i > 0; i--)
                {
                    System.Threading.Thread.Sleep(100);
                    if (i == 1)
                        System.IO.File.Move(caminho, caminho.Replace(".txt", "_" + i + ".txt"));
                    else
                        System.IO.File.Move(caminho.Replace(".txt", "_" + (i - 1) + ".txt"), caminho.Replace(".txt", "_" + i + ".txt"));
                }
            }
            catch (Exception)
            { Console.WriteLine("Teste"); }
        }
    }

    /// <summary>
    /// Carries NSR and Descricao as settable properties. The parameterless constructor leaves
    /// Message at the base default.
    /// </summary>
    public class ExceptionNotificacaoAcesso : System.Exception
    {
        public int NSR { get; set; }
        public string Descricao { get; set; }

        public ExceptionNotificacaoAcesso()
        { 
        }
    }

    /// <summary>
    /// ComSourceInterfaces exposes these events to COM clients through IEventosSenior.
    /// ClassInterfaceType.None means no class interface is generated automatically.
    /// </summary>
    [ComSourceInterfaces(typeof(IEventosSenior))]
    [ClassInterface(ClassInterfaceType.None)]
    public class ExecutorEventos
    {
        /// <summary>
        /// Handlers write their answer into the ref parameters, and the value returns to whoever
        /// called the Raise method. When several handlers are attached, each one sees the value
        /// left by the one before.
        /// </summary>
        public delegate void DelAtualizarHora([In][Out] ref bool atualizada, [In] BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rep, [In] DateTime hora);
        public delegate void DelRecebendoComando([In][Out] ref bool online, [In] int repId, [In][Out] ref bool status);
        public delegate void DelAtualizarEmpregado([In][Out] ref bool online, [In] int repId);
        public delegate void DelSeniorDesconectado();
        public delegate void DelVerificaEquipamento([In][Out] ref bool disponivel, [In] BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rep);
        public delegate void DelDesativarEquipamento([In] int repId);
        public delegate void DelEnviarSincronizacaoEquipamento([In] int repId);

        public event DelAtualizarHora AtualizarHora;
        public event DelRecebendoComando RecebendoComando;
        public event DelAtualizarEmpregado AtualizandoEmpregado;
        public event DelSeniorDesconectado SeniorOFF;
        public event DelVerificaEquipamento VerificaEquipamento;
        public event DelDesativarEquipamento DesativarEquipamento;
        public event DelEnviarSincronizacaoEquipamento EnviarSincronizacaoEquipamento;

        /// <summary>
        /// Each Raise method checks for subscribers first. With none attached, nothing happens and
        /// the ref arguments keep the values the caller passed in.
        /// </summary>
        public void RaiseSeniorOff()
        {
            if (SeniorOFF != null)
                SeniorOFF();
        }
        public void RaiseDataHora(ref bool atualizada, BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rep, DateTime hora)
        {
            if (AtualizarHora != null)
                AtualizarHora(ref atualizada, rep, hora);
        }
        public void RaiseVerificaEquipamento(ref bool disponivel, BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rep)
        {
            if (VerificaEquipamento != null)
                VerificaEquipamento(ref disponivel, rep);
        }
        /// <summary>
        /// The desocupado argument is passed as the delegate's status parameter.
        /// </summary>
        public void RaiseRecebendoComando(ref bool online, int repId, ref bool desocupado)
        {
            if (RecebendoComando != null)
                RecebendoComando(ref online, repId, ref desocupado);
        }
        public void RaiseAtualizandoEmpregado(ref bool online, int repId)
        {
            if (AtualizandoEmpregado != null)
                AtualizandoEmpregado(ref online, repId);
        }
        public void RaiseDesativarRep(int repId)
        {
            if (DesativarEquipamento != null)
                DesativarEquipamento(repId);
        }
        public void RaiseEnviarSincronizacaoEquipamento(int repId)
        {
            if (EnviarSincronizacaoEquipamento != null)
                EnviarSincronizacaoEquipamento(repId);
        }
    }
}
