/*
 * Event for a successful authentication. It carries the message number and the list of extensible
 * properties; the list reference is stored as passed, not copied.
 */
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.Evento
{
    public class AutenticadoSucesso : Evento
    {
        List<PropriedadesExtensiveis> propriedades;

        public List<PropriedadesExtensiveis> Propriedades
        {
            get { return propriedades; }
            set { propriedades = value; }
        }

        public AutenticadoSucesso(byte numero,List<PropriedadesExtensiveis> propriedades)
        {
            this.NumeroMensagem = numero;
            this.propriedades = propriedades;
        }
    }
}
