/*
 * Entry point that hands one Notificador instance to ServiceBase.Run until it stops.
 */
using System.Configuration.Install;
using System.ServiceProcess;

namespace Notificador {
    static class Program {
        static void Main() {
            ServiceBase[] ServicesToRun = new ServiceBase[] { new Notificador() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
