/*
 * Drives the add-in through the host as a user would and checks the database rows and static
 * fields it leaves behind. Most tests build a Shop, which loads the add-in into the host unless
 * told not to. The first test checks that loading stores the host in the add-in's statics. The
 * posting tests open an order through the list, then post or void the host's sale and read the
 * Exchange, mailer and Customer tables back with plain SQL.
 */
using System;
using System.IO;
using System.Linq;
using elriria.ecommerce.pos2009.ralvitro;
using Microsoft.Rms.AddInViews.UIExtension;
using Microsoft.Rms.AddInViews.Utilities;
using Xunit;

namespace RALVITRO4POS.Tests
{
    public class AddInTests
    {
        [Fact]
        public void Attaching_hands_the_add_in_the_host_and_makes_its_keyed_table()
        {
            // Attaching is held back so the first check sees the database before the add-in first
            // touches it.
            using (var shop = new Shop(attach: false))
            {
                Assert.Equal(0, shop.Count("SELECT COUNT(*) FROM dbo.sysobjects WHERE id = object_id(N'[dbo].[elriria_weborder]')"));

                // Loads the add-in assembly the same way Shop does by default, which is the step
                // under test.
                shop.Pos.LoadAddIns(typeof(POSAddIn).Assembly);

                Assert.IsType<POSAddIn>(shop.Pos.AddIns.Single());
                // The host must be stored in each of these three statics, checked by reference.
                Assert.Same(shop.Pos, POSAddIn.PosApplication);
                Assert.Same(shop.Pos, transactionManager.PosInstance);
                Assert.Same(shop.Pos, DataManager.sqlConnectionProvider);
                // The table now exists with a primary key, so attaching both creates and keys it.
                Assert.Equal(1, shop.Count("SELECT COUNT(*) FROM dbo.sysobjects WHERE id = object_id(N'[dbo].[elriria_weborder]') AND OBJECTPROPERTY(id, N'TableHasPrimaryKey') = 1"));
            }
        }

        [Fact]
        public void The_debug_log_gets_lines_only_when_its_file_is_on_the_desktop()
        {
            // A unique temp folder is used as the desktop; on Linux the desktop folder is looked
            // up from XDG_DESKTOP_DIR, so setting it moves where the log file is sought.
            string desktop = Path.Combine(Path.GetTempPath(), "desktop-" + Guid.NewGuid().ToString("N"));
            string log = Path.Combine(desktop, "RALVITRO4POS Debug.log");
            Directory.CreateDirectory(desktop);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                // With no log file yet, the debug line must be dropped and the file must not be
                // created.
                using (new Shop())
                    POSAddIn.debug("no file, no line");
                Assert.False(File.Exists(log));

                // Creating the file switches logging on; its existing text must survive, so lines
                // are appended.
                File.WriteAllText(log, "kept\n");
                using (new Shop())
                    POSAddIn.debug("a line for the log");
                string text = File.ReadAllText(log);
                Assert.StartsWith("kept\n", text);
                Assert.Contains("a line for the log", text);
                Assert.DoesNotContain("no file, no line", text);
            }
            finally
            {
                // Cleared so that later tests see the usual desktop again.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
                Directory.Delete(desktop, true);
            }
        }

        [Fact]
        public void The_function_menu_is_one_Tasks_menu_with_the_Get_Web_Orders_button()
        {
            // Built without a host: the menu comes from the add-in alone.
            var addIn = new POSAddIn();

            IFunctionMenu menu = addIn.QueryInterface<IFunctionMenuProvider>().GetFunctionMenus().Single();

            Assert.Equal("Tasks", menu.Key);
            Assert.Equal("Get Web Orders", menu.Buttons.Single().Caption);
            // Only the function menu interface is offered; other queries yield null.
            Assert.Null(addIn.QueryInterface<IExposedTasks>());
        }

        [Fact]
        public void Posting_the_open_web_order_closes_it_queues_the_processed_mail_and_retires_a_temporary_customer()
        {
            using (var shop = new Shop())
            {
                // WO-1004 is Exchange row 4; the receipt number and customer ID are read before
                // posting so the results can be matched afterwards.
                shop.GetWebOrders().Open("WO-1004");
                int receipt = shop.Pos.Sale.ReceiptNumber;
                int customer = shop.Pos.Sale.Customer.ID;

                shop.Pos.Post();

                Assert.Equal(1, shop.Count("SELECT Status FROM Exchange WHERE ID = 4"));
                // Posting queues the processed.xml mail to the buyer's address; its variables are
                // newline-separated key=value pairs: the cashier's first and last names, the
                // receipt number and the shipping service.
                Assert.Equal("liam.doyle@mail.example", shop.Scalar("SELECT mailto FROM nitroasl_mailer WHERE mailtemplate = 'processed.xml' AND mailweborder = 4"));
                Assert.Equal("cashiername=Pat Murphy\ntransactionnumber=" + receipt + "\nshippingservice=Standard Post",
                    shop.Scalar("SELECT mailvariables FROM nitroasl_mailer WHERE mailweborder = 4"));
                // This buyer had no account, so the customer made for the order is deactivated.
                Assert.Equal(0, shop.Count("SELECT Active FROM Customer WHERE ID = " + customer));
                Assert.Null(DataManager.CurrentWebOrder);
            }
        }

        [Fact]
        public void A_voided_sale_or_another_reference_leaves_the_order_open_and_a_lasting_customer_stays_active()
        {
            using (var shop = new Shop())
            {
                // Voiding drops the open order but leaves its status alone, as the check on row 3
                // below shows.
                shop.GetWebOrders().Open("WO-1003");
                shop.Pos.Void();
                Assert.Null(DataManager.CurrentWebOrder);

                shop.GetWebOrders().Open("WO-1003");
                // A sale posted under a different reference number counts as unrelated, so there
                // is no status change and no mail.
                shop.Pos.Sale.ReferenceNumber = "WALK-IN";
                shop.Pos.Post();
                Assert.Null(DataManager.CurrentWebOrder);
                Assert.Equal(0, shop.Count("SELECT Status FROM Exchange WHERE ID = 3"));
                Assert.Equal(0, shop.Count("SELECT COUNT(*) FROM nitroasl_mailer"));

                shop.GetWebOrders().Open("WO-1003");
                shop.Pos.Post();
                Assert.Equal(1, shop.Count("SELECT Status FROM Exchange WHERE ID = 3"));
                // An account that existed before the order stays active after posting.
                Assert.Equal(1, shop.Count("SELECT Active FROM Customer WHERE AccountNumber = 'C-1001'"));
            }
        }

        [Fact]
        public void Account_payments_and_vouchers_go_into_the_sale()
        {
            using (var shop = new Shop())
            {
                // These static calls act on the host's current sale.
                transactionManager.AddAccountPayment(25m);
                transactionManager.IssueVoucher("V-100");

                Assert.Equal(25m, shop.Pos.Sale.AccountPayments.Single().Amount);
                Assert.Equal("V-100", shop.Pos.Sale.Vouchers.Single().Number);
            }
        }
    }
}
