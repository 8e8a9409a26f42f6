/*
 * Default values for the extended properties keyed by the same names in PropExtNames, one constant
 * per key except EMPREGADORID and EMPREGADORDESC.
 */
namespace BrimeNo.IxvaTix
{
    public struct PropExtDefaultValues
    {
        public const byte TIPO = 1;

        public const string CHAVE = "**AUTENTICACAO**";

        public const string SENHACOMUNIC         = "123456";

        public const string SENHABIO     = "123456";

        public const string SENHARELOGIO = "123456";

        public const byte FORMATOCARTAO  = 0;

        public const int PORTA                = 51000;


    }
}
