namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// Full message lengths in bytes, both for messages sent by the driver.
    /// </summary>
    public struct TamMsgSeniorConst
    {
        /// <summary>
        /// REQUEST_AUTHENTICATION, somente para driver. Event o driver que envia essa requisição para autenticar.
        /// </summary>
        public const int M02_01 = 53;
        /// <summary>
        /// NOTIFY_DEVICE_RESOURCE_STATUS = 13, tamanho da mensagem somente para driver.
        /// </summary>
        public const int M03_05 = 21;
    }
}
