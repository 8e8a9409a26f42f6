using System;
using System.Net;


namespace BrimeNo.MeldaLix
{
    public class Utils
    {

        public static bool IsPis(string pis)
        {
            int[] Dig = new[] { 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            if (pis.Trim().Length != 11)
                return false;

            pis = pis.Trim();
            pis = pis.Replace("-", "").Replace(".", "").PadLeft(11, '0');

            int soma = 0;

            // Weights the first ten digits: 1234567890 sums to 231, and 231 % 11 = 0 gives check
            // digit 0. Remainders 0 or 1 give 0; any other remainder r gives 11 − r.
            for (int i = 0; i < 10; i++)
                soma += int.Parse(pis[i].ToString()) * Dig[i];

            int resto = (soma % 11);
            if (resto < 2)
                resto = 0;
            else
                resto = 11 - resto;

            return pis.EndsWith(resto.ToString());

        }

        public static bool isIPValido(string addrString)
        {
            IPAddress address;
            return IPAddress.TryParse(addrString, out address) && addrString != "0.0.0.0";
        }

        public static bool isNumero(String input)
        {
            foreach (char c in input)
            {
                if (!Char.IsDigit(c)) return false;
            }
            return true;
        }
    }
}
