/*
 * Checks whether a REP device can be reached over TCP, either by listening for it to connect in or
 * by connecting out to it. Each public test resets a shared integer result field and starts an
 * asynchronous accept or connect. The callback for that operation writes success or error into the
 * field, while the test polls it every 5 ms for up to 30000 ms. The test returns true only on
 * success and logs its start, its result and any exception.
 */
using System;
using System.Net;
using System.Threading;
using System.Net.Sockets;
using BrimeNo.MeldaLix;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public class TesteComunicacao
    {
        #region "Propriedades Globais da Classes"
        /// <summary>
        /// Holds a TesteConexaoEnum value as an int. Nulo means still waiting, and the polling
        /// loops stop as soon as a callback replaces it.
        /// </summary>
        private int resultadoTesteConexao;
        public Socket Cliente { get; set; }
        public TcpListener Listener { get; set; }
        #endregion

        #region "Métodos Públicos"
        public bool TestarConexaoListener(RepBase repConecta)
        {
            // Listens on every local IPv4 interface, at the REP's server port.
            Listener = new TcpListener(new IPEndPoint(IPAddress.Any, repConecta.portaServidor));
            SeniorLogs.getInstance().GravarLog("INICIOU TESTE CONEXAO", repConecta.RepIdSenior);
            int flagTempoExec = 0;
            try
            {
                // Reset before the accept starts, so a result left by an earlier test on this
                // instance is not read as this one's.
                resultadoTesteConexao = (int)TesteConexaoEnum.Nulo;
                Listener.Start();
                Listener.BeginAcceptSocket(new AsyncCallback(this.OnClientConnectTeste), Listener);
                // The counter grows by 5 per 5 ms sleep, so the loop ends after at most 6000
                // passes, about 30 s plus sleep overhead; if no callback fires, the result stays
                // Nulo and the method returns false.
                while (resultadoTesteConexao == (int)TesteConexaoEnum.Nulo && flagTempoExec < 30000)
                {
                    System.Threading.Thread.Sleep(5);
                    flagTempoExec += 5;
                }
                SeniorLogs.getInstance().GravarLog("RETORNO TESTE CONEXAO" + resultadoTesteConexao, repConecta.RepIdSenior);
                return resultadoTesteConexao == (int)TesteConexaoEnum.Sucesso;
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "Teste Conexao REP -> " + repConecta.Desc + " EX: " + ex.Message);
                return false;
            }
            finally
            {
                // Runs on every path, including timeout and exception, so the port is released.
                if (Listener != null)
                {
                    Listener.Stop();
                }
            }
        }
        public bool TestarConexaoSocket(RepBase repConecta)
        {
            Cliente = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            SeniorLogs.getInstance().GravarLog("INICIOU TESTE CONEXAO", repConecta.RepIdSenior);
            int flagTempoExec = 0;
            try
            {
                resultadoTesteConexao = (int)TesteConexaoEnum.Nulo;
                Cliente.NoDelay = true;
                // The Dns type connects by host name; otherwise Ip must be a literal address, and
                // a malformed one throws into the catch below, returning false.
                if (repConecta.TipoConexao == (int)EntidadeGeral.EnumTipoConexao.Dns)
                {
                    Cliente.BeginConnect(repConecta.Host, repConecta.Porta, new AsyncCallback(this.ConnectCallbackTeste), Cliente);
                }
                else
                {
                    Cliente.BeginConnect(new IPEndPoint(IPAddress.Parse(repConecta.Ip), repConecta.Porta), new AsyncCallback(this.ConnectCallbackTeste), Cliente);
                }
                while (resultadoTesteConexao == (int)TesteConexaoEnum.Nulo && flagTempoExec < 30000)
                {
                    System.Threading.Thread.Sleep(5);
                    flagTempoExec += 5;
                }
                SeniorLogs.getInstance().GravarLog("RETORNO TESTE CONEXAO -> " + resultadoTesteConexao, repConecta.RepIdSenior);
                return resultadoTesteConexao == (int)TesteConexaoEnum.Sucesso;
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "Teste Conexao REP -> " + repConecta.Desc + " EX: " + ex.Message);
                return false;
            }
            finally
            {
                // Only clears the reference. Closing the socket is left to the callback, which
                // does so once connected.
                if (Cliente != null && Cliente.IsBound)
                {
                    Cliente = null;
                }
            }
        }
        #endregion

        #region "Métodos Auxiliares"
        /// <summary>
        /// Completes the outgoing connect; EndConnect throws on refusal or an unreachable host, and
        /// that is recorded as Erro.
        /// </summary>
        void ConnectCallbackTeste(IAsyncResult ar)
        {
            Socket S = null;
            try
            {
                S = (Socket)ar.AsyncState;
                S.EndConnect(ar);
                if (S != null && S.Connected)
                {
                    resultadoTesteConexao = (int)TesteConexaoEnum.Sucesso;
                }
            }
            catch (Exception)
            {
                resultadoTesteConexao = (int)TesteConexaoEnum.Erro;
            }
            finally
            {
                // The connection is only a probe, so it is closed right after success is recorded.
                if (S != null && S.Connected)
                {
                    S.Close();
                }
            }
        }
        /// <summary>
        /// Any accepted, connected socket means the device reached this listener. The listener is
        /// then stopped so no further clients are accepted, and the socket is closed because
        /// nothing is exchanged.
        /// </summary>
        public void OnClientConnectTeste(IAsyncResult asyn)
        {
            try
            {
                TcpListener tcp = (TcpListener)asyn.AsyncState;
                Socket socket = tcp.EndAcceptSocket(asyn);
                if (socket != null && socket.Connected)
                {
                    resultadoTesteConexao = (int)TesteConexaoEnum.Sucesso;
                }
                else
                {
                    resultadoTesteConexao = (int)TesteConexaoEnum.Erro;
                }
                if (tcp != null)
                {
                    tcp.Stop();
                }
                if (socket != null && socket.Connected)
                {
                    socket.Close();
                }
            }
            catch (Exception)
            {
                resultadoTesteConexao = (int)TesteConexaoEnum.Erro;
            }
        }
        #endregion
    }
}
