/*
 * Entry point the POS host loads. SetPosApplication keeps the host, its events and the SQL
 * connection provider in static properties, subscribes to the tender and posting events, and opens
 * an optional debug log. showGetWebOrders has DataManager parse new web orders, then opens the
 * order list. When a transaction posts, a matching current web order is closed and the current
 * order is cleared.
 */
using System;
using System.Windows.Forms;
using System.AddIn;
using System.IO;
using Microsoft.Rms.AddInViews.ServiceModel;
using Microsoft.Rms.AddInViews;
using Microsoft.Rms.AddInViews.UIExtension;
using Microsoft.Rms.AddInViews.Business;
using Microsoft.Rms.AddInViews.Events;
using Microsoft.Rms.AddInViews.Utilities;

namespace elriria.ecommerce.pos2009.ralvitro
{
    [AddIn("ElriRia Get Web Orders", Version = "1.0.0.2015")]
    public class POSAddIn : IPosAddIn
    {
        /// <summary>
        /// Static so other classes such as SqlConnectionConsumer can reach the host; it is null
        /// until SetPosApplication runs.
        /// </summary>
        public static IPosApplication PosApplication { get; private set; }
        private static StreamWriter log_file { get; set; }

        // Debug message written to console
        // Debug message box o.while debug flag is higher than value
        public static int debug_level { get; private set; }
        public static IPosEvents PosEvents { get; set; }

        
        public static void debug(string msg)
        {
            DebugMessage(msg);
        }


        //=================================================================================================
        #region DebugMessage
        public static void DebugMessage(string msg)
        {
            Console.WriteLine(msg);
            // With debug_level above 1000, each message also blocks in a message box until it is
            // dismissed.
            if (debug_level > 1000)
                MessageBox.Show(msg, "ElriRia RALVITRO Debug message");
            // log_file stays null unless the log file already existed when SetPosApplication ran.
            if (log_file != null)
            {
                log_file.WriteLine("[" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + "] " + msg);
                log_file.Flush();
            }
            #endregion DebugMessage
        }

        public static void throwError(string sErrorMessage)
        {
            MessageBox.Show("ElriRia RALVITRO Error: " + sErrorMessage);
        }



        public static void showGetWebOrders()
        {
            // Parsing happens first. The form is then shown modeless with Show, so this method
            // returns while the form stays open.
            DataManager.parseNewWebOrders();
            frmOrderList f = new frmOrderList();
            f.MaximizeBox = false;
            f.TopMost = true;
            f.MinimizeBox = false;
            f.FormBorderStyle = FormBorderStyle.FixedDialog;

            f.Show();
        }



        private void PosAddIn_TransactionInitialized(ITransaction obj)
        {
        }

        #region TransactionPostedHandler

        private void PaymentTenderEndedHandler(object sender, PaymentTenderEndedEventArgs arg)
        {

        }
        private void PaymentTenderBegunHandler(object sender, PaymentTenderBegunEventArgs arg)
        {

        }

        private void TransactionPostedHandler(object sender, TransactionPostedEventArgs arg)
        {
            try
            {
                if (DataManager.CurrentWebOrder != null)
                {
                    ITransaction T = arg.Transaction;

                    // Aborted transactions are skipped, but the finally block still clears the
                    // current web order.
                    if (T is IAbortedTransaction == false)
                    {
                        IOrder O = (IOrder)T;

                        // The posted reference number must equal the web order's number; a
                        // different sale does not close it.
                        if (T.ReferenceNumber == DataManager.CurrentWebOrder.orderNumber)
                        {
                            DebugMessage("WebOrder ID: " + DataManager.CurrentWebOrder.ID);
                            DataManager.closeCurrentWebOrder(T);
                        }
                    }
                }
            }
            finally
            {
                // Runs on every posting, matched or not, so a current web order is tied only to
                // the next posted transaction.
                DataManager.CurrentWebOrder = null;
            }
        }

        #endregion
        /// <summary>
        /// Returns a new FunctionMenuProvider when the host asks for IFunctionMenuProvider, and
        /// null for every other type, IExposedTasks included.
        /// </summary>
        public T QueryInterface<T>() where T : class, IHostToAddInView
        {
            // Check what type has been requested by the POS
            if (typeof(T).Equals(typeof(IFunctionMenuProvider)))
            {
                return new FunctionMenuProvider() as T;
            }
            else if (typeof(T).Equals(typeof(IExposedTasks)))
            {
                // We are still using the old API with IsXxxExposed and GetXxxText, so we make
                // certain we don't return anything here. Please read the API changes docs for
                // details on the change
            }
            return null;
        }


        void IPosAddIn.SetPosApplication(IPosApplication posApplication)
        {
            POSAddIn.PosApplication = posApplication;
            IPosInstance posInstance = PosApplication.QueryInterface<IPosInstance>();
            POSAddIn.PosEvents = posApplication.QueryInterface<IPosEvents>();
            transactionManager.PosInstance = posInstance;
            // PosApplication must already be assigned here, because SqlConnectionConsumer reads it
            // and returns null when it is unset.
            DataManager.ConnectionProvider = SqlConnectionConsumer.GetConnectionProvider();

            POSAddIn.PosEvents.PaymentTenderBegun += new EventHandler<PaymentTenderBegunEventArgs>(PaymentTenderBegunHandler);
            POSAddIn.PosEvents.PaymentTenderEnded += new EventHandler<PaymentTenderEndedEventArgs>(PaymentTenderEndedHandler);
            POSAddIn.PosEvents.TransactionPosted += new EventHandler<TransactionPostedEventArgs>(TransactionPostedHandler);

            log_file = null;
            // The file is appended to only if it already exists on the desktop; it is never
            // created here.
            string debugLogPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\RALVITRO4POS Debug.log";
            try
            {
                if (File.Exists(debugLogPath))
                {
                    log_file = File.AppendText(debugLogPath);
                }
            }
            catch (Exception)
            {
                // A failure opening the log leaves logging off instead of stopping add-in setup.
                log_file = null;
            }
       


        }
    }
}
