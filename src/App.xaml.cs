/*
 * Sets de-DE as the default culture for new threads before base startup, so numbers and dates
 * format that way everywhere, then opens the Authorization window first.
 */
using System;
using System.Globalization;
using System.Windows;

namespace LanvoLia
{
    public partial class App : Application
    {
        [STAThread]
        protected override void OnStartup(StartupEventArgs e)
        {
            
            CultureInfo ci = CultureInfo.GetCultureInfo("de-DE");
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            base.OnStartup(e);
            LanvoLia.View.Authorization auth = new LanvoLia.View.Authorization();
            auth.Show();
        }
    }
}
