/*
 * Plain data holder that pairs a person identifier and a card number with a biometric technology
 * byte and a list of biometric records. The list starts empty rather than null, but the setter
 * accepts any value, including null.
 */
using System.Collections.Generic;

namespace Tallania.Entidades
{
    public class CadastroBio
    {
        public string Pessoa
        {
            get { return pessoa; }
            set { pessoa = value; }
        }
        public long Cartao
        {
            get { return cartao; }
            set { cartao = value; }
        }
        public byte TecnologiaBio
        {
            get { return tecnologiaBio; }
            set { tecnologiaBio = value; }
        }

        public List<Biometria> Biometria
        {
            get { return biometria; }
            set { biometria = value; }
        }

        string pessoa;
        long cartao;
        byte tecnologiaBio;
        List<Biometria> biometria = new List<Biometria>();
    }
}
