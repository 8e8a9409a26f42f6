/*
 * Holds one device status entry as a property name and its value, both text.
 */
using System;

namespace Tallania.Entidades
{
    public class StatusDispositivo
    {
        private String propriedade;
        public String Propriedade
        {
            get { return this.propriedade; }
            set { this.propriedade = value; }
        }

        private String valor;
        public String Valor
        {
            get { return this.valor; }
            set { this.valor = value; }
        }
    }
}
