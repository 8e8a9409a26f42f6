/*
 * Event for deleting holidays. It carries the message number and a single integer named
 * Dispositivos, which the constructor stores as given.
 */
using Tallania.Entidades;

namespace Tallania.Evento
{
    public class ExcluirFeriados : Evento
    {
        private int dispositivos;

        public int Dispositivos
        {
            get { return dispositivos; }
            set { dispositivos = value; }
        }

        public ExcluirFeriados(byte numero, int dispositivos) {
            this.dispositivos = dispositivos;
            this.NumeroMensagem = numero;
        }
    }
}
