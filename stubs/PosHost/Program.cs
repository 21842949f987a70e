// Stand-in for the POS host program, which can't be had here: it loads the add-in named in its
// settings and shows the current sale, on the store database that its settings name.
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PosStandIn
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            var pos = new PosApplication(ConfigurationManager.ConnectionStrings["Store"].ConnectionString,
                ConfigurationManager.AppSettings["CashierFirstName"], ConfigurationManager.AppSettings["CashierLastName"]);
            pos.LoadAddIns(Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["AddInAssembly"])));
            Application.Run(new MainForm(pos));
        }
    }
}
