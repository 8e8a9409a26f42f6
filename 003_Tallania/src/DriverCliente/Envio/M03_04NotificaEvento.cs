using System;
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 3 code 4: a device event (power on, online, offline, paper). Body: 4-byte device,
    /// 4-byte UTC date, 2-byte GMT minutes, online byte, event byte.
    /// </summary>
    public class M03_04NotificaEvento : MsgEnvioSenior
    {
        private M03_04NotificaEvento(byte numero, NotificaEvento evento)
        {
            Numero = numero;
            Tipo = 3;
            Codigo = 4;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);

            List<byte> conteudo = new List<byte>();
            AcrescentarNumero(conteudo, BitConverter.GetBytes(evento.Dispositivo));
            AcrescentarNumero(conteudo, BitConverter.GetBytes(Utils.ConverterDataParaNumero(evento.Data)));
            AcrescentarNumero(conteudo, BitConverter.GetBytes(evento.Gmt));
            conteudo.Add((byte)evento.Online);
            conteudo.Add(evento.TipoEvento);
            Conteudo = conteudo.ToArray();
        }

        public static MsgEnvioSenior getInstance(byte numero, NotificaEvento evento)
        {
            return new M03_04NotificaEvento(numero, evento);
        }
    }
}
