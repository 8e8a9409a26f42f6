/*
 * Message type codes; R01 and M01 share 1, R05 and M05 share 5, so the byte alone cannot tell them
 * apart.
 */
namespace BrimeNo.IxvaTix
{
    public struct MSGTypeConst
    {
        public const byte R00 = 0;
        public const byte R01 = 1;
        public const byte M01 = 1;
        public const byte M02 = 2;
        public const byte M03 = 3;
        public const byte M04 = 4;
        public const byte M05 = 5;
        public const byte R05 = 5;
    }
}
