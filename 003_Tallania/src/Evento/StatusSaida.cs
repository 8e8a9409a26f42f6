/*
 * Event about output status on one device. It carries the message number and the device number,
 * both set by the constructor.
 */
namespace Tallania.Evento
{
    public class StatusSaida : Evento
    {
        int dispositivo;
        public int Dispositivo
        {
            get { return dispositivo; }
            set { dispositivo = value; }
        }
        public StatusSaida(byte numero, int dispositivo)
        {
            this.NumeroMensagem = numero;
            this.dispositivo = dispositivo;
        }
    }
}
