using System.Net.Sockets;
using System.Threading;
using System;

namespace Tallania.DriverCliente
{
    /// <summary>
    /// State of one socket read or send: the buffer and the socket it belongs to.
    /// </summary>
    public class PacoteTCPCliente
    {
        public byte[] Dados { get; set; }
        public Socket thisSocket { get; set; }

        public PacoteTCPCliente(int tamanho)
        {
            Dados = new byte[tamanho];
        }
    }

    /// <summary>
    /// Periodic receipt (R00_03) of one message number that is still arriving.
    /// </summary>
    public class RecvPeriodico
    {
        public DateTime Inicio { get; set; }
        public int Contador { get; set; }
        public Timer Timer { get; set; }
    }
}
