using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CEO_Installer_1
{
    /// <summary>
    /// RunInstaller(true) lets the install tool find and run this installer.
    /// </summary>
    [RunInstaller(true)]
    public class Installer_1 : Installer
    {
        #region Members
        private ServiceProcessInstaller processInstaller;
        private ServiceInstaller serviceInstaller1;
        private System.ComponentModel.Container components = null;
        #endregion
        #region Constructors
        public Installer_1()
        {
            InitializeComponent();

            this.processInstaller = new ServiceProcessInstaller();
            // LocalSystem needs no credentials, so Username and Password stay null.
            processInstaller.Account = ServiceAccount.LocalSystem;
            processInstaller.Username = null;
            processInstaller.Password = null;

            this.serviceInstaller1 = new ServiceInstaller();

            ////Set the values for serviceInstaller1
            serviceInstaller1.StartType = ServiceStartMode.Manual;
            // This must equal the ServiceName set in the service's constructor. With Manual start
            // the service does not run at boot, so it counts nothing until someone starts it.
            serviceInstaller1.ServiceName = "CEO_Generic_Service_1";

            //// Add installers to collection. Order is not important.
            Installers.Add(processInstaller);
            Installers.Add(serviceInstaller1);
        } // end constructor
        #endregion

        public override void Install(IDictionary savedState)
        {
            // The base class runs the child installers added in the constructor, which register
            // the account and the service.
            base.Install(savedState);
        }// end override void Install

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }// end override void Commit

        #region Function Dispose(bool)
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This disposes the container built in InitializeComponent.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
           
            base.Dispose(disposing);
        }

        #endregion	
		#region Function InitializeComponent()
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();

        } // end function InitializeComponent
        #endregion	
    } // end class Installer_1 : Installer
} // end namespace CEO_Installer_1
