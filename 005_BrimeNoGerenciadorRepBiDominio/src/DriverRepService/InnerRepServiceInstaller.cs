using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.DriverRepService
{
	/// <summary>
	/// Instalador do serviço
	/// </summary>
	[RunInstaller(true)]
	public class InnerRepServiceInstaller : Installer
	{

		#region Métodos
		/// <summary>
		/// Especificar as propriedades das classes na inicialização desse serviço do sistema
		/// </summary>
		public InnerRepServiceInstaller()
		{

			//Initialise the ServiceProcessInstaller to allow the service to run.
			ServiceProcessInstaller serviceProcessInstaller = new ServiceProcessInstaller();
			//Allow the service to run in the system's default account.
			serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
			// With the LocalSystem account no credentials are needed, so the user name and
			// password stay null.
			serviceProcessInstaller.Username = null;
			serviceProcessInstaller.Password = null;

			//Initialise the ServiceInstaller to allow the service to run with a display name in the control panel serivce tray and sets automatic start by default.
			ServiceInstaller serviceInstaller = new ServiceInstaller();
			serviceInstaller.DisplayName = "DriverRepBrimeno";
			serviceInstaller.StartType = ServiceStartMode.Automatic;
			// ServiceName is the key the service control manager and sc use to find the service;
			// DisplayName is only what the services console shows.
			serviceInstaller.ServiceName = "DriverRepBrimeno";
			// The version is read when the installer runs, so the description only changes after a
			// reinstall.
			serviceInstaller.Description = "Serviço para equipamentos Inner Rep Plus, Inner Rep e Inner Ponto 4 produzidos pela Brimeno, para integração com a Senior, através do Driver Rep Brimeno, versão " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + ". É responsável por toda a comunicação com os equipamentos (Rep-A e Rep-C) como: envio de relógio,  fuso horário, horário de verão, configurações, digitais, coleta e status de papel. Atende o Protocolo VIII da Senior Sistemas, portarias 1510 e 671.";

			//Add the installers to the Installer collection.
			Installers.Add(serviceProcessInstaller);
			Installers.Add(serviceInstaller);
		}
		#endregion
	}
}
