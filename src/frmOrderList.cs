/*
 * Lists web orders from the database in a grid, lets the user filter, sort and search them, change
 * an order's status, print a packing list through a helper program, and turn a chosen order into
 * the current point-of-sale transaction. Every reload goes through retrieveOrders, which keeps the
 * current sort column and the status filter held in btnToggleProcessed.Tag. Opening an order
 * parses its XML. configureCustomer first finds, chooses or creates the customer account and
 * ship-to through SQL on the Customer and ShipTo tables. Only when that succeeds are the shipping
 * charge, comments and items passed to transactionManager, after which the form disposes itself.
 * Address data moves between these steps as a two-column array of database column names and
 * values, built by xmlAddressToArray and read by getAddressElement.
 */
#region

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Xml;
    using Microsoft.Rms.AddInViews.Business;

#endregion

namespace elriria.ecommerce.pos2009.ralvitro
{
    public partial class frmOrderList : Form
    {
        #region GLOBAL CONSTANTS

        /// <summary>
        /// Status codes stored in the status column of the Exchange table and carried as menu and
        /// button Tags. setWebOrderStatus writes 0, 1 and 2, while 9 is only ever passed as a list
        /// filter and marks the All view.
        /// </summary>
        private const int STATUS_UNPROCESSED = 0;
        private const int STATUS_PROCESSED = 1;
        private const int STATUS_CANCELLED = 2;
        private const int STATUS_ALL = 9;

        #endregion

        #region GLOBAL PROPERTIES

        /// <summary>
        /// Index of the grid column the search box is labelled after. The setter relabels the box
        /// and redoes its layout on every assignment, even when the index is unchanged.
        /// </summary>
        private int nSearchColumn
        {
            get { return m_nSearchColumn; }
            set
            {
                m_nSearchColumn = value;
                refreshSearchConfiguration();
            }
        }

        #endregion

        #region GLOBAL DEFINITIONS

        /// <summary>
        /// Starts at 1, the WebOrder # column, because column 0 is the hidden id column; the label
        /// therefore first reads "Search WebOrder #:".
        /// </summary>
        private int m_nSearchColumn = 1;
        #endregion

        #region CLASS CONSTRUCTOR

        /// <summary>
        /// InitializeComponent must run first because both following calls read controls.
        /// retrieveOrders with no argument takes its filter from btnToggleProcessed.Tag, which the
        /// designer sets to the string "0", so the form opens with filter 0, the value the View
        /// menu's Unprocessed item carries. The search label is then sized from column 1.
        /// </summary>
        public frmOrderList()
        {
            InitializeComponent();

            retrieveOrders();
            refreshSearchConfiguration();
        }
        #endregion

        #region CLASS METHODS

        /// <summary>
        /// Prefixes the text so messages from this form can be told apart, then hands it to
        /// POSAddIn.DebugMessage.
        /// </summary>
        private void debug(string s)
        {
            POSAddIn.DebugMessage("OrderList DEBUG: " + s);
        }

        /// <summary>
        /// Reloads the grid from DataManager.getOrderList, using the given status filter, the
        /// current search text and the database column that matches the grid's sorted column. It
        /// records the filter so later reloads reuse it. The window title names the All and
        /// Cancelled views; any other filter, including 0, gets the plain title.
        /// </summary>
        private void retrieveOrders(int nMaxStatusID)
        {
            if (nMaxStatusID == STATUS_ALL)
                Text = "ElriRia Get Web Orders (Showing All Orders)";
            else
            {
                if (nMaxStatusID == STATUS_CANCELLED)
                    Text = "ElriRia Get Web Orders (Showing Cancelled Orders)";
                else Text = "ElriRia Get Web Orders";
            }

            // Defaults to column 1 when the grid has no sorted column yet, so the first load is
            // ordered by the web order number.
            int nSaveSortedColumn = 1;

            if (grdMain.SortedColumn != null)
                nSaveSortedColumn = grdMain.SortedColumn.Index;

            //order by >stuff<
            string sSortedColumn = "comment";

            // Maps grid column indexes from the designer (1 WebOrder #, 2 Order Date, 3 Customer
            // Name, 4 Source Domain, 5 Status) to database column names. Any other index, such as
            // the hidden id column 0, keeps the default comment. For example, after sorting by
            // Customer Name the query is ordered by weborderfullname. Only the column is passed
            // on, not the sort direction.
            switch (nSaveSortedColumn)
            {
                case 1:
                    {
                        sSortedColumn = "comment";
                        break;
                    }
                case 2:
                    {
                        sSortedColumn = "datecreated";
                        break;
                    }
                case 3:
                    {
                        sSortedColumn = "weborderfullname";
                        break;
                    }
                case 4:
                    {
                        sSortedColumn = "webordersource";
                        break;
                    }
                case 5:
                    {
                        sSortedColumn = "status";
                        break;
                    }
            }

            // Stored as an int so that the parameterless retrieveOrders and the Options button
            // toggle both continue from this filter. Convert.ToInt16 reads it whether it holds the
            // designer's string or this int.
            btnToggleProcessed.Tag = nMaxStatusID;

            //Do the 'checking' of the 'radio button' in the View menu.

            for (int i = 0; i < mnuView.DropDownItems.Count; i++)
            {
                // Separators are skipped because they cannot be cast to ToolStripMenuItem. Each
                // remaining View item is checked only when its Tag equals the filter, so one of
                // Unprocessed (0), Cancelled (2) or All (9) shows a check, and none does for a
                // filter such as 1 that no item carries.
                if ((mnuView.DropDownItems[i] is ToolStripSeparator) == false)
                {
                    ToolStripMenuItem tx = (ToolStripMenuItem)mnuView.DropDownItems[i];
                    tx.Checked = Convert.ToInt16(tx.Tag) == nMaxStatusID;
                }
            }

            debug("retrieveOrders:START, nMaxStatusID = " + nMaxStatusID.ToString());

            List<Order> orders = DataManager.getOrderList(sSortedColumn, txtSearch.Text, nMaxStatusID);
                // A null result counts as a failure: the error is reported through
                // POSAddIn.throwError, and the grid below is still cleared and left empty.
                if (orders == null)
                {
                    POSAddIn.throwError("Unable to get Order List()!");
                }

            // Cleared before refilling so that a reload never appends to the previous rows.
            grdMain.Rows.Clear();
            if (orders != null)
            {
                foreach (Order o in orders)
                {
                    // Values are added in the designer's column order, so o.ID lands in the hidden
                    // id column 0, which btnOpenOrder_Click and btnPrintPackingList_Click read
                    // back.
                    grdMain.Rows.Add(o.ID
                        ,o.orderNumber
                        , o.orderDate
                        ,o.customerName
                        , o.sourceDomain
                        , o.status);
                }
            }

            refreshDatasetInfo();
        }
        
        /// <summary>
        /// Reloads with whatever filter the last retrieveOrders call stored in
        /// btnToggleProcessed.Tag. Search keystrokes and status changes use it so the current view
        /// is kept.
        /// </summary>
        private void retrieveOrders()
        {
            retrieveOrders(Convert.ToInt16(btnToggleProcessed.Tag));
        }
        
        private void refreshDatasetInfo()
        {
        }

        /// <summary>
        /// When a column's sort mode changes, the search label moves to that column through the
        /// nSearchColumn setter.
        /// </summary>
        private void grdMain_ColumnSortModeChanged(object sender, DataGridViewColumnEventArgs e)
        {
            nSearchColumn = e.Column.Index;
        }

