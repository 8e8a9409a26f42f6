namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes
{
    /// <summary>
    /// Regras das telas: que modelo é REP Plus e que caracteres os campos de texto aceitam.
    /// </summary>
    public static class UIValidacoes
    {
        /// <summary>
        /// Os modelos de id 13 em diante são REP Plus (a mesma regra de frmComunicRep).
        /// </summary>
        public static bool RepPlus(int terminalId)
        {
            return terminalId >= 13;
        }

        public static bool isRepPlus(int terminalId)
        {
            return RepPlus(terminalId);
        }

        /// <summary>
        /// Diz se o caractere pode ser digitado: teclas de controle (apagar) sempre; na chave de
        /// comunicação só letras e dígitos; nos outros campos também espaço e - _ . , / ( ) &amp;,
        /// que o REP imprime sem acentos.
        /// </summary>
        public static bool ValidaCaracteresInvalidos(string caractere, bool chaveComunicacao)
        {
            foreach (char c in caractere)
            {
                bool valido = char.IsControl(c) || (c < 128 && char.IsLetterOrDigit(c))
                    || (!chaveComunicacao && " -_.,/()&".IndexOf(c) >= 0);
                if (!valido)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
