/*
 * Holds logging settings: two on/off flags, an integer ID and a free-text string, all plain
 * get/set properties with no validation.
 */
using System;

namespace BrimeNo.IxvaTix
{
    public class ConfigLog
    {
        private bool _logdEquipamento;
        private int _repIdSenior;
        private string _informacao;

        /// <summary>
        /// Auto-property, unlike the others, which use explicit backing fields; every value starts
        /// at false, zero or null.
        /// </summary>
        public Boolean LogCpfPisDuplicado { get; set; }

        public Boolean LogEquipamento
        {
            get { return _logdEquipamento; }
            set { _logdEquipamento = value; }
        }

        public int RepIdSenior
        {
            get { return _repIdSenior; }
            set { _repIdSenior = value; }
        }

        public string Informacao
        {
            get { return _informacao; }
            set { _informacao = value; }
        }
    }
}
