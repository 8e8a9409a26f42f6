namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// Armazena as constantes referente as propriedades extendidas dos dispositivos do Senior Exec.
    /// </summary>
    public struct PropExtNames
    {
        /// <summary>
        /// Keys of the device extended properties. They must match the stored names exactly,
        /// because lookups go by string.
        /// </summary>
        public const string TIPO = "TIPO";
        public const string CHAVE = "CHAVE";
        public const string SENHACOMUNIC = "SENHACOMUNIC"; 
        public const string SENHABIO     = "SENHABIO";
        public const string SENHARELOGIO = "SENHARELOGIO";
        public const string FORMATOCARTAO= "FORMATOCARTAO";
        public const string PORTA        = "PORTA";
        public const string EMPREGADORID = "EMPREGADORID";
        public const string EMPREGADORDESC = "EMPREGADORDESC";
    }
}
