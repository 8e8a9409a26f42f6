using System;

namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Configurações gerais do gerenciador (uma linha no banco).
    /// </summary>
    public class ConfiguracoesGerais
    {
        /// <summary>
        /// Como os templates lidos dos REPs vão para o sistema de RH. O valor é a posição na
        /// lista da tela (Nenhum, Automática, Programada); os nomes de "não envia" são o mesmo
        /// valor.
        /// </summary>
        public enum ModeloEnvioTemplate
        {
            NENHUM = 0,
            NAO_ENVIA = NENHUM,
            Desabilitado = NENHUM,
            AUTOMATICO = 1,
            PROGRAMADO = 2
        }

        public bool RedeRemota { get; set; }
        public bool GrupoEmpregados { get; set; }
        public bool DuasDigitais { get; set; }
        public int PortaleitorFacial { get; set; }
        public bool UnificaColetaAFD { get; set; }
        public ModeloEnvioTemplate Modelo { get; set; }
        /// <summary>
        /// Intervalo do envio automático de templates, em minutos.
        /// </summary>
        public int TempoEnvioAutomatico { get; set; }
    }

    /// <summary>
    /// Configuração da coleta automática de marcações e da verificação do papel (uma linha no
    /// banco). A máquina NomeMaquina é a que coleta quando Servidor é verdadeiro.
    /// </summary>
    public class ColetaAutomatica
    {
        public bool ColetaAutoHabilitada { get; set; }
        public bool ColetaProgHabilitada { get; set; }
        /// <summary>
        /// Intervalo escolhido: 26 é 3 minutos, 25 é a coleta instantânea (a cada passo), e n de 0
        /// em diante é 10 + 5n minutos (0 = 10, 4 = 30).
        /// </summary>
        public int ColetaAutoIntervaloIndex { get; set; }
        public string NomeMaquina { get; set; }
        public bool Servidor { get; set; }
        public bool VerificarStatusPapel { get; set; }
        /// <summary>
        /// Intervalo da verificação do papel, em minutos.
        /// </summary>
        public int TempoEnvioStatusPapel { get; set; }

        /// <summary>
        /// O intervalo de ColetaAutoIntervaloIndex em segundos; 0 para a coleta instantânea.
        /// </summary>
        public int ColetaAutoIntervaloS
        {
            get
            {
                if (ColetaAutoIntervaloIndex == 26)
                {
                    return 3 * 60;
                }
                if (ColetaAutoIntervaloIndex == 25)
                {
                    return 0;
                }
                return (10 + 5 * ColetaAutoIntervaloIndex) * 60;
            }
        }
    }

    /// <summary>
    /// Um dos horários do envio programado de templates (Codigo de 1 a 4).
    /// </summary>
    public class HorarioEnvioTemplate
    {
        public int Codigo { get; set; }
        public TimeSpan Horario { get; set; }
    }

    /// <summary>
    /// Uma faixa de horário em que o envio automático de templates não é feito (Codigo de 1 a 4).
    /// </summary>
    public class RestricoesEnvioTemplate
    {
        public int Codigo { get; set; }
        public TimeSpan Inicio { get; set; }
        public TimeSpan Final { get; set; }
    }

    /// <summary>
    /// Horário de geração do arquivo AFD: o gerenciador só o guarda, sem ler nada dele.
    /// </summary>
    public class HorarioGerarArquivoAFD
    {
    }
}
