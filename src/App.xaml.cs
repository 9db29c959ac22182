using patientcount.DataContext;
using patientcount.Dialog;
using System.Configuration;
using System.Windows;

namespace patientcount
{
    /// <summary>
    /// Reads App.config, opens the shared connection, signs in, then shows the prescribing window.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new dcBanThuoc(ConfigurationManager.ConnectionStrings["BanThuoc"].ConnectionString);
            Properties["ApiHost"] = ConfigurationManager.AppSettings["ApiHost"];
            Properties["Roomid"] = int.Parse(ConfigurationManager.AppSettings["Roomid"]);

            new WindowLogin().ShowDialog();
            // Closing the sign-in window without signing in ends the program.
            if (!Properties.Contains("AccountId"))
            {
                Shutdown();
                return;
            }
            MainWindow = new WindowMedicine();
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }
    }
}
