/*
 * Checks that ProviderInstaller.Commit registers the controller as a local COM server under the
 * current user's Software\Classes, with LocalServer32 set to the provider assembly's path and the
 * ProgID pointing back to the CLSID. It then checks that Uninstall removes both the CLSID and
 * ProgID keys. The test writes to, and deletes from, the real registry of the user running it.
 */
using Microsoft.Win32;
using Xunit;

namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Tests
{
    public class ProviderInstallerTests
    {
        private const string ClsidKey = @"Software\Classes\CLSID\{b3b8aa57-4ecf-4a3e-b888-09366cebef91}";
        private const string ProgIdKey = @"Software\Classes\CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3";

        [Fact]
        public void CommitRegistersTheServerAndUninstallRemovesIt()
        {
            var installer = new ProviderInstaller();

            installer.Commit(null);
            using (var key = Registry.CurrentUser.OpenSubKey(ClsidKey + @"\LocalServer32"))
            {
                Assert.Equal(typeof(OmegaEyeController).Assembly.Location, key.GetValue(""));
            }
            using (var key = Registry.CurrentUser.OpenSubKey(ProgIdKey + @"\CLSID"))
            {
                Assert.Equal("{b3b8aa57-4ecf-4a3e-b888-09366cebef91}", key.GetValue(""));
            }

            installer.Uninstall(null);
            // OpenSubKey returns null for a key that does not exist, so these checks show that
            // both keys were deleted.
            Assert.Null(Registry.CurrentUser.OpenSubKey(ClsidKey));
            Assert.Null(Registry.CurrentUser.OpenSubKey(ProgIdKey));
        }
    }
}
