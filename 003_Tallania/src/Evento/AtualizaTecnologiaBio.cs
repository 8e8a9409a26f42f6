/*
 * Event that carries a biometric technology update together with the message number, which the
 * constructor stores in the inherited NumeroMensagem.
 */
using Tallania.Entidades;

namespace Tallania.Evento
{
    public class AtualizaTecnologiaBio : Evento
    {
        AtualizacaoTecnologiaBio tecnologia;

        public AtualizacaoTecnologiaBio Tecnologia
        {
            get { return tecnologia; }
            set { tecnologia = value; }
        }

        public AtualizaTecnologiaBio(byte numero, AtualizacaoTecnologiaBio tecnologia)
        {
            this.NumeroMensagem = numero;
            this.tecnologia = tecnologia;
        }
    }
}
