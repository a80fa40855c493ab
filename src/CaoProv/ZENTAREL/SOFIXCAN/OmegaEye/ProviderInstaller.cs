/*
 * Registers the executing assembly as a COM server when an installation commits, and unregisters
 * it when the installation is rolled back or the product is uninstalled.
 */
using System.Collections;
using System.Configuration.Install;
using System.Reflection;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye
{
    /// <summary>
    /// RunInstaller(true) lets installer tools discover and run this class.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class ProviderInstaller : Installer
    {
        public override void Commit(IDictionary stateSaver)
        {
            CaoManagedProvControllerBase.RegisterComServer(Assembly.GetExecutingAssembly());
        }

        public override void Rollback(IDictionary savedState)
        {
            CaoManagedProvControllerBase.UnregisterComServer(Assembly.GetExecutingAssembly());
        }

        public override void Uninstall(IDictionary savedState)
        {
            CaoManagedProvControllerBase.UnregisterComServer(Assembly.GetExecutingAssembly());
        }
    }
}
