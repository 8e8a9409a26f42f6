/*
 * Plain data holder for a card: its number as a string, technology and card-type codes, a person
 * identifier, a list of reader codes and a list of per-device biometric technologies.
 */
using System.Collections.Generic;

namespace Tallania.Entidades
{
    public class Cartao
    {
        public List<int> ListaCodigoLeitor
        {
            get { return listaCodigoLeitor; }
            set { listaCodigoLeitor = value; }
        }
        public string NumeroCartao
        {
            get { return numeroCartao; }
            set { numeroCartao = value; }
        }

        public int Tecnologia
        {
            get { return tecnologia; }
            set { tecnologia = value; }
        }

        public int TipoCartao
        {
            get { return tipoCartao; }
            set { tipoCartao = value; }
        }

        public List<TecnologiaBioDispositivo> TecnologiaBio
        {
            get { return tecnologiaBio; }
            set { tecnologiaBio = value; }
        }

        public string PersonId { get; set; }

        string numeroCartao;
        int tecnologia;
        int tipoCartao;

        /// <summary>
        /// Starts as an empty list, so callers can add reader codes without creating one first.
        /// </summary>
        List<int> listaCodigoLeitor = new List<int>();
        /// <summary>
        /// Unlike the reader list, this field stays null until it is assigned.
        /// </summary>
        List<TecnologiaBioDispositivo> tecnologiaBio;

        public Cartao()
        {

        }

    }
}
