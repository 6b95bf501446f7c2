// Stand-in for ConnectWise Automate's Control Center: loads the plug-in as Control Center does, in one window
// holding its Alerts and Configuration tabs, on the MariaDB database that the connection string names.
// Usage: ControlCenter.exe [CONNECTION_STRING]     (else the environment variable CONTROLCENTER_DB)
using System;
using System.Windows.Forms;
using WelleRix.Plugins.LabTech.ConnectWise;

namespace ControlCenter
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var host = new MariaDbControlCenter(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("CONTROLCENTER_DB"));
            var plugin = new Plugin();
            if (!plugin.IsCompatible(host) || !plugin.Install(host))
            {
                return;
            }

            var tabs = new Tabs();
            var menus = new Menus();
            var permissions = new Permissions();
            tabs.Initialize(host);
            menus.Initialize(host);
            permissions.Initialize(host);

            var tabControl = new TabControl { Dock = DockStyle.Fill, ImageList = new ImageList() };
            tabControl.TabPages.Add(tabs.AlertsInit());
            tabControl.TabPages.Add(tabs.ConfigInit());
            var form = new Form { Text = "Control Center - " + plugin.Name, Size = new System.Drawing.Size(850, 350) };
            form.Controls.Add(tabControl);
            form.FormClosed += (sender, e) =>
            {
                tabs.Decommision();
                menus.Decommision();
                permissions.Decommision();
            };
            Application.Run(form);
        }
    }
}
