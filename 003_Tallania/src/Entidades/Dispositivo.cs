using System;
using System.Collections.Generic;

namespace Tallania.Entidades
{
    /// <summary>
    /// A node of the device tree of R00_04 and M05_33. A record starts with a category byte that
    /// picks the class through Utils.GetDispositivo, then the 4-byte id and the description; each
    /// class reads the rest of its record in Carregar.
    /// </summary>
    public class Dispositivo : TratamentoEntidade
    {
        public int DeveciId { get; set; }
        public string Descricao { get; set; }

        public virtual void Carregar(ref byte[] array)
        {
            DeveciId = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
            Descricao = DeslocaTexto(ref array);
        }

        /// <summary>
        /// Reads one device record of any category. An unknown category throws.
        /// </summary>
        public static Dispositivo Ler(ref byte[] array)
        {
            Utils.CategoriaDispositivo categoria = (Utils.CategoriaDispositivo)DeslocaArrayBytes(ref array, 1)[0];
            Dispositivo dispositivo = Utils.GetDispositivo()[categoria];
            dispositivo.Carregar(ref array);
            return dispositivo;
        }
    }

    /// <summary>
    /// Reader (category 3): technology 1 bar code, 2 proximity, 3 smart card, 4 biometric, and the
    /// biometric technology.
    /// </summary>
    public class DispositivoLeitor : Dispositivo
    {
        public int Tecnologia { get; set; }
        public int TecnologiaBio { get; set; }

        public override void Carregar(ref byte[] array)
        {
            base.Carregar(ref array);
            Tecnologia = DeslocaArrayBytes(ref array, 1)[0];
            TecnologiaBio = DeslocaArrayBytes(ref array, 1)[0];
        }
    }

    public class DispositivoModuloControlador : Dispositivo
    {
    }

    public class DispositivoEntrada : Dispositivo
    {
    }

    public class DispositivoSaida : Dispositivo
    {
    }

    /// <summary>
    /// The managing device (category 1), a REP for this driver: its address, time zone, daylight
    /// saving period, employer, extensible properties and child devices.
    /// </summary>
    public class DispositivoGerenciador : Dispositivo
    {
        public string Ip { get; set; }
        /// <summary>
        /// Minutes from UTC, for example -180.
        /// </summary>
        public int Gmt { get; set; }
        public DateTime InicioHorarioVerao { get; set; }
        public DateTime FimHorarioVerao { get; set; }
        public Empresa Empresa { get; set; }
        public List<PropriedadesExtensiveis> PropriedadesExtensiveis { get; set; }
        public List<Dispositivo> DispositivoFilho { get; set; }

        public DispositivoGerenciador()
        {
            PropriedadesExtensiveis = new List<PropriedadesExtensiveis>();
            DispositivoFilho = new List<Dispositivo>();
        }

        public override void Carregar(ref byte[] array)
        {
            base.Carregar(ref array);
            Ip = DeslocaTexto(ref array);
            Gmt = BitConverter.ToInt16(DeslocaArrayBytesNumeros(ref array, 2), 0);
            // Zero gives 1970-01-01, a period already over: no daylight saving time.
            InicioHorarioVerao = Utils.ConverterNumeroParaData(BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0));
            FimHorarioVerao = Utils.ConverterNumeroParaData(BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0));
            Empresa = new Empresa(ref array);

            int quantidade = DeslocaArrayBytes(ref array, 1)[0];
            for (int i = 0; i < quantidade; i++)
            {
                PropriedadesExtensiveis.Add(new PropriedadesExtensiveis(ref array));
            }

            quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                DispositivoFilho.Add(Ler(ref array));
            }
        }
    }

    /// <summary>
    /// Employer of a device: CNPJ or CPF (digits only, the other one empty), CEI, company name and
    /// place.
    /// </summary>
    public class Empresa : TratamentoEntidade
    {
        public string Cnpj { get; set; }
        public string Cpf { get; set; }
        public string Cei { get; set; }
        public string RazaoSocial { get; set; }
        public string Local { get; set; }

        public Empresa(ref byte[] array)
        {
            Cnpj = DeslocaTexto(ref array);
            Cpf = DeslocaTexto(ref array);
            Cei = DeslocaTexto(ref array);
            RazaoSocial = DeslocaTexto(ref array);
            Local = DeslocaTexto(ref array);
        }
    }

    /// <summary>
    /// A named setting sent with authentication and with each device, such as TIPO or PORTA.
    /// </summary>
    public class PropriedadesExtensiveis : TratamentoEntidade
    {
        public string Identificacao { get; set; }
        public string Valor { get; set; }

        public PropriedadesExtensiveis(ref byte[] array)
        {
            Identificacao = DeslocaTexto(ref array);
            Valor = DeslocaTexto(ref array);
        }
    }

    public class TecnologiaBioDispositivo : TratamentoEntidade
    {
        public int Dispositivo { get; set; }
        public byte Tecnologia { get; set; }

        public TecnologiaBioDispositivo(ref byte[] array)
        {
            Dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
            Tecnologia = DeslocaArrayBytes(ref array, 1)[0];
        }
    }

    /// <summary>
    /// An output of a device and how long it stays on, in seconds.
    /// </summary>
    public class Acionamento : TratamentoEntidade
    {
        public int Dispositivo { get; set; }
        public int Tempo { get; set; }

        public Acionamento(ref byte[] array)
        {
            Dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
            Tempo = BitConverter.ToUInt16(DeslocaArrayBytesNumeros(ref array, 2), 0);
        }
    }
}
