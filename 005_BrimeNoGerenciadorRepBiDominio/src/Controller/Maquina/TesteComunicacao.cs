/*
 * Tests whether a REP device can be reached over TCP, either by listening on its server port for
 * the device to connect in or by connecting out to the device's host or IP. Each test method sets
 * the shared resultadoTesteConexao field to CONECTANDO, starts an asynchronous accept or connect,
 * and polls that field until a callback changes it or about 30 seconds of sleeping have passed.
 * The callbacks set CONECTADO or DESCONECTADO and close the socket they obtained. Because the
 * state is held in one field, overlapping tests on the same instance would share it.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using System.Threading;
using BrimeNo.MeldaLix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public class TesteComunicacao
    {
        /// <summary>
        /// Status codes stored in resultadoTesteConexao; CONECTANDO means a test is still waiting
        /// for its callback.
        /// </summary>
        private const int CONECTADO = 0;

        private const int DESCONECTADO = 1;

        private const int CONECTANDO = 4;

        /// <summary>
        /// Poll step for the listener wait; with the 30000 ms cap, that loop sleeps at most 6000
        /// times.
        /// </summary>
        private const int INTERVALO_LISTENER_MS = 5;

        /// <summary>
        /// TipoConexao value that makes the outbound test connect by Host name instead of parsing
        /// Ip.
        /// </summary>
        private const int CONEXAO_DNS = 2;

        /// <summary>
        /// Written by the asynchronous callbacks and read by the polling loops in the two test
        /// methods.
        /// </summary>
        private int resultadoTesteConexao;

        public Socket Cliente { get; set; }

        public TcpListener Listener { get; set; }

        /// <summary>
        /// Binds every local address on portaServidor and waits for the device to connect in.
        /// Returns true only if OnClientConnectTeste reports CONECTADO within the wait; a bind
        /// failure or any other exception is logged and gives false.
        /// </summary>
        public bool TestarConexaoListener(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repConecta)
        {
            Listener = new TcpListener(new IPEndPoint(IPAddress.Any, repConecta.portaServidor));
            SeniorLogs.getInstance().GravarLog("INICIOU TESTE CONEXAO", repConecta.RepIdSenior);
            int temp = 0;
            try
            {
                resultadoTesteConexao = CONECTANDO;
                Listener.Start();
                Listener.BeginAcceptSocket(OnClientConnectTeste, Listener);
                // Exits as soon as a callback changes the state; temp counts only sleep time, so
                // the real wait can run slightly past 30 s.
                while ((resultadoTesteConexao == CONECTANDO) && (temp < 30000))
                {
                    Thread.Sleep(INTERVALO_LISTENER_MS);
                    temp = temp + INTERVALO_LISTENER_MS;
                }

                SeniorLogs.getInstance().GravarLog("RETORNO TESTE CONEXAO" + resultadoTesteConexao, repConecta.RepIdSenior);
                return (resultadoTesteConexao == CONECTADO);
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", "Teste Conexao REP -> " +
                    repConecta.Desc + " EX: " + e.Message);
                return false;
            }
            finally
            {
                // Stopping the listener also ends a pending accept when no device connected, and
                // it frees the port for the next test.
                if (Listener != null) Listener.Stop();
            }
        }

        /// <summary>
        /// Connects out to Host and Porta when TipoConexao is CONEXAO_DNS, otherwise to the parsed
        /// Ip; an Ip that cannot be parsed throws and gives false. Polls in 100 ms steps up to
        /// 30000 ms.
        /// </summary>
        public bool TestarConexaoSocket(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repConecta)
        {
            Cliente = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            SeniorLogs.getInstance().GravarLog("INICIOU TESTE CONEXAO", repConecta.RepIdSenior);
            int temp = 0;
            try
            {
                resultadoTesteConexao = CONECTANDO;
                Cliente.NoDelay = true;
                if (repConecta.TipoConexao == CONEXAO_DNS)
                {
                    Cliente.BeginConnect(repConecta.Host, repConecta.Porta, new AsyncCallback(ConnectCallbackTeste), Cliente);
                }
                else
                {
                    Cliente.BeginConnect(new IPEndPoint(IPAddress.Parse(repConecta.Ip), repConecta.Porta), new AsyncCallback(ConnectCallbackTeste), Cliente);
                }

                while ((resultadoTesteConexao == CONECTANDO) && (temp < 30000))
                {
                    Thread.Sleep(100);
                    temp = temp + 100;
                }

                SeniorLogs.getInstance().GravarLog("RETORNO TESTE CONEXAO -> " + resultadoTesteConexao, repConecta.RepIdSenior);
                return (resultadoTesteConexao == CONECTADO);
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", "Teste Conexao REP -> " +
                    repConecta.Desc + " EX: " + e.Message);
                return false;
            }
            finally
            {
                // Only drops the reference, so that ExisteTesteConexao no longer sees a bound
                // Cliente for this rep.
                if (Cliente != null && Cliente.IsBound) Cliente = null;
            }
        }

        /// <summary>
        /// EndConnect throws when the connection failed, which sets DESCONECTADO. On success the
        /// socket is closed at once, because only reachability is being measured.
        /// </summary>
        private void ConnectCallbackTeste(IAsyncResult ar)
        {
            Socket sockP1Enviar = null;
            try
            {
                sockP1Enviar = (Socket)ar.AsyncState;
                sockP1Enviar.EndConnect(ar);
                if ((sockP1Enviar != null) && (sockP1Enviar.Connected))
                {
                    resultadoTesteConexao = CONECTADO;
                }
            }
            catch (Exception)
            {
                resultadoTesteConexao = DESCONECTADO;
            }
            finally
            {
                if ((sockP1Enviar != null) && (sockP1Enviar.Connected))
                {
                    sockP1Enviar.Close();
                }
            }
        }

        /// <summary>
        /// Completes the accept started by TestarConexaoListener and stops the listener after this
        /// first connection, so no further clients are accepted. Any exception sets DESCONECTADO,
        /// including the one raised when the listener was stopped while the accept was still
        /// pending.
        /// </summary>
        public void OnClientConnectTeste(IAsyncResult asyn)
        {
            try
            {
                TcpListener listener = (TcpListener)asyn.AsyncState;
                Socket sockCliente = listener.EndAcceptSocket(asyn);
                if ((sockCliente != null) && (sockCliente.Connected))
                {
                    resultadoTesteConexao = CONECTADO;
                }
                else resultadoTesteConexao = DESCONECTADO;

                if (listener != null) listener.Stop();
                if ((sockCliente != null) && (sockCliente.Connected))
                {
                    sockCliente.Close();
                }
            }
            catch (Exception)
            {
                resultadoTesteConexao = DESCONECTADO;
            }
        }
    }
}
