namespace BrimeNo.IxvaTix
{
    #region TamanhoHeader
    /// <summary>
    /// Armazena as constantes de tamanho de cada Header das mensagens REP.
    /// </summary>
    public struct TamHeaderSeniorConst
    {
        /// <summary>
        /// Tamanho do header da mensagem KEEP_ALIVE = 16, sendo no total 10 bytes.
        /// </summary>
        public const byte M01_01 = 10;
        /// <summary>
        /// Tamanho do header da mensagem KEEP_ALIVE_ACKNOWLEDGE  = 0, sendo no total 9 bytes.
        /// </summary>
        public const byte M01_02 = 9;
        /// <summary>
        /// Most headers total 9 bytes. Only M01_01 uses 10, so a parser cannot assume one fixed
        /// size.
        /// </summary>
        public const byte M02_01 = 9; //REQUEST_AUTHENTICATION
        public const byte M03_05 = 9;
        public const byte M05_23 = 9;// Tamanho do header da mensagem UPDATE_DEVICE_CONFIG, sendo no total 9 bytes.

        #region ACKNOWLEDGE
        /// <summary>
        /// ACKNOWLEDGE = 1, tamanho da msg = 9 e sendo no total 9 bytes.
        /// </summary>
        public const byte R00_00 = 9;
        /// <summary>
        /// Same 9-byte total as R00_00. ACK and NACK differ only by id.
        /// </summary>
        public const byte R00_01= 9; //NACKNOWLEDGE_BAD
        #endregion

        /// <summary>
        /// AUTHENTICATION_SUCCESSFUL = 1, tamanho da msg = 9 e sendo no total 9 bytes.
        /// </summary>
        public const byte R00_06 = 9;
        /// <summary>
        /// AUTHENTICATION_FAIL = 7, tamanho da msg = 9 e sendo no total 9 bytes.
        /// </summary>
        public const byte R00_07 = 9;
    }
    #endregion
}
