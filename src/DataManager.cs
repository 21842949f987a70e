/*
 * Gives the add-in database access through one shared ISqlConnectionProvider: each method passes a
 * callback to EstablishSqlConnectionAndRun and runs its commands on the connection handed in.
 * Assigning ConnectionProvider stores the provider and at once runs initialize, so it must come
 * before any other call. parseNewWebOrders copies the domain, billing name and total from each new
 * Exchange order's XML into elriria_weborder, which getOrderList joins back to Exchange.
 * closeCurrentWebOrder acts on the shared CurrentWebOrder field, which must be set first: it marks
 * the row processed, queues a mail through triggerNScMail and may deactivate the customer.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using Microsoft.Rms.AddInViews.Database;
using Microsoft.Rms.AddInViews.Business;

namespace elriria.ecommerce.pos2009.ralvitro
{
    // -----------------------------------------------------------------------------------
    public static partial class DataManager
    {
        // The ISqlConnectionProvider object passed to us when we initialize
        public static ISqlConnectionProvider sqlConnectionProvider;
        /// <summary>
        /// Write-only: there is no getter, so other code reads the public sqlConnectionProvider
        /// field directly.
        /// </summary>
        public static ISqlConnectionProvider ConnectionProvider
        {
            set
            {
                sqlConnectionProvider = value;
                // Runs after the store because initialize reaches the database through the field
                // just set; each assignment reruns it, and both of its steps are guarded by an
                // existence check.
                initialize();
            }
        }
        // -----------------------------------------------------------------------------------
        // DEBUG STUBS

        public static Order CurrentWebOrder = null;
        private static void debug(string s)
        {
            // Every diagnostic line in this class goes through here with a common prefix,
            // including SQL text and mail data.
            POSAddIn.DebugMessage("OrderDataManager DEBUG: " + s);
        }

        // -----------------------------------------------------------------------------------
        public static Order getOrderById(int nOrderId)
        {
            // Stays null unless a row is read, and both catch blocks reset it to null, so a null
            // result means either no such ID or a failure; callers can't tell which.
            Order l_Order = null;

            debug("getOrderById(" + nOrderId.ToString() + ") is beginning...");

            try
            {

                sqlConnectionProvider.EstablishSqlConnectionAndRun((connection) =>
                    {
                        SqlCommand cmd = null;
                        SqlDataReader reader = null;

                        debug("getOrderById() :EstablishSqlConnectionAndRun...");

                        try
                        {
                            string sSQL = "SELECT * from Exchange WHERE ID=@nOrderId";
                            cmd = new SqlCommand(sSQL, connection);
                            cmd.Parameters.Add("@nOrderId", SqlDbType.Int).Value = nOrderId;
                            debug(sSQL);

                            reader = cmd.ExecuteReader();

                            debug("reader()");

                            if (reader.HasRows)
                                debug("HAS rows");
                            else
                                debug("No rows");

                            // Each row read replaces l_Order, so if several rows shared an ID the
                            // last one would be returned.
                            while (reader.Read())
                            {
                                debug("Reading row " + reader["ID"]);
                                l_Order = new Order();

                                // The direct cast needs an int ID column and throws otherwise; the
                                // Convert.ToString calls on the other columns turn a DBNull text
                                // column into an empty string.
                                l_Order.ID = (Int32)reader["ID"];
                                l_Order.orderDate = Convert.ToDateTime(reader["DateCreated"]);
                                // Data carries the order XML that closeCurrentWebOrder later scans
                                // for options, and Comment becomes orderNumber, which that method
                                // uses together with ID to find the row to update.
                                l_Order.xml = Convert.ToString(reader["Data"]);
                                l_Order.orderNumber = Convert.ToString(reader["Comment"]);
                            }

                            cmd.Connection.Close();
                            reader.Close();
                        }
                        catch (Exception ex)
                        {
                            debug("Hit explosion!!!" + ex.Message);
                            l_Order = null;
                        }
                        finally
                        {
                            // Runs on success and failure alike, so the reader and connection are
                            // released even when reading throws partway.
                            if (reader != null)
                                reader.Close();

                            if (cmd != null)
                            {
                                cmd.Connection.Close();
                            }
                        }
                    }
                );

            }
            catch (Exception ex1)
            {
                // This outer catch takes exceptions raised outside the inner try, such as from
                // EstablishSqlConnectionAndRun itself or from a null sqlConnectionProvider.
                debug("Hit explosion!!!" + ex1.Message);
                l_Order = null;
            }
            finally
            {
            }

            return l_Order;
        }
        /// <summary>
        /// Runs a complete SQL statement as a non-query on a provider connection, with no
        /// parameters, so callers put every value into the text themselves. There is no catch here,
        /// so a failure reaches the caller unless EstablishSqlConnectionAndRun handles it;
        /// initialize, addTableIndex, addPrimaryKey and the customer deactivation in
        /// closeCurrentWebOrder all go through this.
        /// </summary>
        public static void execCommand(string cmdText)
        {
            debug("execCommand(" + cmdText + ") is beginning...");

            sqlConnectionProvider.EstablishSqlConnectionAndRun((connection) =>
            {
                SqlCommand cmd = null;

                try
                {
                    debug("execCommand() :EstablishSqlConnectionAndRun...");

                    cmd = new SqlCommand(cmdText, connection);

                    debug("SqlCommand(): " + cmdText);

                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();

                    debug("reader()");
                }
                finally
                {
                    if (cmd != null)
                    {
                        cmd.Connection.Close();
                    }
                }
            }
            );

            debug("execCommand(" + cmdText + ") completed...");

        }

        /// <summary>
        /// Queues mail by inserting into nitroasl_mailer, and does nothing when that table is
        /// missing. The INSERT ... SELECT adds one row per template in nitroasl_mailertemplates
        /// whose templatefile starts with sTemplate: 'processed' would match 'processed.xml', no
        /// match queues nothing, and several matches queue several mails.
        /// </summary>
        public static void triggerNScMail(int nOrderID, string sTemplate, string sBillingEmail, string sMailVars)
        {
            debug("triggerNScMail() is beginning...");

            sqlConnectionProvider.EstablishSqlConnectionAndRun((connection) =>
        {
            SqlCommand cmd = null;

            try
            {
                debug("triggerNScMail() Preparing to execute");

                debug("triggerNScMail() nOrderID: " + nOrderID.ToString());
                debug("triggerNScMail() sTemplate: " + sTemplate);
                debug("triggerNScMail() Mail Data is: " + sMailVars);

                string sSQL = "if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[nitroasl_mailer]') ";

                sSQL += " and (OBJECTPROPERTY(id, N'IsUserTable') = 1) ) ";
                sSQL += " INSERT INTO nitroasl_mailer  (mailto, mailweborder, mailtemplate, mailcreated,mailvariables,maillasthandler,maillaststatus,mailretries) ";
                // Each queued row starts with the current server time and zero in maillasthandler,
                // maillaststatus and mailretries.
                sSQL += " SELECT @BillingEmail, @ExchangeID, templatefile,GETDATE(),@MailVars,0,0,0";
                sSQL += " FROM nitroasl_mailertemplates WHERE templatefile LIKE @Template + '%'";

                debug("triggerNScMail() Query is: " + sSQL);

                debug("triggerNScMail() Preparing to execute...");
                cmd = new SqlCommand(sSQL, connection);
                cmd.Parameters.Add("@BillingEmail", SqlDbType.NVarChar).Value = sBillingEmail;
                cmd.Parameters.Add("@ExchangeID", SqlDbType.Int).Value = nOrderID;
                cmd.Parameters.Add("@MailVars", SqlDbType.NVarChar).Value = sMailVars;
                // A null template becomes an empty string, so the pattern is just '%' and every
                // template matches.
                cmd.Parameters.Add("@Template", SqlDbType.NVarChar).Value = sTemplate ?? string.Empty;

                cmd.ExecuteNonQuery();
                debug("triggerNScMail() Executed successfully!");

            }
            catch (Exception e)
            {
                // Failures are logged and shown to the user in a message box but not rethrown, so
                // the caller carries on as though the mail were queued.
                debug("triggerNScMail() ERROR: exception whilst executing query: " + e.Message);
                MessageBox.Show("Exception whilst inserting to mail queue: " + e.Message);
            }
            finally
            {
                if (cmd != null)
                    cmd.Connection.Close();
            }
        }
            );
            debug("triggerNScMail() completed...");
        }
        /// <summary>
        /// Needs CurrentWebOrder set beforehand and a transaction that is also an IOrder. The
        /// database work and the XML option check run in sequence and only the first is inside a
        /// try, so malformed order XML throws from XmlDocument.Load to the caller after the order
        /// has already been marked processed.
        /// </summary>
        public static void closeCurrentWebOrder(ITransaction transaction)
        {
            debug("closeWebOrder() is beginning...");

            sqlConnectionProvider.EstablishSqlConnectionAndRun((connection) =>
            {
                SqlCommand cmd = null;

                try
                {
                    debug("Updating exchange table record status..");

                    // Status 1 is what getOrderList labels Processed; the row must match on both
                    // Comment and ID, so if the Comment has changed since the order was read
                    // nothing is updated and no error is raised.
                    string sSQL = "UPDATE Exchange SET status=1 WHERE Comment=@sComment AND ID=@nId";

                    cmd = new SqlCommand(sSQL, connection);
                    cmd.Parameters.Add("@sComment", SqlDbType.NVarChar).Value = CurrentWebOrder.orderNumber;
                    cmd.Parameters.Add("@nId", SqlDbType.Int).Value = CurrentWebOrder.ID;
                    cmd.ExecuteNonQuery();

                    debug("Updated complete!");

                    debug("Preparing for processed.xml NSc Mail insertion");

                    // The status update has already run by this point, so a failed cast or a
                    // missing customer, employee or shipping charge leaves the order processed
                    // with no mail queued.
                    IOrder order = (IOrder)transaction;
                    string sNewLine = "\n";
                    // Built as name=value lines joined by newline with no trailing newline, e.g.
                    // cashiername=First Last, then transactionnumber=1042, then
                    // shippingservice=Ground.
                    string sMailVars = string.Empty;

                    sMailVars += "cashiername=" + transactionManager.PosInstance.Employee.FirstName + " " +
                        transactionManager.PosInstance.Employee.LastName + sNewLine;

                    sMailVars += "transactionnumber=" + transaction.ReceiptNumber.ToString() + sNewLine;
                    sMailVars += "shippingservice=" + order.ShippingCharge.Description;

                    // Called inside this connection callback, so triggerNScMail asks the provider
                    // for a second connection while this one is still open; its own errors surface
                    // as its message box, not in the catch below.
                    triggerNScMail(CurrentWebOrder.ID, "processed", order.Customer.Primary.Email, sMailVars);

                }
                catch (Exception e)
                {
                    // The exception is not rethrown, so the option check below still runs.
                    MessageBox.Show("An error occured while attempting to close the web order."); 
                }
                finally
                {
                    if (cmd != null)
                    {
                        cmd.Connection.Close();
                    }
                }
            }
            );


            debug("Retrieving weborder to check options");
            // The Length > 3 test below treats shorter strings, including the empty default, as
            // having no order XML.
            Order l_Order = CurrentWebOrder;

            //Find out if 'CUSTOMERISTEMPORARY' is true, set Customer.Active=0
            if (l_Order.xml.Length > 3)
            {
                debug("Found valid XML");

                XmlDocument xmlDoc1 = new XmlDocument();
                xmlDoc1.Load(new StringReader(l_Order.xml));

                XmlNode orderElement = xmlDoc1.DocumentElement;

                bool isCustomerToBeMarkedInactive = false;

                XmlNode xElementOptionLine=XMLUtils.getFirstChildByName(orderElement, "Options");
                if(xElementOptionLine!=null)
                {
                    debug("Found Options element");
                    xElementOptionLine = XMLUtils.getFirstChildByName(xElementOptionLine, "Option");
                }
                if (xElementOptionLine != null)
                    debug("Found Option element");

                // Walks from the first Option through its following siblings until one has the
                // exact name CUSTOMERISTEMPORARY; the first such option decides, so a later
                // duplicate is ignored.
                while (xElementOptionLine != null)
                {
                    
                    debug("Found option with name " + XMLUtils.XMLAttribAsString(xElementOptionLine, "name", ""));
                    if (XMLUtils.XMLAttribAsString(xElementOptionLine, "name", "") == "CUSTOMERISTEMPORARY")
                    {
                        string s = XMLUtils.getElementContent(xElementOptionLine).ToUpper();
                        // Content is upper-cased first, so 'yes', 'True' and '1' all mark the
                        // customer inactive; any other value, such as 'no', leaves it active.
                        isCustomerToBeMarkedInactive = (s == "YES" || s == "1" || s == "TRUE");
                        break;//out ot while loop
                    }
                    xElementOptionLine = xElementOptionLine.NextSibling;
                    if (xElementOptionLine != null)
                        debug("Found Option another element");
                }

                if (isCustomerToBeMarkedInactive)
                {

                    debug("Marking customer INACTIVE because he/she is temporary");


                    // Deactivates the customer of the first Transaction row with this receipt
                    // number; any failure comes back from execCommand to the caller.
                    execCommand("UPDATE Customer SET Active=0 WHERE Customer.ID IN (SELECT TOP 1 CustomerID FROM [Transaction] WHERE [Transaction].ReceiptNumber=" + transaction.ReceiptNumber.ToString() + ");");
                }


            }//if found valid XML ... 

        }

        /// <summary>
        /// Creates an index named PK_&lt;table&gt;_&lt;indexName&gt; over the given columns, e.g.
        /// ('Exchange', 'Status', 'status') gives PK_Exchange_status on [Exchange] (Status). The
        /// guard checks whether the table has any index at all, so once a table has one, such as a
        /// primary key, later calls add nothing.
        /// </summary>
        public static void addTableIndex(string tableName, string indexColumns, string indexName)
        {
            string sSQL;

            sSQL = "IF NOT EXISTS (SELECT * FROM dbo.sysobjects WHERE " +
            " id = object_id(N'[" + tableName + "]') " +
            "AND OBJECTPROPERTY(id, N'TableHasIndex') = 1) " +
            "CREATE INDEX" +
            "	PK_" + tableName + "_" + indexName + " ON " +
            "	[" + tableName + "] (" + indexColumns + ")";

            execCommand(sSQL);

        }

        /// <summary>
        /// Adds a clustered primary key named PK_&lt;table&gt; on the column unless the table
        /// already has a primary key, so repeat calls are no-ops; e.g. ('elriria_weborder',
        /// 'weborderid') gives PK_elriria_weborder.
        /// </summary>
        public static void addPrimaryKey(string tableName, string columnName)
        {
            string sSQL;

            sSQL = "IF NOT EXISTS (SELECT * FROM dbo.sysobjects WHERE " +
            " id = object_id(N'[" + tableName + "]') " +
            "AND OBJECTPROPERTY(id, N'TableHasPrimaryKey') = 1) " +
            "ALTER TABLE " + tableName + " ADD CONSTRAINT" +
            "	PK_" + tableName + " PRIMARY KEY CLUSTERED" +
            "	(" +
            columnName +
            ") ON [PRIMARY]";

            execCommand(sSQL);
        }
        /// <summary>
        /// Makes the add-in's own table elriria_weborder when it is missing, keyed on weborderid so
        /// that parseNewWebOrder turns away a second row for one order.
        /// </summary>
        public static void initialize()
        {
            string sSQL = "if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[elriria_weborder]') ";
            sSQL += " and (OBJECTPROPERTY(id, N'IsUserTable') = 1) ) ";
            sSQL += " CREATE TABLE [dbo].[elriria_weborder] ([weborderid] int NOT NULL, [weborderfullname] nvarchar(255) NULL, ";
            sSQL += " [webordersource] nvarchar(255) NULL, [webordertotalcost] float NULL)";

            // The CREATE has no key, so the primary key is added next as its own step, which needs
            // the table to exist first.
            execCommand(sSQL);
            addPrimaryKey("elriria_weborder", "weborderid");
        }

        private static void parseNewWebOrder(int nOrderId, string orderXml)
        {
            // Shorter strings are taken as having no XML, and no row is written for that order.
            if (orderXml.Length > 3)
            {
                string sFullname = "";
                string sSourceDomain = "";
                double nOrderTotal = 0;

                // Malformed XML throws here, outside this method's try; the per-row catch in
                // parseNewWebOrders absorbs it, and since no row was written the order is picked
                // up again on every later run.
                XmlDocument xmlDoc1 = new XmlDocument();
                xmlDoc1.Load(new StringReader(orderXml));

                XmlNode orderElement = xmlDoc1.DocumentElement;

                sSourceDomain = XMLUtils.XMLAttribAsStringLiteral(orderElement, "domain");

                XmlNode xElementOrderTotal = XMLUtils.getFirstChildByName(orderElement, "Total");

                // Stops at the first sibling not named Line, so only a contiguous run of Line
                // elements is searched; if no TOTAL line is found the total stays 0.
                for (XmlNode xNodeOrderTotalLine = XMLUtils.getFirstChildByName(xElementOrderTotal, "Line");
                    xNodeOrderTotalLine != null && xNodeOrderTotalLine.Name == "Line";
                    xNodeOrderTotalLine = xNodeOrderTotalLine.NextSibling)
                {
                    if (XMLUtils.XMLAttribAsString(xNodeOrderTotalLine, "type") == "TOTAL")
                    {
                        // Invariant culture means a total written '12.50' reads as 12.5 whatever
                        // the machine's regional settings.
                        nOrderTotal = Convert.ToDouble(XMLUtils.getElementContent(xNodeOrderTotalLine), CultureInfo.InvariantCulture);
                        break;
                    }
                }//next

                // '?' stands for the name when there is no BILL address or it lacks Name/Full.
                sFullname = "?";

                // Same contiguous-sibling walk as above; only the first BILL address is used.
                for (XmlNode xAddressInfoLine = XMLUtils.getFirstChildByName(orderElement, "AddressInfo");
                    xAddressInfoLine != null && xAddressInfoLine.Name == "AddressInfo";
                    xAddressInfoLine = xAddressInfoLine.NextSibling)
                {
                    if (XMLUtils.XMLAttribAsString(xAddressInfoLine, "type", "") == "BILL")
                    {
                        XmlNode xNodeName = XMLUtils.getFirstChildByName(xAddressInfoLine, "Name");
                        if (xNodeName != null)
                            xNodeName = XMLUtils.getFirstChildByName(xNodeName, "Full");//don't include namepref, first, etc.

                        if (xNodeName != null)
                            sFullname = XMLUtils.getElementContent(xNodeName);
                        break;
                    }
                }//next


                string sSQL = "INSERT INTO elriria_weborder ";
                sSQL += " (weborderid, weborderfullname, webordersource,webordertotalcost) ";
                sSQL += " VALUES ";
                sSQL += "  ( @nOrderId, @sFullname, @sSourceDomain, @nOrderTotal ) ";

                SqlCommand cmd = null;
                debug("parseNewWebOrders(): SQL: " + sSQL);
                try
                {
                    sqlConnectionProvider.EstablishSqlConnectionAndRun((connection) =>
                    {
                        try
                        {
                            debug("parseNewWebOrders() :EstablishSqlConnectionAndRun...");

                            cmd = new SqlCommand(sSQL, connection);
                            cmd.Parameters.Add("@nOrderId", SqlDbType.Int).Value = nOrderId;
                            cmd.Parameters.Add("@nOrderTotal", SqlDbType.Float).Value = nOrderTotal;
                            cmd.Parameters.Add("@sFullname", SqlDbType.NVarChar).Value = sFullname;
                            cmd.Parameters.Add("@sSourceDomain", SqlDbType.NVarChar).Value = sSourceDomain;
                            cmd.ExecuteNonQuery();
                        }
                        finally
                        {
                            if (cmd != null)
                                cmd.Connection.Close();
                        }
                    }
                        );
                }
                catch
                {
                    //probably a primary key exception because we are ok with that.
                }
            }//if xmlorder
        }

        /// <summary>
        /// Adds a elriria_weborder row for each Exchange order that doesn't have one yet. All
        /// errors are swallowed, so a failure only shows up as orders without a name or total.
        /// </summary>
        public static void parseNewWebOrders()
        {
            debug("parseNewWebOrders(): Beginning");
            try
            {

                sqlConnectionProvider.EstablishSqlConnectionAndRun((connection) =>
                    {
                        SqlCommand cmd = null;
                        SqlDataReader reader = null;

                        debug("parseNewWebOrders() :EstablishSqlConnectionAndRun...");

                        try
                        {
                            // The NOT IN subquery makes each run pick only orders without a row,
                            // so an order whose parse failed is retried on every call.
                            string sSQL = "SELECT ID,Data FROM Exchange WHERE Exchange.ID NOT IN (SELECT weborderID FROM elriria_weborder)";

                            cmd = new SqlCommand(sSQL, connection);
                            reader = cmd.ExecuteReader();

                            while (reader.Read())
                            {
                                debug("Found new unprocessed order .. exchange.id=" + reader["ID"]);
                                // Each order gets its own connection callback while this reader is
                                // still open. An order that can't be read is skipped, so the orders
                                // after it are still parsed.
                                try
                                {
                                    parseNewWebOrder(Convert.ToInt32(reader["ID"]), Convert.ToString(reader["Data"]));
                                }
                                catch
                                {
                                }
                            }

                            cmd.Connection.Close();
                            reader.Close();
                        }
                        finally
                        {
                            if (reader != null)
                                reader.Close();

                            if (cmd != null)
                            {
                                cmd.Connection.Close();
                            }
                        }
                    }
                );

            }
            catch
            {
            }

        }

        /// <summary>
        /// Returns Exchange orders newest first, with the billing name and source domain joined
        /// from elriria_weborder; an order without such a row gets empty strings for both. Returns
        /// null on any failure and an empty list when nothing matches.
        /// </summary>
        public static List<Order> getOrderList(string sFilterColumn, string sFilterValue, int nMaxStatusID)
        {
            debug("getOrderList() is beginning..." + sFilterColumn + " = " + sFilterValue + " status id: " + nMaxStatusID.ToString());

            List<Order> orderList = null;

            try
            {

                sqlConnectionProvider.EstablishSqlConnectionAndRun((connection) =>
            {
                SqlCommand cmd = null;
                SqlDataReader reader = null;
                Order order = null;

                debug("getOrderList() :EstablishSqlConnectionAndRun...");

                try
                {
                    string sSQL = " select Comment,ID,DateCreated,";
                    // Status 0 reads Unprocessed, 2 Cancelled and any other value Processed.
                    sSQL += " CASE WHEN Status = 0 THEN 'Unprocessed' WHEN Status = 2 THEN 'Cancelled' ELSE  'Processed' END as Status, ";
                    sSQL += " weborderfullname as CustomerName, ";
                    sSQL += " webordersource  as SourceDomain ";
                    sSQL += " FROM  exchange LEFT JOIN elriria_weborder ON exchange.id=weborderid ";
                    // 2 selects cancelled orders only; any other value is an upper bound, e.g. 0
                    // gives unprocessed only and 1 unprocessed plus processed, leaving cancelled
                    // out.
                    if (nMaxStatusID == 2)
                        sSQL += " WHERE status=@nMaxStatusID ";
                    else
                        sSQL += " WHERE status<=@nMaxStatusID ";


                    // An empty column name turns filtering off; otherwise the value is a prefix
                    // match, so 'W10' becomes LIKE 'W10%'.
                    if (sFilterColumn != string.Empty)
                    {
                        sSQL += " AND " + sFilterColumn + " LIKE @sFilterValue";
                    }

                    sSQL += " ORDER BY ID DESC";

                    debug(sSQL);
                    cmd = new SqlCommand(sSQL, connection);

                    cmd.Parameters.Add("@nMaxStatusID", SqlDbType.Int).Value = nMaxStatusID;
                    if (sFilterColumn != string.Empty)
                        cmd.Parameters.Add("@sFilterValue", SqlDbType.NVarChar).Value = sFilterValue + "%";

                    reader = cmd.ExecuteReader();
                    debug("reader()");

                    if (reader.HasRows)
                        debug("Has ROWS!");
                    else
                        debug("No rows! Ah god...");

                    // The list is made only after the reader opens, so a failure before this point
                    // leaves null rather than an empty list.
                    orderList = new List<Order>();

                    while (reader.Read())
                    {
                        debug("Reading row " + reader["ID"]);
                        order = new Order();

                        order.ID = (Int32)reader["ID"];
                        order.orderDate = Convert.ToDateTime(reader["DateCreated"]);
                        order.orderNumber = Convert.ToString(reader["Comment"]);
                        order.customerName = Convert.ToString(reader["CustomerName"]);
                        order.status = Convert.ToString(reader["Status"]);
                        order.sourceDomain = Convert.ToString(reader["SourceDomain"]);

                        orderList.Add(order);
                    }

                    cmd.Connection.Close();
                    reader.Close();
                }
                catch
                {
                    debug("BOOM! getOrderList() Exception !");
                    orderList = null;
                }
                finally
                {
                    if (reader != null)
                        reader.Close();

                    if (cmd != null)
                    {
                        cmd.Connection.Close();
                    }
                }
            }
            );
            }
            catch
            {
                debug("BOOM! getOrderList() Exception !");
                orderList = null;
            }

            return orderList;
        }

    }

}
