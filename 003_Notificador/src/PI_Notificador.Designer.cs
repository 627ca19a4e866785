namespace Notificador
{
    partial class PI_Notificador
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SPI_Notificador = new System.ServiceProcess.ServiceProcessInstaller();
            this.SI_Notificador = new System.ServiceProcess.ServiceInstaller();
            // 
            // SPI_Notificador
            // 
            this.SPI_Notificador.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.SPI_Notificador.Password = null;
            this.SPI_Notificador.Username = null;
            // 
            // SI_Notificador
            // 
            this.SI_Notificador.Description = "Serviço que envia as notificações geradas pelo sistema VTMANAGER.";
            this.SI_Notificador.DisplayName = "VTManager.Notificador";
            this.SI_Notificador.ServiceName = "VTManager.Notificador";
            this.SI_Notificador.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // PI_Notificador
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.SPI_Notificador,
            this.SI_Notificador});
        }

        #endregion

        private System.ServiceProcess.ServiceProcessInstaller SPI_Notificador;
        private System.ServiceProcess.ServiceInstaller SI_Notificador;
    }
}
