/*
 * Installer, found through RunInstaller, that registers the service to start automatically under
 * LocalSystem.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.Data.OracleClient;
using System.Net.Mail;
using System.ServiceProcess;
using Utils.Classes;

namespace Notificador
{
    [RunInstaller(true)]
    public partial class PI_Notificador : Installer
    {
        public PI_Notificador()
        {
            InitializeComponent();
        }
    }
}
