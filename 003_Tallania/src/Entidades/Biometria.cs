using System;
using System.Collections.Generic;

namespace Tallania.Entidades
{
    /// <summary>
    /// One template: a 2-byte length and the template bytes, as M05_24 writes it.
    /// </summary>
    public class Biometria : TratamentoEntidade
    {
        public byte[] Template { get; set; }

        public Biometria()
        {
        }

        public Biometria(ref byte[] array)
        {
            UInt16 tamanho = BitConverter.ToUInt16(DeslocaArrayBytesNumeros(ref array, 2), 0);
            Template = DeslocaArrayBytes(ref array, tamanho);
        }
    }

    /// <summary>
    /// A template and its length as BitConverter gives it, ready for M05_24.
    /// </summary>
    public class BytesTemplatesCadastros
    {
        public byte[] Tamanhotemplate { get; set; }
        public byte[] Template { get; set; }
    }

    /// <summary>
    /// The templates of one PIS, sent with M05_24.
    /// </summary>
    public class CadastroBioPis
    {
        public string Pis { get; set; }
        public byte TecnologiaBio { get; set; }
        public List<Biometria> Biometria { get; set; }

        public CadastroBioPis()
        {
            Biometria = new List<Biometria>();
        }
    }

    /// <summary>
    /// A person and their templates per technology, from R05_16.
    /// </summary>
    public class PessoasBio : TratamentoEntidade
    {
        public string Pessoa { get; set; }
        public List<TecnologiaBioEmpregado> ListaTecnologiaBio { get; set; }

        public PessoasBio(ref byte[] array)
        {
            Pessoa = DeslocaTexto(ref array);
            ListaTecnologiaBio = new List<TecnologiaBioEmpregado>();
            int quantidade = DeslocaArrayBytes(ref array, 1)[0];
            for (int i = 0; i < quantidade; i++)
            {
                ListaTecnologiaBio.Add(new TecnologiaBioEmpregado(ref array));
            }
        }
    }

    /// <summary>
    /// The templates per technology of one person in M05_36 and M05_37.
    /// </summary>
    public class PessoasCartaoBio : TratamentoEntidade
    {
        public List<TecnologiaBioEmpregado> ListaTecnologiaBioEmpregado { get; set; }

        public PessoasCartaoBio(ref byte[] array)
        {
            ListaTecnologiaBioEmpregado = new List<TecnologiaBioEmpregado>();
            int quantidade = DeslocaArrayBytes(ref array, 1)[0];
            for (int i = 0; i < quantidade; i++)
            {
                ListaTecnologiaBioEmpregado.Add(new TecnologiaBioEmpregado(ref array));
            }
        }
    }

    /// <summary>
    /// The biometric technology now used by a device (M05_34).
    /// </summary>
    public class AtualizacaoTecnologiaBio : TratamentoEntidade
    {
        public int Dispositivo { get; set; }
        public byte Tecnologia { get; set; }

        public AtualizacaoTecnologiaBio(ref byte[] array)
        {
            Dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref array, 4), 0);
            Tecnologia = DeslocaArrayBytes(ref array, 1)[0];
        }
    }
}
