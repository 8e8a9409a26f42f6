/*
 * Sorts terminal type ids into three groups, each tested by its own predicate over a fixed set of
 * ids. The groups overlap: id 15 passes both RepBarras and RepPlus, and id 14 passes both RepProx
 * and RepPlus. A single shared instance is handed out by getInstance.
 */
using Tallania.Entidades;
using System.Xml.XPath;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.MeldaLix
{    
    public class SeniorTerminal
    {
        #region [METODOS]
        private static SeniorTerminal objetoUnico = null;
        
        /// <summary>
        /// The instance is created on the first call, and every later call returns that same
        /// object.
        /// </summary>
        public static SeniorTerminal getInstance()
        {
            if (objetoUnico == null)
                objetoUnico = new SeniorTerminal();
            return objetoUnico;
        }

        /// <summary>
        /// True only for ids 2, 6, 9, 11 and 15.
        /// </summary>
        public bool RepBarras(int terminalID)
        {
            switch (terminalID)
            {
                case 2:
                    return true;
                case 6:
                    return true;
                case 9:
                    return true;
                case 11:
                    return true;
                case 15:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only for ids 3, 7, 10, 12 and 14.
        /// </summary>
        public bool RepProx(int terminalID)
        {
            switch (terminalID)
            {
                case 3:
                    return true;
                case 7:
                    return true;
                case 10:
                    return true;
                case 12:
                    return true;
                case 14:
                    return true;
                default:
                    return false;
            }

        }


        /// <summary>
        /// The listed ids together with the "&gt; 25" test make this true for 13 through 19 and for
        /// every id from 24 upward. For example, 20 gives false and 40 gives true.
        /// </summary>
        public bool RepPlus( int terminalId)
        {
            if ( terminalId == 19 || 
                 terminalId == 13 ||
                 terminalId == 15 ||
                 terminalId == 14 ||
                 terminalId == 16 ||
                 terminalId == 17 ||
                 terminalId == 26 ||
                 terminalId == 27 ||
                 terminalId == 24 ||
                 terminalId == 25 ||
                 terminalId == 32 ||
                 terminalId == 18 ||
                 terminalId >25)
                return true;
            return false;
        }
        #endregion
    }
}
