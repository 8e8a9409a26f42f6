using System;

namespace Tallania.Evento
{
    /// <summary>
    /// The server processed the message with this number.
    /// </summary>
    public class Ack : Evento
    {
        public Ack(byte numero)
        {
            NumeroMensagem = numero;
        }
    }

    /// <summary>
    /// The server rejected the message with this number; Retorno is the optional type byte.
    /// </summary>
    public class Nack : Evento
    {
        public byte Retorno { get; set; }
        public string Descricao { get; set; }

        public Nack(byte numero, byte retorno, string descricao)
        {
            NumeroMensagem = numero;
            Retorno = retorno;
            Descricao = descricao;
        }
    }

    /// <summary>
    /// Keep-alive from the server, to be answered with R00_07 and the same number.
    /// </summary>
    public class Alive : Evento
    {
        public Alive(byte numero)
        {
            NumeroMensagem = numero;
        }
    }

    /// <summary>
    /// A message of unknown type and code, with its bytes.
    /// </summary>
    public class ComandoDesconhecido : Evento
    {
        public byte[] Comando { get; set; }

        public ComandoDesconhecido(byte numero, byte[] comando)
        {
            NumeroMensagem = numero;
            Comando = comando;
        }
    }

    /// <summary>
    /// The connection was closed; like DesconectadoTentandoConectar it sets no NumeroMensagem.
    /// </summary>
    public class SocketDesconectado : Evento
    {
        public String Mensagem { get; set; }

        public SocketDesconectado(String mensagem)
        {
            Mensagem = mensagem;
        }
    }

    /// <summary>
    /// The server's date and time (UTC) for the request with this number.
    /// </summary>
    public class RespostaDataHora : Evento
    {
        public DateTime Data { get; set; }

        public RespostaDataHora(byte numero, DateTime data)
        {
            NumeroMensagem = numero;
            Data = data;
        }
    }

    public class ColetaEventos : Evento
    {
        public Tallania.Entidades.ItemColetaEventos Item { get; set; }

        public ColetaEventos(byte numero, Tallania.Entidades.ItemColetaEventos item)
        {
            NumeroMensagem = numero;
            Item = item;
        }
    }
}
