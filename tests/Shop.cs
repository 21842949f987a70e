using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using elriria.ecommerce.pos2009.ralvitro;
using Microsoft.Rms.AddInViews.UIExtension;
using PosStandIn;
using SqlServerStandIn;

// The add-in keeps its host in static fields, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RALVITRO4POS.Tests
{
    /// <summary>
    /// A fresh sample store database on its own SQL Server stand-in, and the POS stand-in with
    /// the add-in attached as the host attaches it.
    /// </summary>
    public sealed class Shop : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "ralvitro-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly TdsServer server;

        public Shop(bool attach = true)
        {
            server = new TdsServer(0, file);
            server.Start();
            Pos = new PosApplication("Data Source=127.0.0.1," + server.Port + ";Initial Catalog=store;User ID=pos;Password=pos", "Pat", "Murphy");
            if (attach)
                Pos.LoadAddIns(typeof(POSAddIn).Assembly);
        }

        public PosApplication Pos { get; private set; }

        public object Scalar(string sql)
        {
            object value = null;
            Pos.EstablishSqlConnectionAndRun(connection => value = new SqlCommand(sql, connection).ExecuteScalar());
            return value;
        }

        public int Count(string sql)
        {
            return Convert.ToInt32(Scalar(sql));
        }

        /// <summary>Presses the add-in's "Get Web Orders" button in the host and returns the list it opens.</summary>
        public OrderList GetWebOrders()
        {
            IFunctionMenuProvider provider = Pos.AddIns.Single().QueryInterface<IFunctionMenuProvider>();
            provider.GetFunctionMenus()[0].Buttons[0].Execute();
            return new OrderList(Application.OpenForms.OfType<frmOrderList>().Last());
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            server.Dispose();
            SqlConnection.ClearAllPools();
            File.Delete(file);
        }

        /// <summary>
        /// Runs a step and answers each modal dialog it opens: answer gets the dialog and must close
        /// it (the default closes it). Returns the dialogs' titles.
        /// </summary>
        public static List<string> Answering(Action step, Action<Form> answer = null)
        {
            var titles = new List<string>();
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !answered.Contains(f)).ToList())
                    {
                        answered.Add(dialog);
                        titles.Add(dialog.Text);
                        (answer ?? (f => f.Close()))(dialog);
                    }
                };
                timer.Start();
                step();
            }
            return titles;
        }

        /// <summary>Runs a step as on a POS machine set to the given culture, e.g. "de-DE", whose decimal separator is a comma.</summary>
        public static void InCulture(string name, Action step)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                step();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }

    /// <summary>The order list as a user sees it: its rows, title, menus and buttons.</summary>
    public sealed class OrderList
    {
        public OrderList(frmOrderList form)
        {
            Form = form;
        }

        public frmOrderList Form { get; private set; }

        public DataGridView Grid
        {
            get { return Shop.Field<DataGridView>(Form, "grdMain"); }
        }

        public List<string> Numbers
        {
            get { return Grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[1].Value)).ToList(); }
        }

        public void Select(string orderNumber)
        {
            Grid.CurrentCell = Grid.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells[1].Value) == orderNumber).Cells[1];
        }

        public void Press(string name)
        {
            object part = Shop.Field<object>(Form, name);
            if (part is ToolStripItem)
                ((ToolStripItem)part).PerformClick();
            else
                ((Button)part).PerformClick();
        }

        /// <summary>Selects an order and presses Open, answering the dialogs that the opening shows.</summary>
        public List<string> Open(string orderNumber, Action<Form> answer = null)
        {
            Select(orderNumber);
            return Shop.Answering(() => Press("btnOpenOrder"), answer);
        }
    }
}
