using System;
using System.Collections.Generic;

namespace Tallania.Entidades
{
    /// <summary>
    /// An employee of M05_31 and M05_32: person id, name, PIS, biometric status and check, cards,
    /// and the templates per biometric technology. CPFPessoa and CPFResponsavel come in separate
    /// blocks of M05_32, so they start empty.
    /// </summary>
    public class Empregado : TratamentoEntidade
    {
        public string Pessoa { get; set; }
        public string Nome { get; set; }
        public string Pis { get; set; }
        public string CPFPessoa { get; set; }
        public string CPFResponsavel { get; set; }
        /// <summary>
        /// 0 none, 1 templates given, 2 delete the templates.
        /// </summary>
        public int StatusBio { get; set; }
        public int VerificacaoBio { get; set; }
        public List<Cartao> Cartao { get; set; }
        public List<TecnologiaBioEmpregado> ListaTecnologiaBio { get; set; }

        /// <summary>
        /// doisBytesNivelSeguranca selects the TecnologiaBioEmpregado form whose security level
        /// takes two bytes.
        /// </summary>
        public Empregado(ref byte[] array, bool doisBytesNivelSeguranca)
        {
            CPFPessoa = "";
            CPFResponsavel = "";
            Cartao = new List<Cartao>();
            ListaTecnologiaBio = new List<TecnologiaBioEmpregado>();

            Pessoa = DeslocaTexto(ref array);
            Nome = DeslocaTexto(ref array);
            Pis = DeslocaTexto(ref array);
            StatusBio = DeslocaArrayBytes(ref array, 1)[0];
            VerificacaoBio = DeslocaArrayBytes(ref array, 1)[0];

            int quantidade = DeslocaArrayBytes(ref array, 1)[0];
            for (int i = 0; i < quantidade; i++)
            {
                Cartao.Add(DeslocaCartao(ref array));
            }

            quantidade = DeslocaArrayBytes(ref array, 1)[0];
            for (int i = 0; i < quantidade; i++)
            {
                ListaTecnologiaBio.Add(doisBytesNivelSeguranca ? new TecnologiaBioEmpregado(ref array, true) : new TecnologiaBioEmpregado(ref array));
            }
        }
    }
}
