/*
 * Waits five seconds, then hands the DriverRepService Windows service to the service control
 * manager to run.
 */
using System.Threading;
using System.ServiceProcess;
using System.Configuration.Install;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.DriverRepService
{
    public static class InnerService
    {
        static void Main()
        {
		Thread.Sleep( 5000 );
            ServiceBase[] ServicesToRun = new ServiceBase[] { new DriverRepService() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
