/*
 * Plain data holder for a notification: a record, a type code, a message number, repId and send
 * time.
 */
using System;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.MeldaLix
{
    public class Notificacao
    {

        /// <summary>
        /// Each instance starts with its own new record.
        /// </summary>
        public RegistroAFD registro = new RegistroAFD();

        public int TIPO_NOTIFICACAO = 2;

        public int numeroMessagem { get; set; }        

        public int repId { get; set; }

        public DateTime Envio { get; set; }

    }
}
