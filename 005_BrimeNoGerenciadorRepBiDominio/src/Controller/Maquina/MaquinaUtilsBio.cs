namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
	public partial class MaquinaUtils
	{
		/// <summary>
		/// Biometric technology of a REP (TecnologiaBio) that picks the Sagem template manager.
		/// </summary>
		public enum ModeloBIO
		{
			lBModeloBIOSagem = 1
		}

		/// <summary>
		/// Fingerprint reader board type a REP reports (TipoPlacaFim); 255 is a REP without a reader.
		/// </summary>
		public enum TipoPlaca
		{
			lLeitorNitgEnofaceV924 = 0,
			lLeitorCamaBioMini = 1,
			lLeitorSagemVpSMDHA289R2B = 2
		}
	}
}