        /// <summary>
        /// Relabels the search box after the chosen column's header and places the text box beside
        /// the label. The label is AutoSize, so its width follows the new text. For example, with a
        /// 106-pixel label at left 9 and the 653-pixel grid, the box moves to left 125 and gets
        /// width 653 - (106 + 10) = 537.
        /// </summary>
        private void refreshSearchConfiguration()
        {
            lblSearch.Text = "Search " + grdMain.Columns[nSearchColumn].HeaderText + ":";
            txtSearch.Width = grdMain.Width - (lblSearch.Width + 10);
            txtSearch.Left = lblSearch.Left + lblSearch.Width + 10;
            // Redrawn at once so the new header text shows without waiting for the next paint.
            lblSearch.Refresh();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Turns one web order into the current point-of-sale transaction. It hides this list,
        /// points transactionManager and DataManager at the order, then reads the order XML. The
        /// customer is set up before anything else is added; if configureCustomer fails, it returns
        /// false with no shipping, reference, comment or item added. On success it adds the
        /// shipping charge, reference number, comments and items, balances tenders, refreshes the
        /// POS screen and disposes this form.
        /// </summary>
        private bool openWebOrder(Order order)
        {
            // Hidden before any customer dialog or message box below is shown; the form is
            // disposed only at the end, once the order has loaded.
            Visible = false;

            //Initialize transaction manager
            transactionManager.WebOrderId = order.ID;
            // The web order ID and the order object are both in place before initializeTransaction
            // is called.
            DataManager.CurrentWebOrder = order;
            transactionManager.initializeTransaction();

            //Populate the XML Document and get the Document Element..
            XmlDocument xOrder = new XmlDocument();
            // With no resolver, loading the order XML does not fetch any external DTD or entity
            // the document refers to.
            xOrder.XmlResolver = null;

            // LoadXml throws an XmlException on malformed order XML, and this method does not
            // catch it.
            xOrder.LoadXml(order.xml);

        XmlNode xNodeOrder = xOrder.DocumentElement;

        //Go into ITEMS...
        XmlNode xItem;

        // Only the first Item child is found here; the item loop further down walks on from it
        // through NextSibling.
        xItem = XMLUtils.getFirstChildByName(xNodeOrder, "Item");

        //Item elements.
        XmlNode xItemId = null;
        XmlNode xItemCode = null;
        XmlNode xItemDescription = null;
        XmlNode xItemInventoryCondition = null;
        XmlNode xItemComment = null;
        XmlNode xItemQty = null;
        XmlNode xItemUnitPrice = null;
        XmlNode xItemDiscountCode = null;

        // A single posItem object is filled in again for each Item element before each AddItem
        // call.
        posItem newItem = new posItem();

        //Do CUSTOMER record.
        if (configureCustomer(xNodeOrder) == false)
        {
            return false;
        }

        // Shipping amounts come from the Line children of Total, and the Shipping element's text
        // is passed as the second argument of AddShippingCharge.
        XmlNode xTotal = XMLUtils.getFirstChildByName(xNodeOrder, "Total");
        XmlNode xTotalLine = XMLUtils.getFirstChildByName(xTotal, "Line");
        XmlNode xShipping = XMLUtils.getFirstChildByName(xNodeOrder, "Shipping");



        //GRAB SHIPPING..
        for (; (xTotalLine != null) && (xTotalLine.Name == "Line"); xTotalLine = xTotalLine.NextSibling)
        {
            // Only consecutive Line siblings are scanned, and the loop stops at the first one
            // whose type is SHIPPING, so at most one shipping charge is added. Its amount is
            // parsed with the invariant culture, so "5.95" reads as 5.95 on any machine.
            if (XMLUtils.XMLAttribAsString(xTotalLine, "type") == "SHIPPING")
            {
                transactionManager.AddShippingCharge(Convert.ToDecimal(XMLUtils.getElementContent(xTotalLine), CultureInfo.InvariantCulture),
                                                     XMLUtils.getElementContent(xShipping));
                break;
            }
        }

        // The web order number becomes the transaction's reference number.
        transactionManager.setReferenceNumber(order.orderNumber);

        // Walks the first Comments element and each directly following Comments sibling. A comment
        // with an empty WindowTitle attribute is passed to setTransactionComment, once for each
        // such comment in document order. A comment with a WindowTitle is shown to the user in a
        // message box captioned with that title instead.
        for(XmlNode comments = XMLUtils.getFirstChildByName(xNodeOrder,"Comments"); comments != null && comments.Name == "Comments"; comments = comments.NextSibling)
        {
            if (XMLUtils.XMLAttribAsString(comments, "WindowTitle") == string.Empty)
            {
                transactionManager.setTransactionComment(XMLUtils.getElementContent(comments));
            }
            else
            {
                MessageBox.Show(
                    XMLUtils.getElementContent(comments)
                    , XMLUtils.XMLAttribAsStringLiteral(comments, "WindowTitle")
                    , MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        // Visits the first Item and each directly following Item sibling. The walk ends at the
        // first sibling with another name, so Item elements placed after some other element are
        // not added.
        for (; (xItem != null) && (xItem.Name == "Item"); xItem = xItem.NextSibling)
        {
            xItemId= XMLUtils.getFirstChildByName(xItem, "Id");
            xItemDescription = XMLUtils.getFirstChildByName(xItem, "Description");
            xItemUnitPrice = XMLUtils.getFirstChildByName(xItem, "Unit-Price");
            xItemCode = XMLUtils.getFirstChildByName(xItem, "Code");
            xItemComment = XMLUtils.getFirstChildByName(xItem, "Comment");
            xItemQty = XMLUtils.getFirstChildByName(xItem, "Quantity");
            xItemDiscountCode = XMLUtils.getFirstChildByName(xItem, "DiscountCode");

            // An Id that is missing or not an integer leaves itemId at 0, since TryParse writes 0
            // when it fails.
            Int32.TryParse(XMLUtils.getElementContent(xItemId), out newItem.itemId);
            newItem.itemLookupCode = XMLUtils.getElementContent(xItemCode);
            newItem.discountCode = XMLUtils.getElementContent(xItemDiscountCode);
            // Web order prices use a dot, so a unit price such as "12.50" is read with the
            // invariant culture, whatever the decimal separator of the POS machine.
            newItem.price = Convert.ToDecimal(XMLUtils.getElementContent(xItemUnitPrice), CultureInfo.InvariantCulture);
            newItem.comment = XMLUtils.getElementContent(xItemComment);
            newItem.description = XMLUtils.getElementContent(xItemDescription);

            //build item, call transManager
            newItem.quantity = Convert.ToInt32(XMLUtils.getElementContent(xItemQty));


            // Each item reaches the transaction with its lookup code, price, discount code,
            // comment, description and quantity. The quantity read just above uses Convert.ToInt32
            // with the current culture, so a fractional quantity such as "2.5" throws.
            transactionManager.AddItem(newItem);
        }

        // Tenders are balanced once, after the shipping charge and every item are in, and then the
        // POS screen is redrawn.
        transactionManager.BalanceTenders();
        transactionManager.PosInstance.RefreshUI();

        Dispose();
        return true;
        }


        #region SQL Functions

        /// <summary>
        /// Returns the text of the first child with the given name, or an empty string when there
        /// is no such child, so callers treat a missing element and an empty one alike.
        /// </summary>
        private string getChildNodeContent(XmlNode xNode, string sChildNodeName)
        {
            XmlNode xChildNode = XMLUtils.getFirstChildByName(xNode, sChildNodeName);
            if (xChildNode != null)
                return XMLUtils.getElementContent(xChildNode);
            else return string.Empty;
        }

        /// <summary>
        /// Flattens an address XML element into a 20-by-2 array of database column name and value.
        /// Each of the 17 mapped child elements is copied only when its text is non-empty, packed
        /// from row 0 with no gaps, under its database name (Address1 becomes Address, Phone
        /// PhoneNumber, Fax FaxNumber, Email EmailAddress). FirstName and LastName are then
        /// appended, so at most 19 rows are used and the rest stay null. For example, an address
        /// with only Address1 and City fills rows 0 to 3 with Address, City, FirstName and
        /// LastName.
        /// </summary>
        private string[,] xmlAddressToArray(XmlNode xAddress)
        {
            string[,] returnResult = new string[20, 2];
            string[,] mapping = new[,]
                                    {
                                        {"Title", "Title"},
                                        {"Company", "Company"},
                                        {"Address1", "Address"},
                                        {"Address2", "Address2"},
                                        {"City", "City"},
                                        {"State", "State"},
                                        {"Country", "Country"},
                                        {"Zip", "Zip"},

                                        {"Phone", "PhoneNumber"},
                                        {"Fax", "FaxNumber"},
                                        {"TaxExempt", "TaxExempt"},
                                        {"Email", "EmailAddress"},
                                        {"CustomText1","CustomText1"},
                                        {"CustomText2","CustomText2"},
                                        {"CustomText3","CustomText3"},
                                        {"CustomText4","CustomText4"},
                                        {"CustomText5","CustomText5"}
                                    };

            string sNodeValue = string.Empty;
            string sFieldName = string.Empty;
            string sDbFieldName = string.Empty;

            int nElementCount = 0;
            // A 17-by-2 array has Length 34, so halving it gives the 17 mapping rows.
            int nMappingMax = mapping.Length/2;

            for (int i = 0; i < nMappingMax; i++)
            {
                sFieldName = mapping[i, 0];
                sDbFieldName = mapping[i, 1];

                sNodeValue = getChildNodeContent(xAddress, sFieldName);
                // Empty values are left out, so columns with no web value are not written by the
                // UPDATE in configureCustomer; FirstName and LastName below are the exception.
                if (sNodeValue != string.Empty)
                {
                    returnResult[nElementCount, 0] = sDbFieldName;
                    returnResult[nElementCount, 1] = sNodeValue;
                    nElementCount++;
                }
            }


            //Do NAME
            XmlNode xName = XMLUtils.getFirstChildByName(xAddress, "Name");

            // Stored even when empty, so FirstName and LastName are present for the address text,
            // the matching query and the account UPDATE.
            returnResult[nElementCount, 0] = "FirstName";
            returnResult[nElementCount, 1] = getChildNodeContent(xName, "First");
            nElementCount++;
            returnResult[nElementCount, 0] = "LastName";
            returnResult[nElementCount, 1] = getChildNodeContent(xName, "Last");
            nElementCount++;


            return returnResult;
        }

        /// <summary>
        /// Reports whether a Customer row has this account number, using a parameterized query. The
        /// result starts as true and is replaced by HasRows once the query runs.
        /// getNextAccountNumber calls it to skip numbers already taken.
        /// </summary>
        private bool accountExists(string AccountNumber)
        {
            bool returnResult = true;

            DataManager.sqlConnectionProvider.EstablishSqlConnectionAndRun(connection =>
                                                                               {
                                                                                   SqlCommand command = null;
                                                                                   SqlDataReader reader = null;
                                                                                   try
                                                                                   {
                                                                                       //Locate INDIVIDUAL account -(web-)
                                                                                       command =
                                                                                           new SqlCommand(
                                                                                               "SELECT AccountNumber FROM Customer WHERE AccountNumber=@AccountNumber",
                                                                                               connection);
                                                                                       command.Parameters.Add(
                                                                                           "@AccountNumber",
                                                                                           SqlDbType.NVarChar).
                                                                                           Value = AccountNumber;

                                                                                       reader = command.ExecuteReader();
                                                                                       if (reader.HasRows)
                                                                                       {
                                                                                           returnResult = true;
                                                                                       }
                                                                                       else returnResult = false;

                                                                                   }
                                                                                   finally
                                                                                   {
                                                                                       // The connection is closed even when the query
                                                                                       // throws.
                                                                                       connection.Close();
                                                                                   }
                                                                               });
            return returnResult;
        }


        /// <summary>
        /// Builds the multi-line text shown for a database customer in the selection dialog. It
        /// holds the full name, then each non-empty field of Company, Address, Address2, City,
        /// State and Country on its own line, a blank line, and the email address. Zip follows
        /// State on the same line, for example "WA 98052", and is left out along with that line
        /// when State is empty.
        /// </summary>
        private string formatDBAddressAsText(SqlDataReader reader)
        {
            string nl = "\r\n";
            string sFieldName = string.Empty;
            string sFieldValue = string.Empty;
            string returnResult = Convert.ToString(reader["FirstName"]) + " " +
                                  Convert.ToString(reader["LastName"]) + nl;

            string[] asFields = new[] {"Company", "Address", "Address2", "City", "State", "Country"};

            for (int i = 0; i < asFields.Length; i++)
            {
                sFieldName = asFields[i];
                sFieldValue = Convert.ToString(reader[sFieldName]);

                // Empty fields add nothing, so no blank lines appear between address parts.
                if (sFieldValue.Length < 1)
                {
                }
                else if (sFieldName == "State")
                    returnResult = returnResult + sFieldValue + " " + Convert.ToString(reader["Zip"]) + nl;
                else returnResult = returnResult + sFieldValue + nl;
            }

            returnResult = returnResult + nl +
                           Convert.ToString(reader["EmailAddress"]) + nl;
            return returnResult;
        }

        /// <summary>
        /// Given the highest existing web account number, returns the next free one as web- plus
        /// eight zero-padded digits. For example, "web-00000041" loses its four-character prefix,
        /// parses to 41 and yields "web-00000042", or a higher number if accountExists reports 42
        /// taken. Any exception, such as non-digits after the prefix or a value shorter than four
        /// characters, shows an error and returns an empty string, which configureCustomer treats
        /// as being unable to add the customer.
        /// </summary>
        private string getNextAccountNumber(string maxAccountNumber)
        {
            Regex rgx = new Regex(@"^web-([0-9]+)$");

            const int padding = 8;
            try
            {
                // Substring(4) removes the web- prefix; the caller's query only passes
                // 12-character values that start with web-.
                int nextAccount = Convert.ToInt32(maxAccountNumber.Substring(4)) + 1;
                string nextAccountNumber = "web-" + nextAccount.ToString().PadLeft(padding, '0');

                // Each candidate costs its own database query, so a run of taken numbers is
                // stepped through one query per number.
                while (accountExists(nextAccountNumber))
                {
                    nextAccount++;
                    nextAccountNumber = "web-" +
                                        nextAccount.ToString().PadLeft(padding, '0');
                }
                return nextAccountNumber;
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to generate Customer Account Number! "
                                , "CRITICAL ERROR!"
                                , MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return string.Empty;
        }

        private void alert(string Message)
        {
            MessageBox.Show(Message, "ElriRia Get Web Orders");
        }

        /// <summary>
        /// Same layout as formatDBAddressAsText, but read from an address array. getAddressElement
        /// translates Address1 and Email to Address and EmailAddress, and fields absent from the
        /// array read as empty and are skipped.
        /// </summary>
        private string formatAddressAsText(string[,] arrAddress)
        {
            string nl = "\r\n";
            string sFieldName = string.Empty;
            string sFieldValue = string.Empty;
            string returnResult = getAddressElement(arrAddress, "FirstName") + " " +
                                  getAddressElement(arrAddress, "LastName") + nl;

            string[] asFields = new[] {"Company", "Address1", "Address2", "City", "State", "Country"};

            for (int i = 0; i < asFields.Length; i++)
            {
                sFieldName = asFields[i];
                sFieldValue = getAddressElement(arrAddress, sFieldName);

                if (sFieldValue.Length < 1)
                {
                }
                else if (sFieldName == "State")
                    returnResult = returnResult + sFieldValue + " " +
                                   getAddressElement(arrAddress, "Zip") + nl;
                else returnResult = returnResult + sFieldValue + nl;
            }

            returnResult = returnResult + nl +
                           getAddressElement(arrAddress, "Email") + nl;
            return returnResult;
        }

        /// <summary>
        /// Searches Customer for rows that match the billing address and, when any exist, lets the
        /// user choose one in frmSelectCustomer. It returns an empty string to ask for a new
        /// account (no matches, or the dialog answers Yes), the chosen row's account number when
        /// the dialog answers OK, and null for any other answer, which configureCustomer takes as
        /// cancelling the order.
        /// </summary>
        private string performCustomerMatching(string[,] arrBillingAddress, string[,] arrShippingAddress)
        {
            string returnResult = null;
            frmSelectCustomer formSelectCustomer = new frmSelectCustomer();
            formSelectCustomer.MaximizeBox = false;
            formSelectCustomer.TopMost = true;
            formSelectCustomer.MinimizeBox = false;
            formSelectCustomer.FormBorderStyle = FormBorderStyle.FixedDialog;

            // Keys are the database names stored by xmlAddressToArray; each value is empty when
            // the billing address lacked that element.
            string LastName = getAddressElement(arrBillingAddress, "LastName");
            string EmailAddress = getAddressElement(arrBillingAddress, "EmailAddress");
            string Zip = getAddressElement(arrBillingAddress, "Zip");
            string PhoneNumber = getAddressElement(arrBillingAddress, "PhoneNumber");

            DataManager.sqlConnectionProvider.EstablishSqlConnectionAndRun(connection =>
                                                                               {
                                                                                   SqlCommand command = null;
                                                                                   SqlDataReader reader = null;
                                                                                   try
                                                                                   {
                                                                                       List<string> sWhereClause =
                                                                                           new List<string>();

                                                                                       // The WHERE clause joins with OR only the tests that
                                                                                       // have values: last name together with zip, email,
                                                                                       // and phone. For example, with LastName Smith, no
                                                                                       // Zip and an email, the query ends in WHERE
                                                                                       // (EmailAddress = @EmailAddress).
                                                                                       if (LastName.Length > 0 &&
                                                                                           Zip.Length > 0)
                                                                                           sWhereClause.Add(
                                                                                               "(LastName = @LastName AND Zip = @Zip)");

                                                                                       if (EmailAddress.Length > 0)
                                                                                           sWhereClause.Add(
                                                                                               "(EmailAddress = @EmailAddress)");

                                                                                       if (PhoneNumber.Length > 0)
                                                                                           sWhereClause.Add(
                                                                                               "(PhoneNumber = @PhoneNumber)");

                                                                                       // With none of these values there is nothing to
                                                                                       // match on, so no customer is found and a new
                                                                                       // account is made.
                                                                                       if (sWhereClause.Count == 0)
                                                                                           sWhereClause.Add("1=0");

                                                                                       // FullName is built in SQL as first name, a space
                                                                                       // and last name, and is the first value each dialog
                                                                                       // row shows.
                                                                                       string sCustomerQuery =
                                                                                           "SELECT ID, AccountNumber, FirstName, LastName, FirstName+' '+LastName as FullName, Company, Address ,Address2, City, State, Zip, Country, PhoneNumber, EMailAddress "
                                                                                           +
                                                                                           " FROM Customer "
                                                                                           +
                                                                                           " WHERE " +
                                                                                           string.Join(" OR ",
                                                                                                       sWhereClause.
                                                                                                           ToArray());

                                                                                       command = new SqlCommand(
                                                                                           sCustomerQuery, connection);

                                                                                       // Parameters are added under the same conditions as
                                                                                       // their WHERE tests, so every placeholder in the
                                                                                       // query has a value.
                                                                                       if (EmailAddress.Length > 0)
                                                                                           command.Parameters.Add(
                                                                                               "@EmailAddress",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value = EmailAddress;
                                                                                       if (PhoneNumber.Length > 0)
                                                                                           command.Parameters.Add(
                                                                                               "@PhoneNumber",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value = PhoneNumber;
                                                                                       if (LastName.Length > 0 &&
                                                                                           Zip.Length > 0)
                                                                                       {
                                                                                           command.Parameters.Add(
                                                                                               "@LastName",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value = LastName;
                                                                                           command.Parameters.Add("@Zip",
                                                                                                                  SqlDbType
                                                                                                                      .
                                                                                                                      NVarChar).
                                                                                               Value = Zip;
                                                                                       }
                                                                                       reader = command.ExecuteReader();


                                                                                       DataGridView dgMatchingCustomers =
                                                                                           formSelectCustomer.
                                                                                               getCustomerGrid();

                                                                                       // Each match adds a row of full name, formatted
                                                                                       // address and account number to the dialog's grid;
                                                                                       // the count of these rows decides whether the dialog
                                                                                       // is used at all.
                                                                                       while (reader.Read())
                                                                                       {
                                                                                           debug("Reading row " +
                                                                                                 reader["ID"]);

                                                                                           dgMatchingCustomers.Rows.
                                                                                               Add(
                                                                                                   new object[]
                                                                                                       {
                                                                                                           reader[
                                                                                                               "FullName"],
                                                                                                           formatDBAddressAsText
                                                                                                               (reader),
                                                                                                           reader[
                                                                                                               "AccountNumber"
                                                                                                               ]
                                                                                                       });
                                                                                       }

                                                                                       // Both web addresses are placed on the dialog for
                                                                                       // comparison with the database rows.
                                                                                       formSelectCustomer.
                                                                                           setCustomerAddress("billing",
                                                                                                              formatAddressAsText
                                                                                                                  (
                                                                                                                   arrBillingAddress
                                                                                                                  ));
                                                                                       formSelectCustomer.
                                                                                           setCustomerAddress("shipping",
                                                                                                              formatAddressAsText
                                                                                                                  (
                                                                                                                   arrShippingAddress
                                                                                                                  ));


                                                                                       debug("Customer Row Count is " +
                                                                                             dgMatchingCustomers.Rows.
                                                                                                 Count.ToString());

                                                                                       // With no matching customer the dialog's answer is
                                                                                       // never asked for, and a new account is requested.
                                                                                       if (dgMatchingCustomers.Rows.
                                                                                               Count == 0)
                                                                                       {
                                                                                           returnResult =
                                                                                               string.Empty;
                                                                                           //new account.
                                                                                       }
                                                                                       else
                                                                                       {
                                                                                           // Yes means create a new account and OK means use
                                                                                           // the selected row; any other answer leaves the
                                                                                           // result null.
                                                                                           switch (
                                                                                               formSelectCustomer.
                                                                                                   getMatchingCustomer())
                                                                                           {
                                                                                               case DialogResult.Yes:
                                                                                                   returnResult =
                                                                                                       string.Empty;
                                                                                                   break;
                                                                                               case DialogResult.OK:

                                                                                                   // Reads the AccountNumber cell of the first selected
                                                                                                   // row in the dialog's grid, so that grid needs a
                                                                                                   // column with that name and a selected row when OK
                                                                                                   // is returned.
                                                                                                   returnResult =
                                                                                                       Convert.ToString(
                                                                                                           formSelectCustomer
                                                                                                               .
                                                                                                               getCustomerGrid
                                                                                                               ()
                                                                                                               .
                                                                                                               SelectedRows
                                                                                                               [0]
                                                                                                               .
                                                                                                               Cells[
                                                                                                                   "AccountNumber"
                                                                                                               ].Value);
                                                                                                   break;
                                                                                           }
                                                                                       }
                                                                                   }
                                                                                   finally
                                                                                   {
                                                                                       connection.Close();
                                                                                   }
                                                                               });
            // The dialog is disposed once the query lambda has finished with it.
            formSelectCustomer.Dispose();
            return returnResult;
        }

        /// <summary>
        /// Makes sure the order has a customer account and, when the order has a shipping address,
        /// a matching ship-to. It finds the BILL and SHIP AddressInfo elements and settles an
        /// account number either from the configured matching field or through
        /// performCustomerMatching. It then looks up or generates a web- account, inserts it when
        /// missing, writes the billing values onto it and loads it into the transaction. Returns
        /// false when the user cancels, when no account number can be made, or when loading the
        /// customer throws.
        /// </summary>
        private bool configureCustomer(XmlNode xNodeOrder)
        {
            //ADD NEW INDIVIDUAL CUSTOMER, IF NOT FOUND AND PROCEED WITH SALE..

            ITransaction _transaction = transactionManager.PosInstance.CurrentTransaction;
            // The current transaction is cast to IOrder so its customer and ship-to can be set.
            IOrder order = (IOrder) _transaction;
            ICustomer customer = null;
            //Pull the billing address out.

            XmlNode xNodeAddressInfo = XMLUtils.getFirstChildByName(xNodeOrder, "AddressInfo");

            XmlNode xNodeBilling = null;
            XmlNode xNodeShipping = null;

            // Only consecutive AddressInfo siblings are checked. When two carry the same type the
            // later one is kept, a node with neither type is ignored, and either variable stays
            // null if its type is absent.
            for (; (xNodeAddressInfo != null) && (xNodeAddressInfo.Name == "AddressInfo");
                 xNodeAddressInfo = xNodeAddressInfo.NextSibling)
            {
                if (XMLUtils.XMLAttribAsString(xNodeAddressInfo, "type") == "BILL")
                {
                    xNodeBilling = xNodeAddressInfo;
                }
                else
                    if (XMLUtils.XMLAttribAsString(xNodeAddressInfo, "type") == "SHIP")
                        xNodeShipping = xNodeAddressInfo;
            }

            //First get the Customer Matching Field.
            string sDBCustomerMatchingField = XMLUtils.XMLAttribAsStringLiteral(xNodeBilling, "userlocalfield");
            // userlocalfield names the Customer column, and userremotefield names the child
            // element of the billing address that must match it; that element's text is the
            // matching value.
            string sWebCustomerMatchingField = XMLUtils.XMLAttribAsStringLiteral(xNodeBilling, "userremotefield");
            string sMatchingFieldValue = getChildNodeContent(xNodeBilling, sWebCustomerMatchingField);

            string sAccountNumber = getChildNodeContent(xNodeBilling, "Account");
            // Both addresses become column-name arrays before any database work, and these same
            // arrays feed the matching, the new account's UPDATE and the ship-to.
            string[,] arrBillingAddress = xmlAddressToArray(xNodeBilling);
            string[,] arrShippingAddress = xmlAddressToArray(xNodeShipping);

            //if there's a matching field expected..
            XmlNode xMatchingField = XMLUtils.getFirstChildByName(xNodeBilling, sWebCustomerMatchingField);
            //if it's empty, it's likely we'll-
            //     .  (a) Create a new customer, if no name matches
            //     .  (b) display a warning to the user asking if they want to proceed
            //           (either with a new account, or to choose one from the found
            //           record-set of customers that match - if there's more than one.

            if (xMatchingField == null)
            {
                sAccountNumber = performCustomerMatching(arrBillingAddress, arrShippingAddress);
                if (sAccountNumber == null)
                    return false; //if we got here, the user has likely cancelled the operation, so we should cancel the 'configureCustomer'
                                  //action, so return false.
                                  //This will prevent the items of the order from being added.
            }
            else
            {
                // When the order carries the matching element, its text is the starting account
                // number, and the lookup below may replace it with the account number of a
                // customer whose local field holds that value.
                sAccountNumber = XMLUtils.getElementContent(xMatchingField);
            }

            //If the account number is empty, it likely means that the webmatching or DBmatching fields aren't matching properly.
            //Take steps to locate the correct account, in-case there's initial mis-configuration of the Webstore.
            DataManager.sqlConnectionProvider.EstablishSqlConnectionAndRun(connection =>
                                                                               {
                                                                                   SqlCommand command = null;
                                                                                   SqlDataReader reader = null;
                                                                                   try
                                                                                   {
                                                                                       if ((sDBCustomerMatchingField !=
                                                                                            "AccountNumber")
                                                                                           &&
                                                                                           (sAccountNumber !=
                                                                                            string.Empty)
                                                                                           &&
                                                                                           (sMatchingFieldValue !=
                                                                                            string.Empty)
                                                                                           &&
                                                                                           Regex.IsMatch(
                                                                                               sDBCustomerMatchingField ?? string.Empty,
                                                                                               @"^[A-Za-z0-9_]+$"))
                                                                                       {
                                                                                           string sLocateCustomerByMatchingField =
                                                                                               " SELECT AccountNumber"
                                                                                               + " FROM Customer"
                                                                                               + " WHERE " +
                                                                                               sDBCustomerMatchingField +
                                                                                               "=@sMatchingField ";

                                                                                           command =
                                                                                               new SqlCommand(
                                                                                                   sLocateCustomerByMatchingField,
                                                                                                   connection);
                                                                                           command.Parameters.Add(
                                                                                               "@sMatchingField",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               sMatchingFieldValue;

                                                                                           reader =
                                                                                               command.ExecuteReader();
                                                                                           if (reader.HasRows)
                                                                                           {
                                                                                               // Only the first row read is used when several
                                                                                               // customers share the value.
                                                                                               if (reader.Read())
                                                                                               {
                                                                                                   sAccountNumber =
                                                                                                       reader[
                                                                                                           "AccountNumber"]
                                                                                                           .ToString();
                                                                                               }
                                                                                           }
                                                                                           // Closed before the command variable is reused,
                                                                                           // since an open reader blocks further commands on
                                                                                           // this connection.
                                                                                           reader.Close();
                                                                                       }

                                                                                       //If there's no account number,
                                                                                       //add locate the next available web account number
                                                                                       //to add a new 'individual account' for this customer.
                                                                                       if (sAccountNumber == string.Empty)
                                                                                       {
                                                                                           // Takes the greatest 12-character web- account as a
                                                                                           // string. With eight zero-padded digits, string
                                                                                           // order equals numeric order, so "web-00000042"
                                                                                           // beats "web-00000009".
                                                                                           string sFindNextAccountNumber =
                                                                                               "SELECT MAX(AccountNumber) as AccountNumber" +
                                                                                               " FROM Customer" +
                                                                                               " WHERE AccountNumber LIKE 'web-%'" +
                                                                                               " AND LEN(AccountNumber)=12";


                                                                                           command = new SqlCommand(
                                                                                               sFindNextAccountNumber,
                                                                                               connection);
                                                                                           reader = command.ExecuteReader();
                                                                                           //Locate INDIVIDUAL account -(web-)
                                                                                           sAccountNumber = "";

                                                                                           if (reader.HasRows)
                                                                                           {
                                                                                               if (reader.Read())
                                                                                               {
                                                                                                   // MAX over no rows still returns one row holding
                                                                                                   // NULL, whose text is empty, so the first web
                                                                                                   // account becomes web-00000001.
                                                                                                   if (reader[
                                                                                                       "AccountNumber"]
                                                                                                            .ToString
                                                                                                            () ==
                                                                                                            string.
                                                                                                                Empty)
                                                                                                   {
                                                                                                       sAccountNumber
                                                                                                           =
                                                                                                           "web-00000001";
                                                                                                   }
                                                                                                   else
                                                                                                   {
                                                                                                       // getNextAccountNumber returns an empty string when
                                                                                                       // it fails, which ends the lambda at the check
                                                                                                       // below.
                                                                                                       sAccountNumber =
                                                                                                           getNextAccountNumber(
                                                                                                               reader[
                                                                                                                   "AccountNumber"
                                                                                                                   ].
                                                                                                                   ToString());

                                                                                                       //try to get next account number in sequence.
                                                                                                   }
                                                                                               }
                                                                                           }

                                                                                           reader.Close();
                                                                                       }

                                                                                       // Still empty only when no next account number could
                                                                                       // be made; no customer is added then.
                                                                                       if (sAccountNumber == string.Empty)
                                                                                           return;

                                                                                       //ACCOUNT READY FOR PROCESSING:

                                                                                       //Add the new account with the account number..
                                                                                       debug("configureCustomer():sAddCustSQL");

                                                                                       // Inserts a row holding only the account number when
                                                                                       // none exists, so the UPDATE below has a row to fill
                                                                                       // whether the account is new or already in the
                                                                                       // table. Both parameter names carry the same account
                                                                                       // number.
                                                                                       string sCreateAccountQuery =
                                                                                           " IF NOT EXISTS(SELECT ID FROM Customer WHERE AccountNumber=@sAccountNumber1) " +
                                                                                           " INSERT INTO Customer (AccountNumber) VALUES (@sAccountNumber2) ";

                                                                                       command = new SqlCommand(
                                                                                           sCreateAccountQuery,
                                                                                           connection);
                                                                                       command.Parameters.Add(
                                                                                           "@sAccountNumber1",
                                                                                           SqlDbType.NVarChar).Value =
                                                                                           sAccountNumber;
                                                                                       command.Parameters.Add(
                                                                                           "@sAccountNumber2",
                                                                                           SqlDbType.NVarChar).Value =
                                                                                           sAccountNumber;
                                                                                       command.ExecuteNonQuery();

                                                                                       //Update the account with the details.
                                                                                       string sUpdateNewCustQuery =
                                                                                           "UPDATE Customer SET " +
                                                                                           "AccountNumber=@sAccountNumber1 ";

                                                                                       string sDBField = string.Empty;
                                                                                       string sValue = string.Empty;
                                                                                       // The billing array has 20 rows, so 40/2 gives 20
                                                                                       // passes; rows left null by xmlAddressToArray are
                                                                                       // skipped.
                                                                                       int nElementMax =
                                                                                           arrBillingAddress.Length/2;

                                                                                       for (int i = 0;
                                                                                            i < nElementMax;
                                                                                            i++)
                                                                                       {
                                                                                           sDBField = arrBillingAddress[
                                                                                               i, 0];
                                                                                           sValue = arrBillingAddress[
                                                                                               i, 1];

                                                                                           // Each stored column adds ",Column=@Column", and its
                                                                                           // parameter goes onto the same command, which still
                                                                                           // holds @sAccountNumber1 and @sAccountNumber2 from
                                                                                           // the INSERT. For billing rows Address, City,
                                                                                           // FirstName and LastName the text becomes UPDATE
                                                                                           // Customer SET AccountNumber=@sAccountNumber1
                                                                                           // ,Address=@Address,City=@City,FirstName=@FirstName,LastName=@LastName
                                                                                           // WHERE AccountNumber=@sAccountNumber2. Column names
                                                                                           // come only from the fixed mapping in
                                                                                           // xmlAddressToArray.
                                                                                           if (sDBField != null)
                                                                                           {
                                                                                               sUpdateNewCustQuery =
                                                                                                   sUpdateNewCustQuery +
                                                                                                   "," + sDBField +
                                                                                                   "=@" + sDBField;
                                                                                               command.Parameters.Add(
                                                                                                   "@" + sDBField,
                                                                                                   SqlDbType.NVarChar).
                                                                                                   Value =
                                                                                                   arrBillingAddress[
                                                                                                       i, 1];
                                                                                           }
                                                                                       }

                                                                                       sUpdateNewCustQuery =
                                                                                           sUpdateNewCustQuery +
                                                                                           " WHERE AccountNumber=@sAccountNumber2";

                                                                                       // The UPDATE also runs for an existing account, so a
                                                                                       // matched customer's columns are overwritten with
                                                                                       // every value the web billing address supplied.
                                                                                       command.CommandText =
                                                                                           sUpdateNewCustQuery;

                                                                                       command.ExecuteNonQuery();

                                                                                       command.Connection.Close();
                                                                                       debug("reader()");
                                                                                   }
                                                                                   finally
                                                                                   {
                                                                                       // Closes the connection whenever a command was made,
                                                                                       // including on the early return when no account
                                                                                       // number is available.
                                                                                       if (command != null)
                                                                                           command.Connection.Close();
                                                                                   }
                                                                               });
            // An account number still empty here means none could be found or generated.
            if (sAccountNumber == string.Empty)
                return false;

                //*** load customer up into transaction -
            try
            {
                // From here on, any exception, such as one from SetCustomerByAccountNumber or the
                // ship-to work, is caught below, shown as a customer error, and ends with false.
                customer = order.SetCustomerByAccountNumber(sAccountNumber);

                //Create or locate a shipping address.
                if (XMLUtils.XMLAttribAsString(xNodeShipping, "id", "NONE") != "NONE")
                {
                    // Ship-to work is done only when the SHIP element's id attribute reads other
                    // than NONE. A customer with no ship-to addresses first gets one copied from
                    // its own Customer row and made its primary ship-to, and is reloaded so
                    // ShippingAddresses includes it. assignShippingAddress may then add the web
                    // shipping address too if it differs.
                    if (order.Customer.ShippingAddresses.Length == 0)
                    {
                        // customer.ID is an integer, and @@IDENTITY is the ID the INSERT in the
                        // same batch just created.
                        string sAddShipToQuery =
                            "INSERT INTO ShipTo (CustomerID,Name,Company,Address,Address2,City,State,Country,Zip,PhoneNumber,FaxNumber,EmailAddress)  SELECT id,FirstName+' '+LastName,Company,Address,Address2,City,State,Country,Zip,PhoneNumber,FaxNumber,EmailAddress  FROM customer WHERE customer.id=" +
                            customer.ID.
                                ToString() +
                            "; UPDATE customer SET primaryshiptoid=@@IDENTITY WHERE id=" + customer.ID.ToString();
                        DataManager.execCommand(sAddShipToQuery);
                        // Reloading by customer ID picks up the new primary ship-to before the web
                        // address is matched against ShippingAddresses.
                        order.SetCustomerByCustomerID(customer.ID);
                    }


                    // Passing true lets assignShippingAddress insert the web shipping address when
                    // none of the customer's addresses matches it.
                    assignShippingAddress(arrShippingAddress, true);
                }

            }
            catch
            {
                MessageBox.Show("Unable to set customer - check the account exists", "Customer Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

                return true;
            }

        /// <summary>
        /// Looks up a value by database column name in an array from xmlAddressToArray and returns
        /// the first match or an empty string. Email and Address1 are accepted as aliases for
        /// EmailAddress and Address, so the XML element names work too; null rows never match.
        /// </summary>
        private string getAddressElement(string[,] arrAddress, string sAddressFieldName)
        {
            //The Database's column for CountryOrRegion is 'country'
            //The user interface calls it a Country - so we simply convert it returned array from the SQLQuery

            if (sAddressFieldName == "Email")
                sAddressFieldName = "EmailAddress";
            else
                if (sAddressFieldName == "Address1")
                    sAddressFieldName = "Address";

            // The array always has 20 rows, and the scan does not stop at the first null row.
            int nLength = arrAddress.Length/2;

            for (int i = 0; i < nLength; i++)
                if (arrAddress[i, 0] == sAddressFieldName)
                    return arrAddress[i, 1];
            return string.Empty;
        }

        /// <summary>
        /// Sets the transaction's ship-to to the customer's shipping address that equals the given
        /// web address on company, both street lines, city, state, country and zip. With
        /// bCreateIfCannotMatch set and no match, it inserts the web address into ShipTo, reloads
        /// the customer and calls itself once with false, so at most one row is inserted per call.
        /// If even the new row does not compare equal, no ship-to is set.
        /// </summary>
        private void assignShippingAddress(string[,] arrShippingAddress, bool bCreateIfCannotMatch)
        {
            ITransaction _transaction = transactionManager.PosInstance.CurrentTransaction;
            IOrder salesTransaction = (IOrder) _transaction;

            // Stays -1, which no index takes, when no address matches.
            int nMatchingAddress = -1;

            // The customer's shipping addresses are tried in order, so the first equal one wins.
            for (int i = 0; i < salesTransaction.Customer.ShippingAddresses.Length; i++)
            {
                IContactInfo shippingAddress = salesTransaction.Customer.ShippingAddresses[i];

                // City is compared twice. The test is plain string equality, so a difference in
                // case or spacing counts as no match.
                if ((getAddressElement(arrShippingAddress, "City") == shippingAddress.City) &&
                    (getAddressElement(arrShippingAddress, "Company") == shippingAddress.Company) &&
                    (getAddressElement(arrShippingAddress, "Address1") == shippingAddress.StreetAddress1) &&
                    (getAddressElement(arrShippingAddress, "Address2") == shippingAddress.StreetAddress2) &&
                    (getAddressElement(arrShippingAddress, "City") == shippingAddress.City) &&
                    (getAddressElement(arrShippingAddress, "State") == shippingAddress.StateOrProvince) &&
                    (getAddressElement(arrShippingAddress, "Country") == shippingAddress.CountryOrRegion) &&
                    (getAddressElement(arrShippingAddress, "Zip") == shippingAddress.ZipOrPostalCode))
                {
                    nMatchingAddress = i;
                    break;
                }
            }

            //if user requires we add the shipping address to the Customer record if there's no matching address.
            if ((nMatchingAddress == -1) & bCreateIfCannotMatch)
            {
                DataManager.sqlConnectionProvider.EstablishSqlConnectionAndRun(connection =>
                                                                                   {
                                                                                       SqlCommand command = null;
                                                                                       try
                                                                                       {
                                                                                           debug(
                                                                                               "configureCustomer():sAddCustSQL");
                                                                                           string sAddShipToQuery =
                                                                                               "INSERT INTO ShipTo (CustomerID,Name,Company,Address,Address2,City,State,Country,Zip,PhoneNumber,FaxNumber,EmailAddress)"
                                                                                               +
                                                                                               " VALUES "
                                                                                               + " (@CustomerID, " +
                                                                                               "@Name, " +
                                                                                               "@Company, " +
                                                                                               "@Address1, " +
                                                                                               "@Address2, " +
                                                                                               "@City, " +
                                                                                               "@State, " +
                                                                                               "@Country, " +
                                                                                               "@Zip, " +
                                                                                               "@PhoneNumber, " +
                                                                                               "@FaxNumber, " +
                                                                                               "@EmailAddress)";

                                                                                           command =
                                                                                               new SqlCommand(
                                                                                                   sAddShipToQuery,
                                                                                                   connection);
                                                                                           command.Parameters.Add(
                                                                                               "@CustomerID",
                                                                                               SqlDbType.Int).Value =
                                                                                               salesTransaction.Customer
                                                                                                   .ID;
                                                                                           // The ship-to name is first and last name joined by
                                                                                           // a space, for example "Ann Lee", or a lone space
                                                                                           // when both are empty.
                                                                                           command.Parameters.Add(
                                                                                               "@Name",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "FirstName") + " " +
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "LastName");
                                                                                           command.Parameters.Add(
                                                                                               "@Company",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "Company");
                                                                                           command.Parameters.Add(
                                                                                               "@Address1",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "Address1");
                                                                                           command.Parameters.Add(
                                                                                               "@Address2",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "Address2");
                                                                                           command.Parameters.Add(
                                                                                               "@City",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "City");
                                                                                           command.Parameters.Add(
                                                                                               "@State",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "State");
                                                                                           command.Parameters.Add(
                                                                                               "@Country",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "Country");
                                                                                           command.Parameters.Add(
                                                                                               "@Zip",
                                                                                               SqlDbType.NVarChar).Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "Zip");
                                                                                           command.Parameters.Add(
                                                                                               "@PhoneNumber",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "PhoneNumber");
                                                                                           command.Parameters.Add(
                                                                                               "@FaxNumber",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "FaxNumber");
                                                                                           command.Parameters.Add(
                                                                                               "@EmailAddress",
                                                                                               SqlDbType.NVarChar).
                                                                                               Value =
                                                                                               getAddressElement(
                                                                                                   arrShippingAddress,
                                                                                                   "EmailAddress");

                                                                                           command.ExecuteNonQuery();

                                                                                           command.Connection.Close();
                                                                                           debug("reader()");
                                                                                       }
                                                                                       finally
                                                                                       {
                                                                                           if (command != null)
                                                                                               command.Connection.
                                                                                                   Close();
                                                                                       }
                                                                                   });

                // The customer is reloaded by ID so that ShippingAddresses includes the row just
                // inserted before matching again.
                salesTransaction.SetCustomerByCustomerID(salesTransaction.Customer.ID);
                // The recursive call sets the ship-to itself; in this call nMatchingAddress stays
                // -1, so the assignment below is skipped.
                assignShippingAddress(arrShippingAddress, false);
            }

            // Reached with an index only when this call's own search found a match.
            if (nMatchingAddress >= 0)
            {
                salesTransaction.Customer.ShipToAddress = salesTransaction.Customer.ShippingAddresses[nMatchingAddress];
            }
        }

        #endregion


        #endregion

        #region EVENT HANDLERS

        private void grdMain_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            btnOpenOrder_Click(sender, e);
        }

        /// <summary>
        /// Opens the order in the selected grid row. Cell 0 is the hidden id column, and the full
        /// order, including its XML, is fetched again by that ID rather than taken from the grid.
        /// Nothing happens with no selection, and the grid allows only one selected row.
        /// </summary>
        private void btnOpenOrder_Click(object sender, EventArgs e)
        {
            if (grdMain.SelectedRows.Count > 0)
            {
                int nCurrentRow = grdMain.SelectedRows[0].Index;
                int orderID = Convert.ToInt32(grdMain.Rows[nCurrentRow].Cells[0].Value);
                Order order = DataManager.getOrderById(orderID);

                openWebOrder(order);
            }
        }

        #endregion

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        private void grdMain_SelectionChanged(object sender, EventArgs e)
        {
            updateSearchText();
        }

        private void grdMain_Sorted(object sender, EventArgs e)
        {
            updateSearchText();
        }

        private void updateSearchText()
        {
            int nSearchColumn = 1;

            if (grdMain.SortedColumn != null)
                nSearchColumn = grdMain.SortedColumn.Index;
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is replaced with the null character so the text box does not handle it; the
            // reload still happens in txtSearch_KeyUp.
            if (e.KeyChar == (char) Keys.Enter)
            {
                e.KeyChar = (char) 0;
            }
        }

        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key release, including arrows and Enter, reloads the list from the database
            // with the current text and the last filter.
            retrieveOrders();
        }

        /// <summary>
        /// Flips the Options button between filter 0 and All: 0 becomes 9, and any other value,
        /// such as 2 after choosing Cancelled, becomes 0.
        /// </summary>
        private void btnToggleProcessed_ButtonClick(object sender, EventArgs e)
        {
            btnToggleProcessed.Tag = Convert.ToInt16(btnToggleProcessed.Tag) == STATUS_UNPROCESSED
                                         ? STATUS_ALL
                                         : STATUS_UNPROCESSED;

            retrieveOrders(Convert.ToInt16(btnToggleProcessed.Tag));
        }

        /// <summary>
        /// Shared by the View menu and the Filter WebOrders submenu. The clicked item's Tag string
        /// ("0", "2" or "9") is the filter passed on, and retrieveOrders then updates the View menu
        /// checks.
        /// </summary>
        private void mnuFilterWebOrders(object sender, EventArgs e)
        {
            ToolStripMenuItem tsender = (ToolStripMenuItem) sender;
            retrieveOrders(Convert.ToInt16(tsender.Tag));
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("ElriRia RALVITRO for Microsoft Dynamics POS 2009" +
                "\n\n\nFor Support, please visit http://partner.support.example/", "About RALVITRO for POS 2009");
        }

        /// <summary>
        /// A header click also sorts the grid by that column, which the next reload orders by; the
        /// setter relabels the search box after it.
        /// </summary>
        private void grdMain_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            nSearchColumn = e.ColumnIndex;
        }

        /// <summary>
        /// Writes a new status for the selected order to the Exchange table, reloads the list, and
        /// for a cancellation calls DataManager.triggerNScMail with "cancelled". The SQL is built
        /// from two integers, so choosing Set as Cancelled on order 57 runs UPDATE Exchange SET
        /// status=2 WHERE ID=57. The mail call comes after the reload and uses the ID read
        /// beforehand.
        /// </summary>
        private void setWebOrderStatus(int nStatusID)
        {
            if (grdMain.RowCount > 0)
                if (grdMain.SelectedRows.Count > 0)
                {
                    debug("setWebOrderStatus(" + nStatusID.ToString() + ") begins..");
                    DataGridViewRow row = grdMain.SelectedRows[0];
                    // The ID comes from the hidden first column of the selected row.
                    int webOrderId = Convert.ToInt32(row.Cells["ID"].Value);

                    debug("setWebOrderStatus(" + nStatusID.ToString() + ") with order ID: " + webOrderId.ToString() +
                          " ..");

                    DataManager.execCommand("UPDATE Exchange SET status=" + nStatusID.ToString() +
                                            " WHERE ID=" + webOrderId);

                    debug("Doing retreieveOrders...");
                    retrieveOrders();
                    debug("Did retreieveOrders.");

                    if (nStatusID == STATUS_CANCELLED)
                    {
                        DataManager.triggerNScMail(webOrderId, "cancelled", "", "");
                    }
                }
        }

        private void mnuSetWebOrderStatus(object sender, EventArgs e)
        {
            // The item's Tag string is the status: "1" processed, "0" unprocessed, "2" cancelled.
            setWebOrderStatus(Convert.ToInt16(((ToolStripMenuItem) sender).Tag));
        }

        private void setWebOrderStatusToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void btnToggleProcessed_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A double click on any cell, or on a header, opens whatever row is selected. Passing null
        /// is harmless because btnOpenOrder_Click does not read its arguments.
        /// </summary>
        private void grdMain_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            //Normal-Row Double Click should also open the web order
            btnOpenOrder_Click(sender, null); //same thing as 'open order'
        }

        private void grdMain_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void frmOrderList_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs the packing-list helper for the selected order, with the order ID as its only
        /// argument, and blocks this form until the helper exits. TopMost is dropped during the run
        /// so the helper can come to the front, and is set to true afterwards whatever its earlier
        /// value.
        /// </summary>
        private void btnPrintPackingList_Click(object sender, EventArgs e)
        {
            if (grdMain.SelectedRows.Count > 0)
            {
                int nCurrentRow = grdMain.SelectedRows[0].Index;
                int orderID = Convert.ToInt32(grdMain.Rows[nCurrentRow].Cells[0].Value);
                var psi = new ProcessStartInfo();
                psi.Arguments = orderID.ToString();
                psi.FileName = getHelperExecutablePath();
                TopMost = false;
                using (var process = Process.Start(psi))
                {
                    // WaitForExit holds the UI thread, so the list does not respond while the
                    // helper is open.
                    process.WaitForExit();
                }
                TopMost = true;
            }
        }

        /// <summary>
        /// Builds the helper's path under the 32-bit Program Files folder and uses it when the file
        /// is there; otherwise it returns the same path under ProgramFiles without checking it.
        /// Where ProgramFiles(x86) is not set, the first path is just the subfolder path, and the
        /// fallback is taken when no file exists there.
        /// </summary>
        static string getHelperExecutablePath()
        {
            string x86HelperPath;
            string helperExe = "PrintPicklist.exe";
            var subDirectory = "\\Microsoft Dynamics - Point of Sale\\Addins\\ElriRia-RALVITRO4POS\\" + helperExe;
            x86HelperPath = Environment.GetEnvironmentVariable("ProgramFiles(x86)") + subDirectory;
            if (System.IO.File.Exists(x86HelperPath))
            {
                return x86HelperPath;
            }
            return Environment.GetEnvironmentVariable("ProgramFiles") + subDirectory;
        }
    }
}
