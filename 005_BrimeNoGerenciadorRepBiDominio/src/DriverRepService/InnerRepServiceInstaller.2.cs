/*
 * Defines the Windows service install steps that installer tools pick up through
 * RunInstaller(true). The process runs under the LocalSystem account, and the service, named
 * DriverRepBrimeno, starts automatically.
 */
using System;
using System.Configuration.Install;
using System.Reflection;
using System.ServiceProcess;
using System.ComponentModel;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.DriverRepService
{
    [RunInstaller(true)]
    public class InnerRepServiceInstaller : Installer
    {
        public InnerRepServiceInstaller()
        {
            ServiceProcessInstaller spi = new ServiceProcessInstaller();
            ServiceInstaller si = new ServiceInstaller();

            spi.Account = ServiceAccount.LocalSystem;
            // The LocalSystem account needs no credentials, so both are left null.
            spi.Username = null;
            spi.Password = null;
            
            si.DisplayName = "DriverRepBrimeno";
            si.StartType = ServiceStartMode.Automatic;
            si.ServiceName = "DriverRepBrimeno";

            // The version is read from the executing assembly when the installer is constructed,
            // so the description shows the version of the build being installed.
            si.Description = "Serviço para equipamentos Inner Rep Plus, Inner Rep e Inner Ponto 4 produzidos pela Brimeno, para integração "
                + "com a Senior, através do Driver Rep Brimeno, versão " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + ". É responsável por toda a comunicação com os equipamentos (Rep-A e Rep-C) como: "
                + "envio de relógio,  fuso horário, horário de verão, configurações, digitais, coleta e status de papel. Atende o Protocolo VIII da Senior Sistemas, portarias 1510 e 671.";

            Installers.Add(spi);
            Installers.Add(si);
        }
    }
}
