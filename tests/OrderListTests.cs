/*
 * Works the order list form as a user would. The Get Web Orders button opens the form, its menu
 * items and buttons are clicked through their private fields, and OrderList.Open answers any
 * dialogs that opening an order raises. Each test checks what the list shows, the host's sale
 * after an order is opened, and the rows written to the Exchange, Customer, ShipTo and mailer
 * tables. In these tests, WO-1002 to WO-1005 are Exchange rows 2 to 5.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using elriria.ecommerce.pos2009.ralvitro;
using PosStandIn;
using Xunit;

namespace RALVITRO4POS.Tests
{
    public class OrderListTests
    {
        /// <summary>
        /// The unprocessed seed orders in list order, newest first; WO-1002 is cancelled, and
        /// WO-1001 is neither unprocessed nor cancelled.
        /// </summary>
        private static readonly string[] Unprocessed = { "WO-1006", "WO-1005", "WO-1004", "WO-1003" };

        [Fact]
        public void Get_Web_Orders_lists_the_parsed_unprocessed_orders_newest_first()
        {
            using (var shop = new Shop())
            {
                OrderList list = shop.GetWebOrders();

                // Column 1 holds the order number, 2 the date, 3 the buyer's name, 4 the source
                // and 5 the status text; row 2 is WO-1004.
                Assert.Equal(Unprocessed, list.Numbers);
                DataGridViewRow row = list.Grid.Rows[2];
                Assert.Equal(new DateTime(2026, 12, 5, 16, 40, 0), row.Cells[2].Value);
                Assert.Equal("Liam Doyle", row.Cells[3].Value);
                Assert.Equal("shop.example", row.Cells[4].Value);
                Assert.Equal("Unprocessed", row.Cells[5].Value);
                // Opening the list has already parsed the new orders, so the total is stored.
                Assert.Equal(37.5, shop.Scalar("SELECT webordertotalcost FROM elriria_weborder WHERE weborderid = 4"));
            }
        }

        [Fact]
        public void The_filters_set_the_list_the_title_and_the_check_mark()
        {
            using (var shop = new Shop())
            {
                OrderList list = shop.GetWebOrders();
                // The menu items are private fields, read by name through reflection.
                ToolStripMenuItem unprocessed = Shop.Field<ToolStripMenuItem>(list.Form, "unprocessedWebOrdersToolStripMenuItem");
                ToolStripMenuItem cancelled = Shop.Field<ToolStripMenuItem>(list.Form, "cancelledWebOrdersToolStripMenuItem");
                ToolStripMenuItem all = Shop.Field<ToolStripMenuItem>(list.Form, "allWebOrdersToolStripMenuItem");

                // The cancelled filter lists only WO-1002, names the filter in the title and moves
                // the check mark.
                list.Press("cancelledWebOrdersToolStripMenuItem");
                Assert.Equal(new[] { "WO-1002" }, list.Numbers);
                Assert.Equal("ElriRia Get Web Orders (Showing Cancelled Orders)", list.Form.Text);
                Assert.True(cancelled.Checked && !unprocessed.Checked && !all.Checked);

                // From cancelled, the toggle goes to unprocessed, whose title has no suffix;
                // pressed again, it goes to all.
                list.Press("btnToggleProcessed");
                Assert.Equal(Unprocessed, list.Numbers);
                Assert.Equal("ElriRia Get Web Orders", list.Form.Text);
                Assert.True(unprocessed.Checked && !cancelled.Checked && !all.Checked);

                list.Press("btnToggleProcessed");
                Assert.Equal(6, list.Numbers.Count);
                Assert.Equal("ElriRia Get Web Orders (Showing All Orders)", list.Form.Text);
                Assert.True(all.Checked && !unprocessed.Checked);

                // These two items give the same lists as the unprocessed and all filters.
                list.Press("hideProcessedToolStripMenuItem");
                Assert.Equal(Unprocessed, list.Numbers);
                list.Press("showAllToolStripMenuItem");
                Assert.Equal(6, list.Numbers.Count);
                list.Press("unprocessedWebOrdersToolStripMenuItem");
                Assert.Equal(Unprocessed, list.Numbers);
            }
        }

        [Fact]
        public void Typing_lists_the_orders_whose_sorted_column_starts_with_the_text()
        {
            using (var shop = new Shop())
            {
                OrderList list = shop.GetWebOrders();
                TextBox search = Shop.Field<TextBox>(list.Form, "txtSearch");

                // The search runs on key-up, raised here through the protected handler; lowercase
                // text still matches the order number column.
                search.Text = "wo-1004";
                Raise(search, "OnKeyUp", new KeyEventArgs(Keys.D4));
                Assert.Equal(new[] { "WO-1004" }, list.Numbers);

                search.Text = "SEAN";
                // Clicking the header of column 3 makes the name the searched column and relabels
                // the prompt; the text set above filters only on the next key-up. WO-1001 also
                // starts with that text but is not unprocessed, so only WO-1006 remains.
                Raise(list.Grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(3, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                Assert.Equal("Search Customer Name:", Shop.Field<Label>(list.Form, "lblSearch").Text);
                Raise(search, "OnKeyUp", new KeyEventArgs(Keys.N));
                Assert.Equal(new[] { "WO-1006" }, list.Numbers);
            }
        }

        [Fact]
        public void Setting_a_status_reloads_the_list_and_a_cancellation_queues_its_mail()
        {
            using (var shop = new Shop())
            {
                OrderList list = shop.GetWebOrders();

                // Cancelling drops the order from the unprocessed list, sets status 2 and queues
                // the cancelled mail.
                list.Select("WO-1005");
                list.Press("setAsCancelledToolStripMenuItem");
                Assert.Equal(new[] { "WO-1006", "WO-1004", "WO-1003" }, list.Numbers);
                Assert.Equal(2, shop.Count("SELECT Status FROM Exchange WHERE ID = 5"));
                Assert.Equal("cancelled.xml", shop.Scalar("SELECT mailtemplate FROM nitroasl_mailer WHERE mailweborder = 5"));

                list.Select("WO-1004");
                list.Press("setAsProcessedToolStripMenuItem");
                Assert.Equal(1, shop.Count("SELECT Status FROM Exchange WHERE ID = 4"));

                // WO-1002 is shown only under the all filter; setting it back to unprocessed gives
                // status 0, and the count shows that no further mail is queued.
                list.Press("allWebOrdersToolStripMenuItem");
                list.Select("WO-1002");
                list.Press("setAsUnprocessedToolStripMenuItem");
                Assert.Equal(0, shop.Count("SELECT Status FROM Exchange WHERE ID = 2"));
                Assert.Equal(1, shop.Count("SELECT COUNT(*) FROM nitroasl_mailer"));
            }
        }

        [Fact]
        public void Opening_an_order_with_a_known_account_fills_the_sale_and_closes_the_list()
        {
            using (var shop = new Shop())
            {
                OrderList list = shop.GetWebOrders();

                // Open returns the titles of the dialogs shown; this order carries a gift message.
                Assert.Equal(new[] { "Gift Message" }, list.Open("WO-1003"));

                Sale sale = shop.Pos.Sale;
                // The known account is reused, and the sale takes the order's ship-to address,
                // shipping charge and description, its number as reference, and its comment.
                Assert.Equal("C-1001", sale.Customer.AccountNumber);
                Assert.Equal("12 Harbour Road", sale.Customer.ShipToAddress.StreetAddress1);
                Assert.Equal(6.95m, sale.ShippingCharge.Amount);
                Assert.Equal("Express Courier", sale.ShippingCharge.Description);
                Assert.Equal("WO-1003", sale.ReferenceNumber);
                Assert.Equal("Please ring the bell twice.", sale.Comment);
                // Each entry is the lookup code, unit price, quantity and comment; an item's
                // discount code appears in its comment after "Discount: ".
                Assert.Equal(new[] { "KET-100 24.99 1 Gift wrapped", "MUG-200 7.50 2 Discount: MUGS10" },
                    sale.Items.Select(i => i.ItemLookupCode + " " + i.Due.ChargePerUnit + " " + i.Due.Quantity + " " + i.Comment));
                // Opening an order closes the list.
                Assert.True(list.Form.IsDisposed);

                // Under a comma-decimal culture, the prices must still come out as 6.95 and 24.99.
                Shop.InCulture("de-DE", () => shop.GetWebOrders().Open("WO-1003"));
                Assert.Equal(6.95m, shop.Pos.Sale.ShippingCharge.Amount);
                Assert.Equal(24.99m, shop.Pos.Sale.Items.First().Due.ChargePerUnit);
            }
        }

        [Fact]
        public void Opening_an_order_again_adds_no_copy_of_its_ship_to()
        {
            using (var shop = new Shop())
            {
                shop.GetWebOrders().Open("WO-1003");
                // The number of ship-to rows for customer 1 after the first opening, compared
                // after the second.
                int shipTos = shop.Count("SELECT COUNT(*) FROM ShipTo WHERE CustomerID = 1");

                shop.GetWebOrders().Open("WO-1003");

                Assert.Equal(shipTos, shop.Count("SELECT COUNT(*) FROM ShipTo WHERE CustomerID = 1"));
                Assert.Equal("Galway", shop.Pos.Sale.Customer.ShipToAddress.City);
            }
        }

        [Fact]
        public void A_new_buyer_gets_the_next_web_account_with_the_billing_details_and_unknown_items_are_left_out()
        {
            using (var shop = new Shop())
            {
                // This buyer has no account, and one of the order's items is not in the store;
                // that item is left out and a warning dialog is shown.
                Assert.Equal(new[] { "Could not find item" }, shop.GetWebOrders().Open("WO-1004"));

                Sale sale = shop.Pos.Sale;
                // The new account number is web- followed by the next eight-digit number;
                // web-00000007 already exists, as the similar-customer test shows.
                Assert.Equal("web-00000008", sale.Customer.AccountNumber);
                // The customer row takes its title, names, company, both address lines, city, zip,
                // email, phone, fax and a custom text from the billing details.
                Assert.Equal("Mr Liam Doyle|Doyle Crafts|3 Abbey Street|Unit 2|Kilkenny|R95 D4E5|liam.doyle@mail.example|056 555 0404|056 555 0405|Trade",
                    shop.Scalar("SELECT Title+' '+FirstName+' '+LastName+'|'+Company+'|'+Address+'|'+Address2+'|'+City+'|'+Zip+'|'+EmailAddress+'|'+PhoneNumber+'|'+FaxNumber+'|'+CustomText1 FROM Customer WHERE AccountNumber = 'web-00000008'"));
                Assert.Equal("Kilkenny", sale.Customer.ShipToAddress.City);
                Assert.Equal(new[] { "CUP-400" }, sale.Items.Select(i => i.ItemLookupCode));

                // An order whose ship address has id NONE, so the only city given is the billing
                // one.
                DataManager.execCommand("INSERT INTO Exchange (DateCreated, Comment, Data) VALUES ('2026-12-12 10:00:00', N'WO-1007', N'<Order><AddressInfo type=\"BILL\"><Name><First>Ciara</First><Last>Nolan</Last></Name><City>Sligo</City></AddressInfo><AddressInfo type=\"SHIP\" id=\"NONE\"/><Item><Code>TEA-300</Code><Unit-Price>6.25</Unit-Price><Quantity>1</Quantity></Item></Order>')");
                shop.GetWebOrders().Open("WO-1007");
                // Each new web customer takes the next number: 00000009 after 00000008.
                Assert.Equal("web-00000009", shop.Pos.Sale.Customer.AccountNumber);

                // An account with the web- prefix and no digits after it makes the next opening
                // show CRITICAL ERROR!; the sale is left empty, and no customer with a blank
                // account number remains.
                DataManager.execCommand("INSERT INTO Customer (AccountNumber) VALUES ('web-ABCDEFGH')");
                Assert.Equal(new[] { "CRITICAL ERROR!" }, shop.GetWebOrders().Open("WO-1007"));
                Assert.Null(shop.Pos.Sale.Customer);
                Assert.Empty(shop.Pos.Sale.Items);
                Assert.Equal(0, shop.Count("SELECT COUNT(*) FROM Customer WHERE AccountNumber = ''"));
            }
        }

        [Fact]
        public void A_buyer_is_found_by_the_matching_field_and_a_new_ship_to_is_added_to_the_customer()
        {
            using (var shop = new Shop())
            {
                OrderList list = shop.GetWebOrders();
                list.Press("allWebOrdersToolStripMenuItem");
                // WO-1001 is listed only under the all filter; after it is opened, customer 2 has
                // one ship-to row, and the sale points at that row.
                list.Open("WO-1001");
                Assert.Equal(1, shop.Count("SELECT COUNT(*) FROM ShipTo WHERE CustomerID = 2"));
                // Count is used here to read that single row's ID as an int.
                Assert.Equal(shop.Count("SELECT ID FROM ShipTo WHERE CustomerID = 2"), ((ContactInfo)shop.Pos.Sale.Customer.ShipToAddress).ID);

                // This buyer is matched to C-1002, since only one customer has that email; the
                // order's different ship-to becomes customer 2's second row and the sale's
                // address.
                shop.GetWebOrders().Open("WO-1006");

                Sale sale = shop.Pos.Sale;
                Assert.Equal("C-1002", sale.Customer.AccountNumber);
                Assert.Equal("Dublin", sale.Customer.ShipToAddress.City);
                Assert.Equal("Sean Byrne|4 Mill Lane,Niamh Byrne|9 College Road",
                    shop.Scalar("SELECT group_concat(Name+'|'+Address) FROM ShipTo WHERE CustomerID = 2"));
                Assert.Equal(1, shop.Count("SELECT COUNT(*) FROM Customer WHERE EmailAddress = 'sean.byrne@mail.example'"));
            }
        }

        [Fact]
        public void A_similar_customer_is_offered_and_can_be_taken_or_the_opening_cancelled()
        {
            using (var shop = new Shop())
            {
                string[] offered = null;
                // The callback gets the select-customer dialog, records the offered account
                // numbers, picks the first row and uses it.
                shop.GetWebOrders().Open("WO-1005", dialog =>
                {
                    DataGridView grid = ((frmSelectCustomer)dialog).getCustomerGrid();
                    offered = grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["AccountNumber"].Value)).ToArray();
                    grid.Rows[0].Selected = true;
                    Shop.Field<Button>(dialog, "btnUseSelectedCustomer").PerformClick();
                });
                Assert.Equal(new[] { "web-00000007" }, offered);
                Assert.Equal("web-00000007", shop.Pos.Sale.Customer.AccountNumber);
                Assert.Equal(new[] { "TEA-300" }, shop.Pos.Sale.Items.Select(i => i.ItemLookupCode));

                // Without a callback, the dialog is simply closed, which cancels the opening and
                // leaves the sale empty.
                Assert.Equal(new[] { "Select Customer" }, shop.GetWebOrders().Open("WO-1005"));
                Assert.Null(shop.Pos.Sale.Customer);
                Assert.Empty(shop.Pos.Sale.Items);

                // Choosing to create a new customer gives the next web account instead.
                shop.GetWebOrders().Open("WO-1005", dialog => Shop.Field<Button>(dialog, "btnCreateNewCustomer").PerformClick());
                Assert.Equal("web-00000008", shop.Pos.Sale.Customer.AccountNumber);
            }
        }

        [Fact]
        public void The_packing_list_helper_runs_with_the_order_ID()
        {
            // A temporary program folder whose add-in path holds a shell script named
            // PrintPicklist.exe; the script writes its arguments to a file named ran beside it.
            string programFiles = Path.Combine(Path.GetTempPath(), "programs-" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(programFiles, "Microsoft Dynamics - Point of Sale", "Addins", "ElriRia-RALVITRO4POS");
            Directory.CreateDirectory(folder);
            string helper = Path.Combine(folder, "PrintPicklist.exe");
            File.WriteAllText(helper, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/ran\"\n");
            Process.Start("chmod", "+x \"" + helper + "\"").WaitForExit();
            // The add-in looks for the helper under ProgramFiles, so the variable is pointed at
            // the temp folder.
            Environment.SetEnvironmentVariable("ProgramFiles", programFiles);
            try
            {
                using (var shop = new Shop())
                {
                    OrderList list = shop.GetWebOrders();
                    list.Select("WO-1004");
                    list.Press("btnPrintPackingList");

                    // The helper gets the order's ID, 4, not its number WO-1004.
                    Assert.Equal("4\n", File.ReadAllText(Path.Combine(folder, "ran")));
                }
            }
            finally
            {
                Directory.Delete(programFiles, true);
            }
        }

        [Fact]
        public void About_shows_its_box_and_Close_and_Exit_close_the_list()
        {
            using (var shop = new Shop())
            {
                OrderList list = shop.GetWebOrders();
                // About opens a modal box, which Answering closes and whose title it returns.
                Assert.Equal(new[] { "About RALVITRO for POS 2009" }, Shop.Answering(() => list.Press("aboutToolStripMenuItem")));

                list.Press("btnClose");
                Assert.True(list.Form.IsDisposed);

                list = shop.GetWebOrders();
                list.Press("exitToolStripMenuItem");
                Assert.True(list.Form.IsDisposed);
            }
        }

        /// <summary>
        /// Invokes a protected On... event method through reflection, matched on the exact argument
        /// type, so the event is raised the way user input would raise it.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }
    }
}
