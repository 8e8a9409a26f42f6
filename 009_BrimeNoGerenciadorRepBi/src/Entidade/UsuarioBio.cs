using System;

namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Um usuário biométrico de um REP: o empregado e os seus dois templates, em texto
    /// hexadecimal (dois dígitos por byte).
    /// </summary>
    public class UsuarioBio
    {
        public int IdEnvioTemplate { get; set; }
        public int EmpregadoId { get; set; }
        public int EmpregadorID { get; set; }
        public ulong IdBiometria { get; set; }
        public string Nome { get; set; }
        public string Pis { get; set; }
        public string Cpf { get; set; }
        public string Senha { get; set; }
        public string Acao { get; set; }
        public bool EnviadoEquipamento { get; set; }
        public int TipoTemplate { get; set; }
        public int NivelSeguranca { get; set; }
        public string Template1 { get; set; }
        public string Template2 { get; set; }

        /// <summary>
        /// Converte um template em texto hexadecimal nos bytes que ele representa: "0aff" dá
        /// {0x0A, 0xFF}. Maiúsculas e minúsculas valem igual; um template nulo ou vazio dá um
        /// vetor vazio, e um texto que não é hexadecimal de tamanho par lança FormatException.
        /// </summary>
        public byte[] ConverterTemplateStringParaByteArray(string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return new byte[0];
            }
            if (template.Length % 2 != 0)
            {
                throw new FormatException("Template com número ímpar de dígitos hexadecimais.");
            }
            byte[] bytes = new byte[template.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(template.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
