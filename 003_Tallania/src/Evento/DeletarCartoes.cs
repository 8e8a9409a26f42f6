/*
 * Event for deleting cards from one device. It carries the message number, the device number and
 * the card list. The list reference is stored as passed, so later changes the caller makes to the
 * list show through Cartoes.
 */
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.Evento
{
    public class DeletarCartoes : Evento
    {
        int dispositivo;
        public int Dispositivo
        {
            get { return dispositivo; }
            set { dispositivo = value; }
        }
        List<Cartao> cartoes;

        public List<Cartao> Cartoes
        {
            get { return cartoes; }
            set { cartoes = value; }
        }
        public DeletarCartoes(byte numero, List<Cartao> cartoes, int dispositivo)
        {
            NumeroMensagem = numero;
            this.cartoes = cartoes;
            this.dispositivo = dispositivo;
        }
    }
}
