namespace BrimeNo.GerenciadorRep.Bi.Dominio.DriverRepService
{
    public class Constantes
    {
        public struct ServiceConst {
            public const string SOURCE_LOG = "Application";
            public const string NAME_LOG = "InnerRepService";
            public const string NAME_SERVICE = "InnerRepService";

            public const string ONSTART = "OnStart";
            public const int ONSTART_EVT = 0x0001;
            public const string VERIF_ARQ_INI = "Verificando Arquivo Ini";
            public const int VERIF_ARQ_INI_EVT = 0x0002;
            public const string TIMERS_OFF = "Timers OFF";
            public const int TIMERS_OFF_EVT = 0x0003;
            public const string TIMERS_ON = "Timers ON";
            public const int TIMERS_ON_EVT = 0x0004;
            public const string INI_TIMERS = "Inicializando Timers e Handlers";
            public const int INI_TIMERS_EVT = 0x0005;
            public const string CRIANDO_INSTANCIA_REPSERVICE = "Criando Instância InnerRepService";
            public const int CRIANDO_INSTANCIA_REPSERVICE_EVT = 0x0006;
            public const string INI_COLETA = "Iniciando Coleta automática";
            public const int INI_COLETA_EVT = 0x0007;
            public const string INI_PAPEL = "Iniciando Verificação Papel";
            public const int INI_PAPEL_EVT = 0x0008;
            public const string RESET_TIMER_PAPEL = "Reset Timer Papel";
            public const int RESET_TIMER_PAPEL_EVT = 0x0009;
            public const string RESET_TIMER_COLETA = "Reset Timer Coleta";
            public const int RESET_TIMER_COLETA_EVT = 0x000A;
            public const int RESET_TIMER_COLETA_EVT_2 = 0x000B;
            public const string RESET_TIMER_WDT = "Reset WDT";
            public const int RESET_TIMER_WDT_EVT = 0x000C;
            public const string RESET_TIMER_ENVIO = "Reset Timer Envio REP";
            public const int RESET_TIMER_ENVIO_EVT = 0x000D;

            public const string ONSTOP = "OnStop";
            public const int ONSTOP_EVT = 0x0064;
            public const int  EVT_ERROR = 0x03E8;
        }
        public struct TipoTerminal
        {
            public const int REP_BIO = 1;
            public const int REP_BARRAS = 2;
            public const int REP_PROX = 3;
            public const int REP_MAGNETICO = 4;
            public const int REP_NAO_SELECIONADO = 5;
            public const int REP_BIO_BARRAS = 6;
            public const int REP_BIO_PROX = 7;
            public const int Inner_Ponto_BIO = 8;
            public const int Inner_Ponto_Barras = 9;
            public const int Inner_Ponto_Prox = 10;
            public const int Inner_Ponto_BIO_Barras = 11;
            public const int Inner_Ponto_BIO_Prox = 12;
            public const int Inner_Rep_Plus_LFD = 13;
            public const int INDEX_Inner_Rep_Plus = 11;
            public const int Inner_Rep_Plus_Bio_Prox = 14;
            public const int Inner_Rep_Plus_Bio_Barras = 15;
            public const int Inner_Rep_Plus_LFD_Demo = 16;
            public const int Inner_Rep_Plus_LC = 17;
            public const int Inner_Rep_Plus_LC_Demo = 18;
            public const int Inner_Rep_Plus = 19;
            public const int Inner_Rep_Plus_Demo = 20;
            public const int Task_Inova3 = 21;
            public const int Task_Inova3_Bio_Prox = 22;
            public const int Task_Inova3_Bio_Barras = 23;
            public const int Inner_373_LFD = 24;
            public const int Inner_373_LC = 25;

            public const int INDEX_Inner_Rep_Plus_Bio_Prox = 12;
            public const int INDEX_Inner_Rep_Plus_Bio_Barras = 13;
            public const int INDEX_REP_BIO_BARRAS = 4;
            public const int INDEX_REP_BIO_PROX = 5;
            public const int INDEX_Inner_Ponto_BIO = 6;
            public const int INDEX_Inner_Ponto_BIO_PROX = 9;
            public const int INDEX_Inner_Ponto_BIO_BARRAS = 10;
        }
    }
}
