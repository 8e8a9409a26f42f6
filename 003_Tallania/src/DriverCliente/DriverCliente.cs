/*
 * Keeps a TCP connection to a remote server, splits its byte stream into length-prefixed commands,
 * hands each one to a handler object, and turns handler results into .NET events for the host
 * program. Receive callbacks append bytes to a growable buffer under a lock, then copy complete
 * frames out and queue them for one thread-pool worker. That worker decodes the frames in arrival
 * order and acknowledges them. Handlers call the public Raise methods, which queue event
 * invocations for up to four pool workers, so subscribers may run concurrently. Outgoing messages
 * go through Enviar under a send lock, and a send made while disconnected reconnects and holds the
 * packet until authentication succeeds; teardown goes through finalizarConexao, which remembers
 * the closed socket so later callbacks from it are ignored.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Tallania.DriverCliente.Recepcao;
using Tallania.DriverCliente.Envio;
using Tallania.Evento;
using Tallania.Entidades;
using Tallania.LOG;
using System.Collections;

namespace Tallania.DriverCliente
{
    /// <summary>
    /// One instance owns one socket at a time and Conectar replaces it; the receive and send
    /// callbacks compare their own socket with the current one through SocketAtual before acting on
    /// shared state.
    /// </summary>
    public class DriverCliente
    {
        /// <summary>
        /// Message key, as built by Utils.ChaveMensagem from header bytes 5 and 6, that
        /// GerarObjetos processes without sending a RECV acknowledgment.
        /// </summary>
        private const int COMANDO_DRIVER_ALIVE = 46;
        private const string ERRO_OBJETO_DESCARTADO = "Não foi possível enviar os dados para a Senior. O objeto de comunicação já havia sido finalizado. Erro: ";
        private const string ERRO_SOCKET_FINALIZADO = "Não foi possível enviar os dados para a Senior. A conexão foi encerrada pelo host remoto. Erro: ";
        private const string ERRO_GERAL = "A comunicação foi finalizada devido ao erro: ";
        private const string ERRO_AGUARDA_PACOTE = "Erro aguardando pacote -> ";
        /// <summary>
        /// Upper bound on thread-pool workers draining _filaEventos at once; EnfileirarEvento
        /// starts a new worker only while fewer than this many are running.
        /// </summary>
        private const int MAX_WORKERS_EVENTOS = 4;
        /// <summary>
        /// Starting size of bufferRecepcao. The buffer doubles past it for large commands and is
        /// set back to this size once it empties.
        /// </summary>
        private const int TAMANHO_INICIAL_BUFFER_RECEPCAO = 65536;
        /// <summary>
        /// Bytes requested per BeginReceive. Each posted read gets a fresh array of this size,
        /// which AcrescentarBufferRecepcao then copies into the shared buffer.
        /// </summary>
        private const int TAMANHO_LEITURA_SOCKET = 32768;

        /// <summary>
        /// Event invocations waiting for a worker. They are guarded by _lockEventos together with
        /// _workersEventos, so the queue length and the count of running workers are always read
        /// and changed under the same lock.
        /// </summary>
        private readonly Queue<Action> _filaEventos = new Queue<Action>();
        private readonly object _lockEventos = new object();
        /// <summary>
        /// Number of ProcessarEventos loops currently running, between 0 and MAX_WORKERS_EVENTOS.
        /// </summary>
        private int _workersEventos = 0;

        /// <summary>
        /// Complete frames cut from the receive buffer, waiting for GerarObjetos; access is locked
        /// on the queue object itself.
        /// </summary>
        private readonly Queue<byte[]> _filaMensagens = new Queue<byte[]>();
        /// <summary>
        /// True while a ProcessarFila loop is running. It is set and cleared under the queue lock,
        /// which keeps at most one such loop alive, so frames are decoded strictly in arrival
        /// order.
        /// </summary>
        private bool _processando = false;

        /// <summary>
        /// Actions passed to EnfileirarOrdenado. Unlike _filaEventos, they are run one at a time by
        /// a single dedicated thread, in the order they were queued.
        /// </summary>
        private readonly Queue<Action> _filaOrdenada =
                         new Queue<Action>();

        /// <summary>
        /// Background thread created by the first EnfileirarOrdenado call and created again only if
        /// the earlier one is no longer alive.
        /// </summary>
        private Thread _threadOrdenada;
        /// <summary>
        /// Time of the last send completed through EnvioAsyncrono.
        /// </summary>
        private DateTime dataAtual;

        private TcpClient clienteSenior;
        /// <summary>
        /// One packet held for later delivery. Enviar writes it when it finds the socket down or
        /// when a send fails, and EnviarPacoteArmazenado sends it once authentication is reported;
        /// a newer packet overwrites an older one.
        /// </summary>
        private byte[] pacoteEnviar;
        private M01_01Autenticacao autenticacaoSenior;

        /// <summary>
        /// Serializes receive completions, so appending to and parsing bufferRecepcao never overlap
        /// between two reads.
        /// </summary>
        private readonly object balancePacoteRecebido = new object();
        /// <summary>
        /// Held around each handler's FormarRetorno call, so only one runs at a time.
        /// </summary>
        private readonly object balanceLock = new object();
        /// <summary>
        /// Held while posting BeginSend.
        /// </summary>
        private readonly object balanceLockOut = new object();

        /// <summary>
        /// Posts one asynchronous read on the current socket. Conectar calls it after its
        /// authentication send, and PacoteRecebido calls it again at the end of each completion. In
        /// the normal flow a socket therefore has exactly one read pending, and chunks are appended
        /// in the order they arrive.
        /// </summary>
        public void AguardandoPacote()
        {
            try
            {
                // The callback delegate is built once and reused for every read.
                if (asyncRetorno == null)
                {
                    asyncRetorno = new AsyncCallback(PacoteRecebido);
                }

                // Each read gets a fresh state object that carries its socket, so the callback can
                // tell whether the read belongs to a socket that has since been replaced.
                PacoteTCPCliente objStateClient = new PacoteTCPCliente(TAMANHO_LEITURA_SOCKET);
                objStateClient.thisSocket = clienteSenior.Client;

                clienteSenior.Client.BeginReceive(objStateClient.Dados, 0, objStateClient.Dados.Length, SocketFlags.None, asyncRetorno, objStateClient);
            }
            catch (ObjectDisposedException ex)
            {
                // A disposed socket here means the connection object was already closed. The
                // driver logs this and reconnects with the saved parameters instead of running
                // teardown.
                LOGManager.GetInstance().GravaLogException(new Exception(ERRO_AGUARDA_PACOTE + ex.Message));
                ReiniciarConexao();
            }
            catch (SocketException ex)
            {
                // Any socket error while posting the read ends this connection through the usual
                // teardown.
                finalizarConexao(ERRO_AGUARDA_PACOTE + ex.Message);
            }
            catch (Exception ex)
            {
               // Other errors are only logged, which leaves the socket with no pending read.
               LOGManager.GetInstance().GravaLogException(new Exception(ERRO_AGUARDA_PACOTE + ex.Message));
            }
        }

        /// <summary>
        /// Server address as text. Conectar saves it, and Enviar and ReiniciarConexao parse it
        /// again when they reconnect.
        /// </summary>
        private string servidor = "";

        /// <summary>
        /// Completion callback for AguardandoPacote, run under balancePacoteRecebido. It ends the
        /// read and drops the result if the socket is no longer current. A zero-byte read is
        /// treated as the peer closing; otherwise the bytes are appended and parsed and the next
        /// read is posted. Exceptions tear the connection down only when they come from the current
        /// socket, so a late failure from an old socket cannot close a newer one.
        /// </summary>
        private void PacoteRecebido(IAsyncResult result)
        {
            PacoteTCPCliente objStateClient = (PacoteTCPCliente)result.AsyncState;

            Socket client = objStateClient.thisSocket;

            try
            {
                int receivedNum;

                lock (balancePacoteRecebido)
                {
                    // EndReceive runs before the currency check because the operation has to be
                    // ended on its own socket either way. A disposed socket throws here and lands
                    // in the catch blocks.
                    receivedNum = client.EndReceive(result);

                    // A stale socket returns without posting another read, which ends that
                    // socket's read loop.
                    if (!SocketAtual(client))
                    {
                        return;
                    }

                    // A completed read of zero bytes means the remote side closed the connection
                    // in an orderly way.
                    if (receivedNum <= 0)
                    {
                        finalizarConexao(ERRO_SOCKET_FINALIZADO + "0 bytes recebidos (conexão encerrada pela Senior).");
                        return;
                    }

                    AcrescentarBufferRecepcao(objStateClient.Dados, receivedNum);
                    // Frames completed by this append are queued for processing; a partial frame
                    // stays in the buffer for the next read.
                    TratarPacoteRecebido();
                    // A teardown on another thread (a handler or a send that failed) empties the
                    // buffer without this lock, and a parse running then writes its count back.
                    // Once this socket is torn down, its bytes are dropped here, under the lock.
                    if (object.ReferenceEquals(client, socketFinalizado))
                    {
                        LimparBufferRecepcao();
                        return;
                    }
                    // Because the next read is posted while the lock is still held, a completion
                    // on another thread waits until this one has left the lock.
                    AguardandoPacote();
                }

            }
            catch (ObjectDisposedException ex)
            {
                // Each catch checks SocketAtual first, so errors from a socket that Conectar has
                // already replaced cause no teardown; the last catch still logs them.
                if (SocketAtual(client))
                {
                    finalizarConexao(ERRO_OBJETO_DESCARTADO + ex.Message);
                }
            }
            catch (SocketException ex)
            {
                if (SocketAtual(client))
                {
                    finalizarConexao(ERRO_SOCKET_FINALIZADO + ex.Message);
                }
            }
            catch (Exception ex)
            {
                LOGManager.GetInstance().GravaLogException(ex);
                if (SocketAtual(client))
                {
                    finalizarConexao(ERRO_GERAL + ex.Message);
                }
            }
        }

        /// <summary>
        /// Shared accumulation buffer, in which only the first bytesNoBuffer bytes are valid.
        /// AcrescentarBufferRecepcao grows it, and LimparBufferRecepcao and TratarPacoteRecebido
        /// shrink it back.
        /// </summary>
        private Byte[] bufferRecepcao = new byte[TAMANHO_INICIAL_BUFFER_RECEPCAO];

        /// <summary>
        /// Reads clienteSenior once into a local, so a concurrent Conectar swapping the field
        /// cannot make the null check and the comparison see two different clients. Returns false
        /// for a null socket or when there is no client.
        /// </summary>
        private bool SocketAtual(Socket socket)
        {
            TcpClient atual = clienteSenior;
            return socket != null && atual != null && object.ReferenceEquals(atual.Client, socket);
        }

        /// <summary>
        /// Appends a received chunk, doubling capacity until it fits. Example: a 65536-byte buffer
        /// holding 60000 bytes receives 32768 more. That needs 92768, so 65536 doubles once to
        /// 131072, the 60000 valid bytes are copied over, and the chunk goes in at offset 60000.
        /// </summary>
        private void AcrescentarBufferRecepcao(byte[] dados, int quantidade)
        {
            if (bytesNoBuffer + quantidade > bufferRecepcao.Length)
            {
                int novoTamanho = bufferRecepcao.Length;
                while (novoTamanho < bytesNoBuffer + quantidade)
                {
                    novoTamanho *= 2;
                }
                byte[] novoBuffer = new byte[novoTamanho];
                // Only the valid prefix is copied, because bytes past bytesNoBuffer are stale.
                Buffer.BlockCopy(bufferRecepcao, 0, novoBuffer, 0, bytesNoBuffer);
                bufferRecepcao = novoBuffer;
            }
            Buffer.BlockCopy(dados, 0, bufferRecepcao, bytesNoBuffer, quantidade);
            bytesNoBuffer += quantidade;
        }

        /// <summary>
        /// Count of valid bytes at the start of bufferRecepcao, from 0 up to its length.
        /// </summary>
        private int bytesNoBuffer = 0;
        /// <summary>
        /// Drops all buffered bytes and releases a grown buffer. It is called on teardown and when
        /// a read finishes on a socket that was already torn down.
        /// </summary>
        private void LimparBufferRecepcao()
        {
            bytesNoBuffer = 0;
            if (bufferRecepcao.Length > TAMANHO_INICIAL_BUFFER_RECEPCAO)
            {
                bufferRecepcao = new byte[TAMANHO_INICIAL_BUFFER_RECEPCAO];
            }
        }

        /// <summary>
        /// Cuts complete frames from the front of the buffer. Each frame starts with a 4-byte
        /// big-endian length that counts the whole frame, header included; byte 4 is the message
        /// number and bytes 5 and 6 form the lookup key. Parsing stops when fewer than 9 bytes
        /// remain or the next frame is incomplete, and the finally block moves the leftover bytes
        /// to the front.
        /// </summary>
        private void TratarPacoteRecebido()
        {
            const int TAMANHO_MINIMO_COMANDO = 9;
            const int TAMANHO_MAXIMO_COMANDO = 200 * 1024 * 1024;

            int pos = 0;
            int bytesDescartados = 0;
            try
            {
                // Requiring at least 9 remaining bytes also guarantees that the header bytes at
                // pos+4 to pos+6, read below, exist.
                while (bytesNoBuffer - pos >= TAMANHO_MINIMO_COMANDO)
                {
                    // Big-endian decode: bytes 00 00 01 2C give 0x12C, that is 300, so this frame
                    // spans 300 bytes from pos with its header. A first byte of 0x80 or more
                    // yields a negative value, which fails the lower bound below.
                    int tamanho = (bufferRecepcao[pos] << 24) | (bufferRecepcao[pos + 1] << 16)
                                | (bufferRecepcao[pos + 2] << 8) | bufferRecepcao[pos + 3];

                    // A length under 9 or over 200 MiB cannot be a frame, so the reader treats
                    // itself as out of step with the stream.
                    if (tamanho < TAMANHO_MINIMO_COMANDO || tamanho > TAMANHO_MAXIMO_COMANDO)
                    {
                        // Tamanho inválido: fluxo fora de sincronia. Descarta um byte e tenta ressincronizar.
                        pos++;
                        bytesDescartados++;
                        continue;
                    }

                    // An incomplete frame consumes nothing: the loop ends and the bytes wait for
                    // the next read.
                    if (tamanho > bytesNoBuffer - pos)
                    {
                        // Comando incompleto: aguarda mais dados para tratar o comando inteiro
                        byte tipo = bufferRecepcao[pos + 5];
                        byte msg = bufferRecepcao[pos + 6];
                        // For keys listed in Utils.MENSAGENS_RECV_PERIODICO, a RECV is sent now
                        // and then every 8 seconds for this message number while the rest of the
                        // frame arrives. IniciarRecvPeriodico ignores a number that already has a
                        // timer, so repeated partial reads start it only once.
                        if (!Utils.MENSAGENS_RECV_PERIODICO.Contains(Utils.ChaveMensagem(tipo, msg)))
                        {
                            break;
                        }
                        IniciarRecvPeriodico(bufferRecepcao[pos + 4]);
                        break;
                    }

                    // The frame is copied out so the buffer can be compacted and reused while the
                    // worker still holds the message.
                    byte[] msgPacote = new byte[tamanho];
                    Buffer.BlockCopy(bufferRecepcao, pos, msgPacote, 0, tamanho);
                    pos += tamanho;
                    ProcessarMensagem(msgPacote);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and parsing stops. The finally block still removes the frames
                // already dispatched, so they are not queued twice.
                LOGManager.GetInstance().GravaLogException(new Exception(ERRO_GERAL + ex.Message));
            }
            finally
            {
                if (bytesDescartados > 0)
                {
                    LOGManager.GetInstance()
                              .GravaLogException(new Exception("Recepção: " + bytesDescartados
                                  + " byte(s) descartado(s) por tamanho de mensagem inválido (ressincronização do fluxo)."));
                }
                // Compaction example: with 1000 bytes buffered and frames of 300 and 500 consumed,
                // pos is 800. The last 200 bytes move to offset 0 and bytesNoBuffer becomes 200.
                int restante = bytesNoBuffer - pos;
                if (pos > 0 && restante > 0)
                {
                    Array.Copy(bufferRecepcao, pos, bufferRecepcao, 0, restante);
                }
                bytesNoBuffer = restante > 0 ? restante : 0;

                // O buffer cresce sob demanda. Depois de tratado o acúmulo, volta ao tamanho
                // inicial quando esvaziar, para não manter a memória de pico de uma rajada.
                if (bytesNoBuffer == 0 && bufferRecepcao.Length > TAMANHO_INICIAL_BUFFER_RECEPCAO)
                {
                    bufferRecepcao = new byte[TAMANHO_INICIAL_BUFFER_RECEPCAO];
                }
            }
        }

        /// <summary>
        /// Called from the receive path under balancePacoteRecebido. It only queues the frame and
        /// starts a worker when none is active, so the receive thread never waits for handlers.
        /// </summary>
        private void ProcessarMensagem(byte[] msg)
        {
            lock (_filaMensagens)
            {
                _filaMensagens.Enqueue(msg);

                if (!_processando)
                {
                    _processando = true;
                    ThreadPool.QueueUserWorkItem(ProcessarFila);
                }
            }
        }

        /// <summary>
        /// Single consumer loop. Each frame is taken under the lock but decoded outside it, so
        /// reads can keep queuing frames while a handler runs. _processando is cleared in the same
        /// locked block that finds the queue empty, so a frame queued right afterwards always
        /// starts a new worker.
        /// </summary>
        private void ProcessarFila(object state)
        {
            while (true)
            {
                byte[] msg = null;

                lock (_filaMensagens)
                {
                    if (_filaMensagens.Count == 0)
                    {
                        _processando = false;
                        break;
                    }

                    msg = _filaMensagens.Dequeue();
                }

                GerarObjetos(msg);
            }
        }

        /// <summary>
        /// Decodes one frame. The key from bytes 5 and 6 selects a handler from the table returned
        /// by Utils; an unknown key gets an R00_06 reply with the frame's message number and no
        /// further processing. For a known frame, the code logs it and acknowledges it with RECV
        /// unless the key is COMANDO_DRIVER_ALIVE. It then parses it with Tratar and answers it
        /// through FormarRetorno, which receives this driver through the Driver property.
        /// </summary>
        private void GerarObjetos(object e)
        {
            try
            {
                MsgRespostaSenior acaoEspecialSeniorR;

                byte[] p = (byte[])e;

                int codigoRespostaSenior = Utils.ChaveMensagem(p[5], p[6]);

                if (Utils.GetRespostaSenior().ContainsKey(codigoRespostaSenior))
                {
                    acaoEspecialSeniorR = Utils.GetRespostaSenior()[codigoRespostaSenior];
                }
                else
                {
                    acaoEspecialSeniorR = new R00_06ComandoDesconhecido();
                    // EnviarDesconhecido goes through Enviar, so it reconnects first if the socket
                    // is down.
                    EnviarDesconhecido(p[4]);
                }

                // The placeholder created for unknown keys is recognized by its type name, so only
                // handlers taken from the table reach the steps below.
                if (!acaoEspecialSeniorR.GetType().Name.ToString().Contains("R00_06ComandoDesconhecido"))
                {
                    LOGManager.GetInstance().GravarLogSenior(acaoEspecialSeniorR.GetType().Name.ToString(), p);

                    if (codigoRespostaSenior != COMANDO_DRIVER_ALIVE)
                    {
                        // The RECV goes out before Tratar runs, so the acknowledgment of receipt
                        // does not wait for the handler's work.
                        EnviarRECv(p[4]);
                    }

                    acaoEspecialSeniorR.BufferOriginal = p;
                    acaoEspecialSeniorR.Driver = this;

                    acaoEspecialSeniorR.Tratar(p);

                    lock (balanceLock)
                    {
                        acaoEspecialSeniorR.FormarRetorno();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any handler failure is fatal for the connection: the client is closed and the
                // normal teardown runs.
                LOGManager.GetInstance().GravaLogException(ex);
                if (clienteSenior != null)
                {
                    clienteSenior.Close();
                }
                finalizarConexao(" Método GerarObjetos - Ocorreu um erro ao receber pacotes " + ex.Message);
            }
        }

        /// <summary>
        /// Sends an R00_03 packet carrying the given message number. Unlike Enviar, it returns
        /// quietly when no socket is connected and does not reconnect. Send has already torn the
        /// connection down before rethrowing, so failures are only logged here.
        /// </summary>
        public void EnviarRECv(byte numMsg)
        {
            try
            {
                if (clienteSenior == null || clienteSenior.Client == null || !clienteSenior.Client.Connected)
                {
                    return;
                }
                R00_03RecebidaAceita msg = new R00_03RecebidaAceita(numMsg);
                byte[] pacote = msg.Escrever();

                LOGManager.GetInstance().GravarLogSenior(msg.GetType().Name.ToString(), pacote);

                Send(pacote);
            }
            catch (Exception ex)
            {
                LOGManager.GetInstance().GravaLogException(new Exception("EnviarRECv -> " + ex.Message));
            }
        }

        /// <summary>
        /// One timer per message number. Keys are the byte at offset 4 of a frame, so there are at
        /// most 256 entries.
        /// </summary>
        private readonly Dictionary<byte, RecvPeriodico> _recvPeriodicos = new Dictionary<byte, RecvPeriodico>();

        private readonly object _lockRecvPeriodico = new object();

        /// <summary>
        /// Starts the repeating RECV for a message number; the timer first fires after 8000 ms and
        /// then every 8000 ms. A number that already has a timer is ignored, and in that case no
        /// immediate RECV is sent either.
        /// </summary>
        public void IniciarRecvPeriodico(byte numMsg)
        {
            lock (_lockRecvPeriodico)
            {
                if (_recvPeriodicos.ContainsKey(numMsg))
                {
                    return;
                }

                int intervalo = 8000;
                RecvPeriodico recvPeriodico = new RecvPeriodico();
                recvPeriodico.Inicio = DateTime.Now;
                recvPeriodico.Contador = 1;
                recvPeriodico.Timer = new Timer(EnviarRecvPeriodico, numMsg, intervalo, intervalo);
                _recvPeriodicos.Add(numMsg, recvPeriodico);
            }

            // The immediate RECV is sent after the lock is released, so socket work never runs
            // while _lockRecvPeriodico is held.
            EnviarRECv(numMsg);
        }

        /// <summary>
        /// Timer callback. It returns when the entry has already been removed, which covers a tick
        /// racing with PararRecvPeriodico. An entry older than 60 minutes is logged, stopped and
        /// removed; otherwise a RECV is sent outside the lock.
        /// </summary>
        private void EnviarRecvPeriodico(object estado)
        {
            byte numMsg = (byte)estado;

            lock (_lockRecvPeriodico)
            {
                RecvPeriodico recvPeriodico;
                if (!_recvPeriodicos.TryGetValue(numMsg, out recvPeriodico))
                {
                    return;
                }

                if ((DateTime.Now - recvPeriodico.Inicio).TotalMinutes > 60)
                {
                    LOGManager.GetInstance().GravaLogException(new Exception("RECV periódico da mensagem " + numMsg + " encerrado: ACK/NACK não enviado em 60 minutos"));
                    recvPeriodico.Timer.Dispose();
                    _recvPeriodicos.Remove(numMsg);
                    return;
                }
            }

            EnviarRECv(numMsg);
        }

        /// <summary>
        /// Ends the repeating RECV for a number, and unknown numbers are ignored. Contador starts
        /// at 1 and nothing raises it, so the first call removes the entry. This is called when
        /// Enviar sends an Ack or Nack and when the M05_32 event action runs.
        /// </summary>
        public void PararRecvPeriodico(byte numMsg)
        {
            lock (_lockRecvPeriodico)
            {
                RecvPeriodico recvPeriodico;
                if (_recvPeriodicos.TryGetValue(numMsg, out recvPeriodico))
                {
                    recvPeriodico.Contador -= 1;
                    if (recvPeriodico.Contador <= 0)
                    {
                        recvPeriodico.Timer.Dispose();
                        _recvPeriodicos.Remove(numMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Stops every timer. Conectar, Desconectar and teardown call it, so no RECV for an earlier
        /// connection's numbers is sent on the next connection.
        /// </summary>
        private void PararTodosRecvPeriodicos()
        {
            lock (_lockRecvPeriodico)
            {
                foreach (RecvPeriodico recvPeriodico in _recvPeriodicos.Values)
                {
                    recvPeriodico.Timer.Dispose();
                }
                _recvPeriodicos.Clear();
            }
        }

        /// <summary>
        /// Builds a Nack for the given number with a result code and text and sends it; Enviar also
        /// stops any repeating RECV for that number.
        /// </summary>
        public void EnviarNack(byte numMsg, byte retorno, string descricao)
        {
            M00_01Nack ack = new M00_01Nack(retorno, numMsg, descricao);
            Enviar(ack);
        }

        /// <summary>
        /// Replies to the command with this number that its key is unknown.
        /// </summary>
        public void EnviarDesconhecido(byte numMsg)
        {
            R00_06Desconhecido ack = new R00_06Desconhecido(numMsg);
            Enviar(ack);
        }

        /// <summary>
        /// Sends the message held in the thread-static msgEnvioSenior, so the property must have
        /// been set on the same thread. If it is null, Enviar returns false.
        /// </summary>
        public bool EnviarPacote()
        {
            return Enviar(msgEnvioSenior);
        }

        /// <summary>
        /// ThreadStatic keeps one value per thread, and that value is shared by all DriverCliente
        /// instances on the thread.
        /// </summary>
        [ThreadStatic]
        private static MsgEnvioSenior msgEnvioSenior;

        /// <summary>
        /// Replacing the client through this setter makes SocketAtual treat callbacks from the
        /// earlier socket as stale.
        /// </summary>
        public TcpClient ClienteSenior
        {
            get { return clienteSenior; }
            set { clienteSenior = value; }
        }

        public MsgEnvioSenior MsgEnvioSenior
        {
            get { return msgEnvioSenior; }
            set { msgEnvioSenior = value; }
        }

        /// <summary>
        /// Serializes Enviar and Conectar. Monitor locks are reentrant, so Enviar can call
        /// Conectar, and Conectar can call Enviar for authentication, on the same thread without
        /// deadlock.
        /// </summary>
        private readonly object _lockEnvio = new object();

        /// <summary>
        /// Writes, checks and sends one message, and returns whether the socket reported itself
        /// connected after the send was posted. While disconnected, any message other than
        /// authentication is stored in pacoteEnviar and the result of a reconnect is returned
        /// instead; the stored packet goes out when authentication succeeds. Once past the null
        /// check, the message is disposed in every path.
        /// </summary>
        public bool Enviar(MsgEnvioSenior mensagem)
        {
            if (mensagem == null)
            {
                return false;
            }

            byte[] b = new byte[0];

            try
            {
                lock (_lockEnvio)
                {
                    b = mensagem.Escrever();

                    // Authentication is exempt, so the send that Conectar makes itself never
                    // starts another connect.
                    if (!(mensagem is M01_01Autenticacao) &&
                        (clienteSenior == null || clienteSenior.Client == null || !clienteSenior.Client.Connected))
                    {
                        pacoteEnviar = b;
                        // The reconnect uses the address, port, driver and certificate saved by
                        // the last Conectar.
                        return Conectar(IPAddress.Parse(servidor).ToString(), porta, driver, certificado);
                    }

                    // ValidarMensagem checks the written bytes. A message that fails is logged and
                    // dropped without touching the connection.
                    if (!mensagem.ValidarMensagem(b))
                    {
                        LOGManager.GetInstance().GravaLogException(new Exception("Mensagem " + mensagem.GetType().Name + " montada com tamanho inválido. Não foi enviada."));
                        return false;
                    }

                    // Sending an Ack or Nack for a number ends any repeating RECV for it.
                    if (mensagem is M00_00Ack || mensagem is M00_01Nack)
                    {
                        PararRecvPeriodico(mensagem.Numero);
                    }

                    LOGManager.GetInstance().GravarLogSenior(mensagem.GetType().Name.ToString(), b);

                    // On error, Send tears down and rethrows into the catches below. Their second
                    // finalizarConexao call finds the socket already recorded and returns.
                    return Send(b);
                }
            }
            catch (ObjectDisposedException ex)
            {
                LOGManager.GetInstance().GravaLogException(ex);
                // The written bytes are kept for resending after the next authentication. If
                // Escrever itself threw, b is still the empty array and nothing is stored.
                GuardarPacoteNaoEnviado(b);
                finalizarConexao(ERRO_OBJETO_DESCARTADO + ex.Message);
            }
            catch (SocketException ex)
            {
                LOGManager.GetInstance().GravaLogException(ex);
                GuardarPacoteNaoEnviado(b);
                finalizarConexao(ERRO_SOCKET_FINALIZADO + ex.Message);
            }
            catch (Exception ex)
            {
                LOGManager.GetInstance().GravaLogException(ex);
                GuardarPacoteNaoEnviado(b);
                finalizarConexao(ERRO_GERAL + ex.Message);

            }
            finally
            {
                mensagem.Dispose();
            }

            return false;
        }

        /// <summary>
        /// Keeps a private copy of a packet for EnviarPacoteArmazenado. Null or empty input leaves
        /// any earlier stored packet in place.
        /// </summary>
        private void GuardarPacoteNaoEnviado(byte[] pacote)
        {
            if (pacote != null && pacote.Length > 0)
            {
                pacoteEnviar = new byte[pacote.Length];
                Array.Copy(pacote, pacoteEnviar, pacote.Length);
            }
        }

        /// <summary>
        /// Sends the stored packet synchronously on the current socket, subject to its 30-second
        /// send timeout, and clears it once Send reports a nonzero count. Failures are logged and
        /// the packet stays stored.
        /// </summary>
        private void EnviarPacoteArmazenado()
        {
            try
            {
                if (pacoteEnviar != null && pacoteEnviar.Length > 0 &&
                    clienteSenior != null && clienteSenior.Client != null &&
                    clienteSenior.Client.Send(pacoteEnviar) > 0)
                {
                    pacoteEnviar = null;
                }
            }
            catch (Exception ex)
            {
                LOGManager.GetInstance().GravaLogException(new Exception("EnviarPacoteArmazenado -> " + ex.Message));
            }
        }

        /// <summary>
        /// Completion callback that ends a send on the socket passed as state and records the time
        /// in dataAtual. It tears the connection down on failure.
        /// </summary>
        private void EnvioAsyncrono(IAsyncResult ar)
        {
            try
            {
                Socket s = (Socket)ar.AsyncState;
                s.EndSend(ar);
                dataAtual = DateTime.Now;
            }
            catch (ObjectDisposedException ex)
            {
                finalizarConexao(ERRO_OBJETO_DESCARTADO + ex.Message);
            }
            catch (SocketException ex)
            {
                finalizarConexao(ERRO_SOCKET_FINALIZADO + ex.Message);
            }
            catch (Exception ex)
            {
                LOGManager.GetInstance().GravaLogException(ex);
                finalizarConexao(ERRO_GERAL + ex.Message);
            }
        }

        /// <summary>
        /// Connection parameters saved by Conectar for reconnects from Enviar and ReiniciarConexao.
        /// </summary>
        private int porta;
        private short driver;
        private byte[] certificado;
        /// <summary>
        /// Set by RaiseR01_01Autenticado and cleared by Desconectar.
        /// </summary>
        private bool autenticado = false;


        /// <summary>
        /// Opens a new connection and authenticates, all under the send lock. It stops repeating
        /// RECVs, saves the parameters, then creates and configures a TcpClient and connects
        /// synchronously. It sends the authentication message and, if that send succeeds, posts the
        /// first read, returning whether the client is connected. Socket and disposal errors go to
        /// teardown; other errors are only logged.
        /// </summary>
        public bool Conectar(string servidor, int porta, short driver, byte[] certificado)
        {
            try
            {
                lock (_lockEnvio)
                {
                    PararTodosRecvPeriodicos();

                    M01_01Autenticacao msg = new M01_01Autenticacao(1, (ushort)driver, certificado);

                    // IPAddress.Parse accepts only a numeric address. A host name throws
                    // FormatException, which ends in the last catch and returns false.
                    IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(servidor), porta);

                    // The parameters are saved before connecting, so a later reconnect reuses them
                    // even when this attempt fails.
                    this.driver = driver;
                    this.certificado = certificado;
                    this.porta = porta;
                    this.servidor = servidor;

                    // The new client replaces the field before connecting, and from here on
                    // callbacks of the earlier socket count as stale.
                    clienteSenior = new TcpClient();
                    clienteSenior.NoDelay = false;
                    // These timeouts apply to synchronous socket calls, such as the Send in
                    // EnviarPacoteArmazenado, not to the BeginReceive and BeginSend used
                    // elsewhere.
                    clienteSenior.Client.SendTimeout = 30000;
                    clienteSenior.Client.ReceiveTimeout = 30000;
                    clienteSenior.Client.ReceiveBufferSize = 13431388;
                    clienteSenior.Client.SendBufferSize = 200000;
                    clienteSenior.Client.NoDelay = false;
                    // TCP keep-alive lets the operating system detect a dead peer on an idle
                    // connection.
                    clienteSenior.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                    clienteSenior.Connect(endPoint);

                    autenticacaoSenior = msg;
                    // AguardandoPacote runs only when the authentication send succeeded, so a
                    // failed send leaves the socket with no pending read.
                    if (Enviar(msg))
                    {
                        AguardandoPacote();
                    }

                    return clienteSenior.Connected;
                }
            }
            catch (ObjectDisposedException ex)
            {
                finalizarConexao(ex.Message);
            }
            catch (SocketException ex)
            {
                // Error code 10060 gets a message naming the server address instead of the
                // exception text.
                if (ex.ErrorCode == 10060)
                {
                    finalizarConexao("Não foi possível enviar os dados para a Senior. A conexão foi encerrada pelo host remoto. Erro:  -> " + servidor);
                }
                else
                {
                    finalizarConexao(ERRO_SOCKET_FINALIZADO + ex.Message);
                }
            }
            catch (Exception ex)
            {
                LOGManager.GetInstance().GravaLogException(ex);
            }

            return false;
        }

        private AsyncCallback asyncRetorno = null;

        /// <summary>
        /// Logs, stops repeating RECVs, shuts down and closes the current socket, and clears
        /// autenticado. Disconnect and Close each tolerate an already disposed socket, so a call
        /// after finalizarConexao has closed it still returns true. clienteSenior keeps pointing at
        /// the closed client, so the next Enviar sees it as not connected and reconnects.
        /// </summary>
        public bool Desconectar()
        {
            try
            {
                LOGManager.GetInstance().GravaLogException(new Exception("Driver desconectado"));
                PararTodosRecvPeriodicos();

                if (clienteSenior != null && clienteSenior.Client != null)
                {
                    try
                    {
                        clienteSenior.Client.Disconnect(false);
                    }
                    catch (ObjectDisposedException)
                    {
                    }

                    try
                    {
                        // Close(1) gives queued outgoing data up to one second before the socket
                        // is closed.
                        clienteSenior.Client.Close(1);
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }

                autenticado = false;
                return true;
            }
            catch (Exception e)
            {
                LOGManager.GetInstance().GravaLogException(new Exception(ERRO_GERAL + e.Message));
                return false;
            }
        }

        /// <summary>
        /// Socket last torn down by finalizarConexao. PacoteRecebido and finalizarConexao compare
        /// against it to skip work already done for that socket.
        /// </summary>
        private Socket socketFinalizado = null;

        #region Eventos

        /// <summary>
        /// Most of these events reach subscribers on thread-pool workers from EnfileirarEvento, up
        /// to four at once, so handlers cannot rely on arrival order. OnAtualizaEmpregadoM05_31 is
        /// the exception and runs on the caller's thread.
        /// </summary>
        public event EventHandler<Ack> OnAckR00_00;
        public event EventHandler<Nack> OnNackR00_01;
        public event EventHandler<InserirDispositivo> OnCarregarDispositivoR00_04;
        public event EventHandler<ComandoDesconhecido> OnComandoDesconhecidoR00_06;
        public event EventHandler<AutenticadoSucesso> OnAutenticadoSucessoR01_01;
        public event EventHandler<TimeoutAutorizador> OnTimeoutAutorizadorM02_03;
        public event EventHandler<RetornoAcesso> OnRetornoAcessoR02_02;
        public event EventHandler<SolicitaDataHora> OnSolicitaDataHoraM04_01;
        public event EventHandler<Alive> OnAliveM04_06;
        public event EventHandler<RespostaDataHora> OnRespostaDataHoraR04_04;
        public event EventHandler<EnviaListaPermissoes> OnEnviaListaPermissoesM05_01;
        public event EventHandler<ListarCartoes> OnListarCartoesM05_03;
        public event EventHandler<ListaFeriados> OnListarFeriadosM05_02;
        public event EventHandler<DeletarListaPermissoesHorarios> OnDeletarListaPermissoesHorariosM05_04;
        public event EventHandler<DeletarCartoes> OnDeletarCartoesM05_06;
        public event EventHandler<StatusListaCartao> OnStatusListaCartaoM05_09;
        public event EventHandler<RespostaReqBio> OnRespostaReqBioR05_16;
        public event EventHandler<AtualizaEmpregado> OnAtualizaEmpregadoM05_31;
        public event EventHandler<AtualizaListaCartoesEmpregado> OnAtualizaListaCartoesEmpregadoM05_32;
        public event EventHandler<AtualizarDispositivo> OnAtualizarDispositivoM05_33;
        public event EventHandler<ExcluirDispositivo> OnExluirDispositivoM05_33;
        public event EventHandler<AtualizaTecnologiaBio> OnAtualizaTecnologiaBioM05_34;
        public event EventHandler<DeleteEmpresa> OnDeleteEmpresaM05_35;
        public event EventHandler<InsereEmpresa>  OnInsereEmpresaM05_35;
        public event EventHandler<InserirBiometria> OnInserirBiometriaM05_36;
        public event EventHandler<DeleteBiometria> OnDeleteBiometriaM05_37;
        public event EventHandler<ExcluirFeriados> OnDeleteFeriadosM05_05;
        public event EventHandler<ListaSenhasPessoas> OnListaSenhasPessoasM05_39;
        public event EventHandler<DeleteListaSenhas> OnDeleteListaSenhasM05_40;
        public event EventHandler<SolicitaStatus> OnSolicitaStatusM06_01;
        public event EventHandler<BloqueiaDispositivo> OnBloqueiaDispositivoM06_02;
        public event EventHandler<DesbloqueiaDispositivo> OnDesbloqueiaDispositivoM06_03;
        public event EventHandler<AtivaEmergencia> OnAtivarEmergenciaM06_04;
        public event EventHandler<DesativaEmergencia> OnDesativaEmergenciaM06_05;
        public event EventHandler<HabilitaSaida> OnHabilitarSaidaM06_06;
        public event EventHandler<DesabilitarSaida> OnDesabilitarSaidaM06_07;
        public event EventHandler<StatusSaida> OnStatusSaidaM06_08;
        public event EventHandler<ColetaEventos> OnColetaEventosM06_09;
        public event EventHandler<ColetaBio> OnColetaBioM06_17;
        public event EventHandler<DesconectadoTentandoConectar> OnDesconectado;
        public event EventHandler<SocketDesconectado> OnSocketDesconectado;
        #endregion

        /// <summary>
        /// Each Raise method builds its event argument on the caller's thread and queues only the
        /// invocation. The null check on the event happens inside the action, so the subscribers
        /// present when it runs are the ones called.
        /// </summary>
        public void RaiseM0406Alive(byte numero)
        {
            Alive alive = new Alive(numero);
            EnfileirarEvento(() => { OnAliveM04_06?.Invoke(this, alive); });
        }

        public void RaiseR00_00Ack(byte numero)
        {
            Ack certo = new Ack(numero);
            EnfileirarEvento(() => { OnAckR00_00?.Invoke(this, certo); });
        }

        /// <summary>
        /// Marks the driver authenticated and sends any stored packet synchronously on the caller's
        /// thread before queuing the event. The held packet is therefore on the wire before any
        /// subscriber of this event runs.
        /// </summary>
        public void RaiseR01_01Autenticado(byte numero, List<PropriedadesExtensiveis> propriedades)
        {
            if (!autenticado)
            {
                autenticado = true;
            }

            EnviarPacoteArmazenado();

            AutenticadoSucesso eventoAck = new AutenticadoSucesso(numero, propriedades);
            EnfileirarEvento(() => { OnAutenticadoSucessoR01_01?.Invoke(this, eventoAck); });
        }

        public void RaiseR00_01Nack(byte numero, byte retorno, string descricao)
        {
            Nack erro = new Nack(numero, retorno, descricao);
            EnfileirarEvento(() => { OnNackR00_01?.Invoke(this, erro); });
        }

        public void RaiseR00_04InserirDispositivos(byte numero, List<TecnologiaBioDispositivo> tecBio, List<DispositivoGerenciador> dispositivos, List<Acionamento> listaAcionamento)
        {
            InserirDispositivo evtInserir = new InserirDispositivo(numero, tecBio, dispositivos, listaAcionamento);
            EnfileirarEvento(() => { OnCarregarDispositivoR00_04?.Invoke(this, evtInserir); });
        }

        public void RaiseExcluirDispositivosM05_33(byte numero, List<int> dispositivos)
        {
            ExcluirDispositivo excluir = new ExcluirDispositivo(numero, dispositivos);
            EnfileirarEvento(() => { OnExluirDispositivoM05_33?.Invoke(this, excluir); });
        }
        public void RaiseM05_33AtualizarInserirDispositivos(byte numero, List<DispositivoGerenciador> dispositivos)
        {
            AtualizarDispositivo atualiza = new AtualizarDispositivo(numero, dispositivos);
            EnfileirarEvento(() => { OnAtualizarDispositivoM05_33?.Invoke(this, atualiza); });
        }
        public void RaiseM04_01SolicitaData(byte numero, int dispositivo)
        {
            SolicitaDataHora solicita = new SolicitaDataHora(numero, dispositivo);
            EnfileirarEvento(() => { OnSolicitaDataHoraM04_01?.Invoke(this, solicita); });
        }

        /// <summary>
        /// The event constructor receives tipo before sobreescreve, the reverse of this method's
        /// parameter order.
        /// </summary>
        public void RaiseM05_03ListaCartoes(byte numero, List<Cartao> cartoes, int dispositivo, int sobreescreve, int tipo)
        {
            ListarCartoes eventoListaCartoes = new ListarCartoes(numero, cartoes, dispositivo, tipo, sobreescreve);
            EnfileirarEvento(() => { OnListarCartoesM05_03?.Invoke(this, eventoListaCartoes); });
        }

        public void RaiseM05_02ListaFeriados(byte numero, List<Feriados> feriados, int dispositivo)
        {
            ListaFeriados eventoListaFeriados = new ListaFeriados(numero, feriados, dispositivo);
            EnfileirarEvento(() => { OnListarFeriadosM05_02?.Invoke(this, eventoListaFeriados); });
        }

        public void RaiseM05_06DeleteCartoes(byte numero, List<Cartao> cartoes, int dispositivo)
        {
            DeletarCartoes eventoDelete = new DeletarCartoes(numero, cartoes, dispositivo);
            EnfileirarEvento(() => { OnDeletarCartoesM05_06?.Invoke(this, eventoDelete); });
        }

        public void RaiseM05_09StatusLista(byte numero, int dispositivo, int tipo)
        {
            StatusListaCartao eventoStatusCartao = new StatusListaCartao(numero, dispositivo, tipo);
            EnfileirarEvento(() => { OnStatusListaCartaoM05_09?.Invoke(this, eventoStatusCartao); });
        }

        /// <summary>
        /// Unlike the other Raise methods, this one invokes subscribers directly on the calling
        /// thread, so the caller waits for them and their exceptions propagate to it. If it is
        /// called from a handler inside GerarObjetos, such an exception tears the connection down.
        /// The delegate is copied first, so a concurrent unsubscribe cannot null it between the
        /// check and the call.
        /// </summary>
        public void RaiseM05_31AtualizaPessoa(byte numero, int dispositivo, Empregado empregado, int operacao)
        {
            AtualizaEmpregado a = new AtualizaEmpregado(numero, dispositivo, empregado, operacao);
            var evento = OnAtualizaEmpregadoM05_31;
            if (evento != null)
            {
                evento.Invoke(this, a);
            }

        }

        /// <summary>
        /// The repeating RECV for this number stops inside the queued action, just before the
        /// subscribers run, not at the time of this call.
        /// </summary>
        public void RaiseM05_32ListaListaCartoesEmpregadoRep(byte numero, bool sobreEscreve, int dispositivo, List<Empregado> listaEmpregado)
        {
            AtualizaListaCartoesEmpregado atualiza = new AtualizaListaCartoesEmpregado(numero, sobreEscreve, dispositivo, listaEmpregado);
            EnfileirarEvento(() => { PararRecvPeriodico(numero); OnAtualizaListaCartoesEmpregadoM05_32?.Invoke(this, atualiza); });
        }

        public void RaiseM05_34AtualizaTecnologiaBio(byte Numero, AtualizacaoTecnologiaBio atualizacao)
        {
            AtualizaTecnologiaBio atualiza = new AtualizaTecnologiaBio(Numero, atualizacao);
            EnfileirarEvento(() => { OnAtualizaTecnologiaBioM05_34?.Invoke(this, atualiza); });
        }

        public void RaiseM05_35InsereAtualizaEmpresa(byte numero, Empresa empresa, List<int> dispositivo)
        {
            InsereEmpresa inserir = new InsereEmpresa(numero, empresa, dispositivo);
            EnfileirarEvento(() => { OnInsereEmpresaM05_35?.Invoke(this, inserir); });
        }

        public void RaiseM05_35DeleteEmpresa(byte numero, Empresa empresa, List<int> dispositivo)
        {
            DeleteEmpresa deletar = new DeleteEmpresa(numero, empresa, dispositivo);
            EnfileirarEvento(() => { OnDeleteEmpresaM05_35?.Invoke(this, deletar); });
        }

        /// <summary>
        /// The event constructor receives the list of people before the operation flag, unlike this
        /// method's parameter order.
        /// </summary>
        public void RaiseM05_36AtualizaInsereBio(byte numero, bool operacao, List<PessoasCartaoBio> pessoa, int dispositivo)
        {
            InserirBiometria AtualizaInsere = new InserirBiometria(numero, pessoa, operacao, dispositivo);
            EnfileirarEvento(() => { OnInserirBiometriaM05_36?.Invoke(this, AtualizaInsere);});
        }

        public void RaiseM05_05DeleteFeriados(byte numero, int dispositivo)
        {
            ExcluirFeriados delete = new ExcluirFeriados(numero, dispositivo);
            EnfileirarEvento(() => { OnDeleteFeriadosM05_05?.Invoke(this, delete); });
        }

        public void RaiseM05_37ExcluiBiometria(byte numero, List<PessoasCartaoBio> listaPessoas, int dispositivo)
        {
            DeleteBiometria delete = new DeleteBiometria(numero, listaPessoas, dispositivo);
            EnfileirarEvento(() => { OnDeleteBiometriaM05_37?.Invoke(this, delete); });
        }

        public void RaiseM05_39Senhas(byte numero, List<Senhas> senhas, int dispositivo, bool sobreescreve)
        {
            ListaSenhasPessoas eventosenhas = new ListaSenhasPessoas(numero, senhas, dispositivo, sobreescreve);
            EnfileirarEvento(() => { OnListaSenhasPessoasM05_39?.Invoke(this, eventosenhas); });
        }

        public void RaiseM05_40DeleteListaSenhas(byte numero, int dispositivo, List<string> cartoes)
        {
            DeleteListaSenhas deleteSenhas = new DeleteListaSenhas(numero, dispositivo, cartoes);
            EnfileirarEvento(() => { OnDeleteListaSenhasM05_40?.Invoke(this, deleteSenhas); });
        }

        public void RaiseM06_01SolicitaStatus(byte numero, int dispositivo)
        {
            SolicitaStatus status = new SolicitaStatus(numero, dispositivo);
            EnfileirarEvento(() => { OnSolicitaStatusM06_01?.Invoke(this, status); });
        }

        public void RaiseM06_02BloqueioDipositivo(byte numero, int dispositivo)
        {
            BloqueiaDispositivo eventoBloqueio = new BloqueiaDispositivo(numero, dispositivo);
            EnfileirarEvento(() => { OnBloqueiaDispositivoM06_02?.Invoke(this, eventoBloqueio); });
        }

        public void RaiseM06_03DesbloqueioDipositivo(byte numero, int dispositivo)
        {
            DesbloqueiaDispositivo eventoDesbloqueio = new DesbloqueiaDispositivo(numero, dispositivo);
            EnfileirarEvento(() => { OnDesbloqueiaDispositivoM06_03?.Invoke(this, eventoDesbloqueio); });
        }

        public void RaiseM06_04Emergencia(byte numero, int dispositivo)
        {
            AtivaEmergencia emergencia = new AtivaEmergencia(numero, dispositivo);
            EnfileirarEvento(() => { OnAtivarEmergenciaM06_04?.Invoke(this, emergencia); });
        }

        public void RaiseM06_05DesativaEmergencia(byte numero, int dispositivo)
        {
            DesativaEmergencia emergencia = new DesativaEmergencia(numero, dispositivo);
            EnfileirarEvento(() => { OnDesativaEmergenciaM06_05?.Invoke(this, emergencia); });
        }

        public void RaiseM06_06LiberaAcesso(byte numero, int dispositivo)
        {
            HabilitaSaida libera = new HabilitaSaida(numero, dispositivo);
            EnfileirarEvento(() => { OnHabilitarSaidaM06_06?.Invoke(this, libera); });
        }

        public void RaiseM06_07DesabilitarSaida(byte numero, int dispositivo)
        {
            DesabilitarSaida libera = new DesabilitarSaida(numero, dispositivo);
            EnfileirarEvento(() => { OnDesabilitarSaidaM06_07?.Invoke(this, libera); });
        }

        public void RaiseM06_08SolicitaStatusSaida(byte numero, int dispositivo)
        {
            StatusSaida libera = new StatusSaida(numero, dispositivo);
            EnfileirarEvento(() => { OnStatusSaidaM06_08?.Invoke(this, libera); });
        }

        public void RaiseM06_09Coleta(byte numero, ItemColetaEventos itemColeta)
        {
            ColetaEventos coleta = new ColetaEventos(numero, itemColeta);
            EnfileirarEvento(() => { OnColetaEventosM06_09?.Invoke(this, coleta); });
        }

        /// <summary>
        /// Queues an action for the single ordered thread, starting that thread if none is alive.
        /// Pulse under the lock wakes the thread if it is waiting; if it is busy, its loop sees the
        /// new item on its next check.
        /// </summary>
        public void EnfileirarOrdenado(Action acao)
        {
            lock (_filaOrdenada)
            {
                _filaOrdenada.Enqueue(acao);

                if (_threadOrdenada == null ||
                    !_threadOrdenada.IsAlive)
                {
                    _threadOrdenada =
                        new Thread(ProcessarOrdenados);

                    _threadOrdenada.IsBackground = true;
                    _threadOrdenada.Name = "Thread em execucao Ordenada";
                    _threadOrdenada.Start();
                }

                Monitor.Pulse(_filaOrdenada);
            }
        }

        /// <summary>
        /// Runs forever on the background thread. It waits while the queue is empty, takes one
        /// action under the lock and runs it outside, so new items can be queued meanwhile.
        /// Exceptions are logged and the loop continues with the remaining actions in order.
        /// </summary>
        private void ProcessarOrdenados()
        {
            while (true)
            {
                Action acao;

                lock (_filaOrdenada)
                {
                    // Wait sits in a loop, so a wakeup that finds no item simply waits again.
                    while (_filaOrdenada.Count == 0)
                    {
                        Monitor.Wait(_filaOrdenada);
                    }

                    acao = _filaOrdenada.Dequeue();
                    
                }

                try
                {
                    acao();
                }
                catch (Exception ex)
                {
                    LOGManager.GetInstance().GravaLogException(ex);
                }
            }
        }
        /// <summary>
        /// Queues an event invocation and starts another pool worker if fewer than
        /// MAX_WORKERS_EVENTOS are running. Once more than 5000 invocations are waiting, new events
        /// are logged and dropped, so the queue holds at most 5001. Several workers may run
        /// invocations at the same time, so events can reach subscribers out of order.
        /// </summary>
        private void EnfileirarEvento(Action acao)
        {
            lock (_lockEventos)
            {
                if (_filaEventos.Count > 5000)
                {
                    LOGManager.GetInstance().GravaLogException(new Exception("Fila de eventos saturada")); return;
                }

                _filaEventos.Enqueue(acao);

                if (_workersEventos < MAX_WORKERS_EVENTOS)
                {
                    _workersEventos++;
                    ThreadPool.QueueUserWorkItem(
                        ProcessarEventos
                    );
                }
            }
        }

        /// <summary>
        /// Worker loop. _workersEventos is decremented in the same locked block that finds the
        /// queue empty. An item enqueued under that lock is therefore either seen by a worker still
        /// counted, or finds a free slot and starts a new worker.
        /// </summary>
        private void ProcessarEventos(object state)
        {
            while (true)
            {
                Action acao = null;

                lock (_lockEventos)
                {
                    if (_filaEventos.Count == 0)
                    {
                        _workersEventos--;
                        break;
                    }

                    acao = _filaEventos.Dequeue();
                    
                }

                try
                {
                    // A failing subscriber is logged and the worker moves on to the next event.
                    acao();
                }
                catch (Exception ex)
                {
                    LOGManager.GetInstance().GravaLogException(ex);
                }
            }
        }

        public void RaiseM06_17ColetaBio(byte numero, int dispositivo)
        {
            ColetaBio eventoColetaBio = new ColetaBio(numero, dispositivo);
            EnfileirarEvento(() => { OnColetaBioM06_17?.Invoke(this, eventoColetaBio); });
        }

        public void RaiseR02_02RespostaValidacaoAcesso(byte numero, RespostaAcesso respostaAcesso)
        {
            RetornoAcesso acesso = new RetornoAcesso(numero, respostaAcesso);
            EnfileirarEvento(() => { OnRetornoAcessoR02_02?.Invoke(this, acesso); });
        }

        public void RaiseR05_16RespostaRequisicaoBio(byte numero, List<PessoasBio> pessoasBio)
        {
            RespostaReqBio retornoBio = new RespostaReqBio(numero, pessoasBio);
            EnfileirarEvento(() => { OnRespostaReqBioR05_16?.Invoke(this, retornoBio); });
        }

        public void RaiseR04_04RespostaDataHora(byte numero, DateTime data)
        {
            RespostaDataHora resposta = new RespostaDataHora(numero, data);
            EnfileirarEvento(() => { OnRespostaDataHoraR04_04?.Invoke(this, resposta); });
        }

        public void RaiseR00_06ComandoDesconhecido(byte numero, byte[] comando)
        {
            ComandoDesconhecido comandoDesconhecido = new ComandoDesconhecido(numero, comando);
            EnfileirarEvento(() => { OnComandoDesconhecidoR00_06?.Invoke(this, comandoDesconhecido); });
        }

        /// <summary>
        /// Queues OnDesconectado; any exception while building or queuing the event is swallowed.
        /// </summary>
        public void Raise_Desconectado(string mensagem)
        {
            try
            {
                DesconectadoTentandoConectar desconectado = new DesconectadoTentandoConectar(mensagem);
                EnfileirarEvento(() => { OnDesconectado?.Invoke(this, desconectado); });

            }
            catch { }
        }

        /// <summary>
        /// Closes the socket through Desconectar before queuing OnSocketDesconectado, so
        /// subscribers see a connection that is already closed. All exceptions are swallowed.
        /// finalizarConexao calls this as the last step of teardown.
        /// </summary>
        public void Raise_SocketDesconectado(string mensagem)
        {
            try
            {
                SocketDesconectado desconectado = new SocketDesconectado(mensagem);
                Desconectar();
                EnfileirarEvento(() => { OnSocketDesconectado?.Invoke(this, desconectado); });

            }
            catch { }
        }

        public void Raise_M05_01EnviaListaPermissoes(byte numero, List<PermissaoLeitor> listaPermissao, int dispositivo)
        {
            EnviaListaPermissoes envia = new EnviaListaPermissoes(numero, listaPermissao, dispositivo);
            EnfileirarEvento(() => { OnEnviaListaPermissoesM05_01?.Invoke(this, envia); });
        }

        public void Raise_M02_03TimeoutAutorizador(byte numero, int dispositivo)
        {
            TimeoutAutorizador timeout = new TimeoutAutorizador(numero, dispositivo);
            EnfileirarEvento(() => { OnTimeoutAutorizadorM02_03?.Invoke(this, timeout); });
        }

        public void Raise_M05_04DeletarListaPermissoesHorarios(byte numero, int dispositivo)
        {
            DeletarListaPermissoesHorarios deletePermissao = new DeletarListaPermissoesHorarios(numero, dispositivo);
            EnfileirarEvento(() => { OnDeletarListaPermissoesHorariosM05_04?.Invoke(this, deletePermissao); });
        }

        /// <summary>
        /// Cuts the first deslocamento bytes off array, returns them in reverse order, and replaces
        /// array with the rest. Example: {0x00, 0x01, 0xAA} with 2 returns {0x01, 0x00} and leaves
        /// {0xAA}. A count larger than the array makes BlockCopy throw, which is logged and
        /// rethrown with array unchanged.
        /// </summary>
        private byte[] DeslocaArrayBytesNumeros(ref byte[] array, int deslocamento)
        {
            try
            {
                byte[] retorno = new byte[deslocamento];
                Buffer.BlockCopy(array, 0, retorno, 0, retorno.Length);
                Array.Reverse(retorno);
                //copia o retorno e inverte o valor dos indices

                byte[] novoArray = new byte[array.Length - deslocamento];
                Buffer.BlockCopy(array, deslocamento, novoArray, 0, (array.Length - deslocamento));
                //copia o restante do array

                array = novoArray;

                return retorno;
            }
            catch (Exception e)
            {
                LOGManager.GetInstance().GravaLogException(e);
                throw;
            }
        }

        /// <summary>
        /// Tears down the current socket once. It reads clienteSenior once and returns if that
        /// socket is already recorded as finalized. The socket is recorded before anything else, so
        /// a nested or repeated call returns early. It then stops repeating RECVs, clears the
        /// receive buffer, logs the reason, closes the socket and raises OnSocketDesconectado. With
        /// no client or socket, the early return never applies and every call runs the full
        /// sequence.
        /// </summary>
        private void finalizarConexao(string motivo)
        {
            try
            {
                TcpClient cliente = clienteSenior;
                Socket socketAtual = cliente != null ? cliente.Client : null;

                if (socketAtual != null && object.ReferenceEquals(socketAtual, socketFinalizado))
                {
                    return;
                }

                socketFinalizado = socketAtual;

                PararTodosRecvPeriodicos();
                // This runs outside balancePacoteRecebido. PacoteRecebido clears the buffer again
                // under its lock when it finds its socket recorded in socketFinalizado.
                LimparBufferRecepcao();

                LOGManager.GetInstance().GravaLogException(new Exception(motivo));

                if (socketAtual != null)
                {
                    socketAtual.Close(1);
                }

                Raise_SocketDesconectado(motivo);
            }
            catch (Exception e)
            {
                LOGManager.GetInstance().GravaLogException(e);
            }
        }

        /// <summary>
        /// Closes a client, ignoring null and logging failures.
        /// </summary>
        private void FecharCliente(TcpClient cliente)
        {
             try
             {
                if (cliente != null)
                {
                   cliente.Close();
                }
             }
             catch (Exception ex)
             {
                 LOGManager.GetInstance().GravaLogException(new Exception("FecharCliente -> " + ex.Message));
             }
        }

        /// <summary>
        /// Queues OnDesconectado and reconnects with the saved parameters. AguardandoPacote calls
        /// it when posting a read finds the socket disposed. Conectar catches its own errors, so
        /// this catch mainly covers parsing the saved address.
        /// </summary>
        private void ReiniciarConexao()
        {
            try
            {
                Raise_Desconectado("REINICIANDO O DRIVER");
                Conectar(IPAddress.Parse(servidor).ToString(), porta, driver, certificado);
            }
            catch(Exception ex)
            {
               LOGManager.GetInstance().GravaLogException(ex);
            }
        }

        public DriverCliente()
        {}

        /// <summary>
        /// Utils.NomeSistema is set through the type, so the value is shared by every instance and
        /// the last constructed instance wins.
        /// </summary>
        public DriverCliente(string nomeSistema)
        {
            Utils.NomeSistema = nomeSistema;
        }

        /// <summary>
        /// Posts an asynchronous send of the whole array on the current socket. It returns whether
        /// the socket is connected when the send is posted, not whether the bytes were delivered.
        /// Any exception, including one caused by a null client, tears the connection down and is
        /// then rethrown to the caller.
        /// </summary>
        public bool Send(byte[] byteData)
        {
            try
            {
                Socket handler = clienteSenior.Client;
                // The state is created with an empty buffer and then given the caller's array. It
                // records the socket for SendCallback's currency check.
                PacoteTCPCliente objStateClient = new PacoteTCPCliente(0);
                objStateClient.thisSocket = handler;
                objStateClient.Dados = byteData;

                lock (balanceLockOut)
                {
                    handler.BeginSend(
                       objStateClient.Dados,
                       0,
                       byteData.Length,
                       SocketFlags.None,
                       new AsyncCallback(SendCallback),
                       objStateClient);
                }
                
                return handler.Connected;
            }
            catch (Exception e)
            {
                LOGManager.GetInstance().GravaLogException(e);
                finalizarConexao(ERRO_GERAL + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Ends a send. Errors tear the connection down only if the socket is still current, so
        /// failures from a replaced socket are only logged.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            PacoteTCPCliente objStateClient = (PacoteTCPCliente)ar.AsyncState;

            try
            {
                objStateClient.thisSocket.EndSend(ar);
            }
            catch (ObjectDisposedException ex)
            {
                LOGManager.GetInstance().GravaLogException(ex);
                if (SocketAtual(objStateClient.thisSocket))
                {
                    finalizarConexao(ex.Message);
                }
            }
            catch (SocketException ex)
            {
                LOGManager.GetInstance().GravaLogException(ex);
                if (SocketAtual(objStateClient.thisSocket))
                {
                    finalizarConexao(ex.Message);
                }
            }
            catch (Exception ex)
            {
                LOGManager.GetInstance().GravaLogException(ex);
                if (SocketAtual(objStateClient.thisSocket))
                {
                    finalizarConexao(ex.Message);
                }
            }
        }

        /// <summary>
        /// Works like DeslocaArrayBytesNumeros but returns the cut bytes in their original order.
        /// Example: {0x00, 0x01, 0xAA} with 2 returns {0x00, 0x01} and leaves {0xAA}.
        /// </summary>
        private byte[] DeslocaArrayBytes(ref byte[] array, int deslocamento)
        {
            try
            {
                byte[] retorno = new byte[deslocamento];
                Buffer.BlockCopy(array, 0, retorno, 0, retorno.Length);

                byte[] novoArray = new byte[array.Length - deslocamento];
                Buffer.BlockCopy(array, deslocamento, novoArray, 0, (array.Length - deslocamento));

                array = novoArray;

                return retorno;
            }
            catch (Exception e)
            {
                LOGManager.GetInstance().GravaLogException(e);
                throw;
            }
        }

    }
}
