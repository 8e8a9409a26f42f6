using System;

namespace BrimeNo.IxvaTix
{
    public class Ferramentas
    {

        /// <summary>
        /// Drops the first deslocamento bytes and replaces the caller's array through ref. Example:
        /// 10 bytes with deslocamento 4 leaves 6. A negative value, or one larger than the length,
        /// throws.
        /// </summary>
        public static void DeslocaBufferResposta(ref byte[] DeviceDataResponseArray, int deslocamento)
        {
            byte[] aux = new byte[DeviceDataResponseArray.Length - (deslocamento)];
            System.Array.Copy(DeviceDataResponseArray, deslocamento, aux, 0, DeviceDataResponseArray.Length - (deslocamento));
            DeviceDataResponseArray = aux;
        }

        /// <summary>
        /// Converte o datetime .NET para unix timestamp.
        /// </summary>
        /// <param name="dotNetTimestamp">dateTime .NET</param>
        /// <returns></returns>
        public static int DotNetToUnix(System.DateTime dotNetTimestamp)
        {

            try
            {
                // Three hours are added before the epoch is subtracted, so 1970-01-01 00:00 gives
                // 10800.
                dotNetTimestamp = dotNetTimestamp.AddHours(3);

                // Day and month are both 1, so a day-first or month-first culture reads the same
                // date.
                System.TimeSpan Origem = new System.TimeSpan(System.DateTime.Parse("01/01/1970").Ticks);

                System.DateTime a = dotNetTimestamp.Subtract(Origem);
                // Integer division by 10,000,000 ticks keeps whole seconds only. The cast to Int32
                // gives the result its range.
                Int32 c = (Int32)(a.Ticks / 10000000);
                return c;
            }
            catch
            {
                // Any exception gives 0, the same value as the epoch itself.
                return 0;
            }
        }

        /// <summary>
        /// Converte o Unix Timestamp para ticks do .NET.
        /// </summary>
        /// <param name="unixTimestamp">UnixTimeStamp que sera convertido.</param>
        /// <returns>TimeDate que sera incrementado</returns>
        public static DateTime UnixToDotNet(UInt32 unixTimestamp)
        {
            try
            {
                // No hour offset is applied here, so this does not undo the three hours added in
                // DotNetToUnix.
                DateTime dtTo = DateTime.Parse("1/1/1970");
                return dtTo.AddSeconds(unixTimestamp);
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
    }
}
