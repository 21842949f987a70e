// Stand-in for the POS host program: the application that an add-in is attached to. It hands
// out its instance (the current sale and the cashier), its events and its connection provider,
// finds and attaches add-ins, and posts or voids the sale.
using System;
using System.AddIn;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using Microsoft.Rms.AddInViews;
using Microsoft.Rms.AddInViews.Business;
using Microsoft.Rms.AddInViews.Core;
using Microsoft.Rms.AddInViews.Database;
using Microsoft.Rms.AddInViews.Events;
using Microsoft.Rms.AddInViews.ServiceModel;

namespace PosStandIn
{
    public class PosApplication : IPosApplication, IPosInstance, IPosEvents, ISqlConnectionProvider, IEmployee
    {
        private readonly string connectionString;
        private readonly List<IPosAddIn> addIns = new List<IPosAddIn>();

        public PosApplication(string connectionString, string cashierFirstName, string cashierLastName)
        {
            this.connectionString = connectionString;
            FirstName = cashierFirstName;
            LastName = cashierLastName;
            int lastReceipt = 0;
            EstablishSqlConnectionAndRun(connection =>
            {
                object max = new SqlCommand("SELECT MAX(ReceiptNumber) FROM [Transaction]", connection).ExecuteScalar();
                if (max != null && max != DBNull.Value)
                    lastReceipt = Convert.ToInt32(max);
            });
            Sale = new Sale(this, lastReceipt + 1);
        }

        public event EventHandler<PaymentTenderBegunEventArgs> PaymentTenderBegun;
        public event EventHandler<PaymentTenderEndedEventArgs> PaymentTenderEnded;
        public event EventHandler<TransactionPostedEventArgs> TransactionPosted;

        /// <summary>Raised by RefreshUI, so that the window draws the sale again.</summary>
        public event EventHandler Refreshed;

        public Sale Sale { get; private set; }

        public IList<IPosAddIn> AddIns
        {
            get { return addIns; }
        }

        public ITransaction CurrentTransaction
        {
            get { return Sale; }
        }

        public IEmployee Employee
        {
            get { return this; }
        }

        public string FirstName { get; private set; }
        public string LastName { get; private set; }

        public T QueryInterface<T>() where T : class
        {
            return this as T;
        }

        public void RefreshUI()
        {
            if (Refreshed != null)
                Refreshed(this, EventArgs.Empty);
        }

        public void EstablishSqlConnectionAndRun(Action<SqlConnection> action)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                action(connection);
            }
        }

        /// <summary>Creates each class of the assembly marked [AddIn] that implements IPosAddIn, and attaches it.</summary>
        public void LoadAddIns(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(IPosAddIn).IsAssignableFrom(type) || !type.IsDefined(typeof(AddInAttribute), false))
                    continue;
                var addIn = (IPosAddIn)Activator.CreateInstance(type);
                addIn.SetPosApplication(this);
                addIns.Add(addIn);
            }
        }

        /// <summary>Writes the sale's [Transaction] row, tells the add-ins, and starts the next sale.</summary>
        public void Post()
        {
            Sale posted = Sale;
            EstablishSqlConnectionAndRun(connection =>
            {
                var command = new SqlCommand("INSERT INTO [Transaction] (ReceiptNumber, CustomerID) VALUES (@ReceiptNumber, @CustomerID)", connection);
                command.Parameters.AddWithValue("@ReceiptNumber", posted.ReceiptNumber);
                command.Parameters.AddWithValue("@CustomerID", posted.Customer == null ? 0 : posted.Customer.ID);
                command.ExecuteNonQuery();
            });
            Sale = new Sale(this, posted.ReceiptNumber + 1);
            if (TransactionPosted != null)
                TransactionPosted(this, new TransactionPostedEventArgs(posted));
            RefreshUI();
        }

        /// <summary>Tells the add-ins of a voided sale and starts a new one.</summary>
        public void Void()
        {
            var voided = new AbortedSale(Sale);
            Sale = new Sale(this, Sale.ReceiptNumber);
            if (TransactionPosted != null)
                TransactionPosted(this, new TransactionPostedEventArgs(voided));
            RefreshUI();
        }
    }
}
