namespace BrimeNo.IxvaTix
{
    #region MensagensId
    /// <summary>
    /// Armazena as constantes referentes as mensagens enviadas pela REP.
    /// </summary>
    public struct MSGIdConst
    {
        /// <summary>
        /// Ids repeat across message types, for example 1 and 5. An id means something only
        /// together with the MSGTypeConst type of the same message.
        /// </summary>
        public const byte R00_00 = 0;
        public const byte R00_01 = 1;
        public const byte M01_01 = 1;
        public const byte M01_02 = 2;
        public const byte M02_01 = 1;
        public const byte R00_04 = 4;
        public const byte M04_05 = 5;
        public const byte M04_06 = 6;
        public const byte M03_05 = 5;
        public const byte R00_06 = 6;
        public const byte R00_07 = 7;
        public const byte M05_12 = 12;
        public const byte M05_14 = 14;
        /// <summary>
        /// REQUEST_DEVICE_DATA = 16. Se a concentradora ainda não recebeu esse tipo de requisição da rep.
        /// Essa requisição será necessária quando a REP estiver enviando um keep_alive.
        /// </summary>
        public const byte R01_01 = 1;
        /// <summary>
        /// UPDATE_DEVICE_CONFIG = 22
        /// </summary>
        public const byte M05_23 = 23;
        /// <summary>
        /// NOTIFY_DEVICE_MODE_CHANGE = 13;
        /// </summary>
        public const byte R05_23 = 23;
    }
    #endregion
}
