/*
 * Defines two events: one with a message number and the list of device codes to remove, and one
 * that carries a text message about a lost connection.
 */
using System;
using System.Collections.Generic;

namespace Tallania.Evento
{
    public class ExcluirDispositivo : Evento
    {
        private List<Int32> dispositivos;
        public List<Int32> Dispositivos
        {
            get { return dispositivos; }
            set { dispositivos = value; }
        }
        /// <summary>
        /// Stores the caller's list as the same reference; the constructor does not copy it.
        /// </summary>
        public ExcluirDispositivo(Byte numero, List<Int32> dispositivos)
        {
            this.dispositivos = dispositivos;
            NumeroMensagem = numero;
        }
    }

    public class DesconectadoTentandoConectar : Evento
    {
        public String Mensagem
        {
            get;
            set;
        }

        public DesconectadoTentandoConectar(String mensagem)
        {
            Mensagem = mensagem;
        }
    }
}
