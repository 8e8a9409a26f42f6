/*
 * Plain data holder for a device list's status: device number, record count, byte count, free
 * bytes and time of last update. Each property only wraps its field, and Atualizado stays
 * DateTime.MinValue until it is set.
 */
using System;

namespace Tallania.Entidades
{
    public class StatusLista
    {
        public int Dispositivo
        {
            get { return dispositivo; }
            set { dispositivo = value; }
        }

        public int Registros
        {
            get { return registros; }
            set { registros = value; }
        }

        public int Qtdbytes
        {
            get { return qtdbytes; }
            set { qtdbytes = value; }
        }

        public int BytesDisponivel
        {
            get { return bytesDisponivel; }
            set { bytesDisponivel = value; }
        }

        public DateTime Atualizado
        {
            get { return atualizado; }
            set { atualizado = value; }
        }

        int dispositivo;
        int registros;
        int qtdbytes;
        int bytesDisponivel;
        DateTime atualizado;

        public StatusLista() { }        
    }
}
