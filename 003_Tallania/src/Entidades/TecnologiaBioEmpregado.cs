/*
 * Holds an employee's biometric technology, security level and biometric records, and can decode
 * them from the front of a byte array. Both decoding constructors read a technology byte, a
 * security level, a one-byte record count and then that many Biometria records, passing the array
 * by reference. They differ only in the width of the security level and in a pause after each
 * record.
 */
using System.Collections.Generic;
using System.Threading;
namespace Tallania.Entidades
{
    public class TecnologiaBioEmpregado : TratamentoEntidade
    {
        public TecnologiaBioEmpregado()
        {

        }
        
        byte tecnologia;
        short nivelSeguranca;
        List<Biometria> biometria = new List<Biometria>();
        public TecnologiaBioEmpregado(ref byte[] array)
        {
            tecnologia = DeslocaArrayBytes(ref array, 1)[0];
            // This form reads the security level from a single byte, so its range is 0 to 255.
            nivelSeguranca = System.Convert.ToInt16(DeslocaArrayBytes(ref array, 1)[0]);
            // A single count byte limits the list to 255 records.
            int qtdBio = System.Convert.ToInt32(DeslocaArrayBytes(ref array, 1)[0]);
            for (int i = 0; i < qtdBio; i++)
            {
                biometria.Add(new Biometria(ref array));
                Thread.Sleep(1);
            }
        }
        /// <summary>
        /// The flag's value is never read; choosing this overload is what selects the two-byte
        /// security level.
        /// </summary>
        public TecnologiaBioEmpregado(ref byte[] array, bool doisBytesNivelSeguranca)
        {
            tecnologia = DeslocaArrayBytes(ref array, 1)[0];
            nivelSeguranca = System.BitConverter.ToInt16(DeslocaArrayBytes(ref array, 2),0);
            int qtdBio = System.Convert.ToInt32(DeslocaArrayBytes(ref array, 1)[0]);
            for (int i = 0; i < qtdBio; i++)
            {
                biometria.Add(new Biometria(ref array));
            }
        }
        public byte Tecnologia
        {
            get { return tecnologia; }
            set { tecnologia = value; }
        }

        public short NivelSeguranca
        {
            get { return nivelSeguranca; }
            set { nivelSeguranca = value; }
        }

        public List<Biometria> Biometria
        {
            get { return biometria; }
            set { biometria = value; }
        }
    }
}
