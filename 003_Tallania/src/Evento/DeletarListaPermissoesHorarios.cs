/*
 * Event for deleting one device's permission and schedule list. It carries the message number and
 * the device number set by the constructor.
 */
namespace Tallania.Evento
{
    public class DeletarListaPermissoesHorarios : Evento
    {
        private int dispositivo;

        public DeletarListaPermissoesHorarios(byte numero, int dispositivo)
        {
            this.NumeroMensagem = numero;
            this.dispositivo = dispositivo;
        }
        public int Dispositivo
        {
            get { return dispositivo; }
            set { dispositivo = value; }
        }
    }
}
