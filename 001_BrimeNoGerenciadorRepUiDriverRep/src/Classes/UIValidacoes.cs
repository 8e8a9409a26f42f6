using System.Text;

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

        /// <summary>
        /// Só os dígitos do texto (sem pontos, barras e traços).
        /// </summary>
        public static string SoDigitos(string texto)
        {
            StringBuilder digitos = new StringBuilder();
            foreach (char c in texto ?? "")
            {
                if (c >= '0' && c <= '9')
                {
                    digitos.Append(c);
                }
            }
            return digitos.ToString();
        }

        /// <summary>
        /// CPF: 11 dígitos, não todos iguais, e os dois dígitos verificadores (pesos 10..2 e 11..2)
        /// conferem. Pontos e traço são ignorados.
        /// </summary>
        public static bool ValidarCpf(string cpf)
        {
            return DigitosVerificadores(SoDigitos(cpf), 11, new int[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        /// <summary>
        /// CNPJ: 14 dígitos, não todos iguais, e os dois dígitos verificadores (pesos 5..2 9..2 e
        /// 6..2 9..2) conferem. Pontos, barra e traço são ignorados.
        /// </summary>
        public static bool ValidarCnpj(string cnpj)
        {
            return DigitosVerificadores(SoDigitos(cnpj), 14, new int[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        /// <summary>
        /// Cada dígito verificador é 11 menos o resto por 11 da soma dos dígitos anteriores vezes os
        /// pesos (os últimos pesos para o primeiro dígito), ou 0 quando o resto é menor que 2.
        /// </summary>
        private static bool DigitosVerificadores(string digitos, int tamanho, int[] pesos)
        {
            if (digitos.Length != tamanho || digitos.Replace(digitos.Substring(0, 1), "").Length == 0)
            {
                return false;
            }
            for (int posicao = tamanho - 2; posicao < tamanho; posicao++)
            {
                int soma = 0;
                for (int i = 0; i < posicao; i++)
                {
                    soma += (digitos[i] - '0') * pesos[pesos.Length - posicao + i];
                }
                int resto = soma % 11;
                if (digitos[posicao] - '0' != (resto < 2 ? 0 : 11 - resto))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
