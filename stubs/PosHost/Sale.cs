// Stand-in for the POS host program: the current sale and its parts, kept on the store database
// as far as the add-in relies on them (customers, ship-tos and items are read from it).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.Rms.AddInViews.Business;
using Microsoft.Rms.AddInViews.Core;
using Microsoft.Rms.AddInViews.Database;
using Microsoft.Rms.AddInViews.Infrastructure;

namespace PosStandIn
{
    public class Sale : IOrder, ISales
    {
        private readonly ISqlConnectionProvider database;

        public Sale(ISqlConnectionProvider database, int receiptNumber)
        {
            this.database = database;
            ReceiptNumber = receiptNumber;
            Items = new ItemCharges(database);
            Vouchers = new VoucherCharges();
            AccountPayments = new AccountPaymentCharges();
        }

        public string Comment { get; set; }
        public string ReferenceNumber { get; set; }
        public int ReceiptNumber { get; private set; }
        public Customer Customer { get; private set; }
        public ShippingCharge ShippingCharge { get; private set; }
        public ItemCharges Items { get; private set; }
        public VoucherCharges Vouchers { get; private set; }
        public AccountPaymentCharges AccountPayments { get; private set; }

        ICustomer IOrder.Customer { get { return Customer; } }
        IShippingCharge IOrder.ShippingCharge { get { return ShippingCharge; } }
        IOrderItemChargeCollection IOrder.OrderItemCharges { get { return Items; } }
        IVoucherChargeCollection IOrder.VoucherCharges { get { return Vouchers; } }
        IAccountPaymentChargeCollection ISales.AccountPaymentCharges { get { return AccountPayments; } }

        /// <summary>Loads the customer with this account; throws when there is none.</summary>
        public ICustomer SetCustomerByAccountNumber(string accountNumber)
        {
            return Customer = LoadCustomer("AccountNumber", accountNumber);
        }

        public ICustomer SetCustomerByCustomerID(int customerID)
        {
            return Customer = LoadCustomer("ID", customerID);
        }

        public void RemoveCustomer()
        {
            Customer = null;
        }

        public void CreateShippingCharge(decimal amount, string notes)
        {
            ShippingCharge = new ShippingCharge { Amount = amount, Description = notes };
        }

        public void RemoveShippingCharge()
        {
            ShippingCharge = null;
        }

        private Customer LoadCustomer(string column, object value)
        {
            Customer customer = null;
            database.EstablishSqlConnectionAndRun(connection =>
            {
                var command = new SqlCommand("SELECT ID, AccountNumber, FirstName, LastName, Company, Address, Address2, City, State, Zip, Country, EmailAddress FROM Customer WHERE " + column + "=@Value", connection);
                command.Parameters.AddWithValue("@Value", value);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        throw new InvalidOperationException("No customer with " + column + " " + value);
                    customer = new Customer
                    {
                        ID = Convert.ToInt32(reader["ID"]),
                        AccountNumber = Convert.ToString(reader["AccountNumber"]),
                        FirstName = Convert.ToString(reader["FirstName"]),
                        LastName = Convert.ToString(reader["LastName"]),
                        Primary = ContactInfo.Read(reader, (reader["FirstName"] + " " + reader["LastName"]).Trim())
                    };
                }

                var shipTos = new List<IContactInfo>();
                command = new SqlCommand("SELECT ID, Name, Company, Address, Address2, City, State, Zip, Country, EmailAddress FROM ShipTo WHERE CustomerID=@ID ORDER BY ID", connection);
                command.Parameters.AddWithValue("@ID", customer.ID);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        shipTos.Add(ContactInfo.Read(reader, Convert.ToString(reader["Name"])));
                }
                customer.ShippingAddresses = shipTos.ToArray();
            });
            return customer;
        }
    }

    /// <summary>A sale that was voided.</summary>
    public class AbortedSale : IAbortedTransaction
    {
        public AbortedSale(Sale sale)
        {
            Comment = sale.Comment;
            ReferenceNumber = sale.ReferenceNumber;
            ReceiptNumber = sale.ReceiptNumber;
        }

        public string Comment { get; set; }
        public string ReferenceNumber { get; set; }
        public int ReceiptNumber { get; private set; }
    }

    public class Customer : ICustomer
    {
        public int ID { get; set; }
        public string AccountNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public IContactInfo Primary { get; set; }
        public IContactInfo[] ShippingAddresses { get; set; }
        public IContactInfo ShipToAddress { get; set; }
    }

    public class ContactInfo : IContactInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public string StreetAddress1 { get; set; }
        public string StreetAddress2 { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string CountryOrRegion { get; set; }
        public string ZipOrPostalCode { get; set; }
        public string Email { get; set; }

        /// <summary>The address of a Customer or ShipTo row.</summary>
        internal static ContactInfo Read(SqlDataReader reader, string name)
        {
            return new ContactInfo
            {
                ID = Convert.ToInt32(reader["ID"]),
                Name = name,
                Company = Convert.ToString(reader["Company"]),
                StreetAddress1 = Convert.ToString(reader["Address"]),
                StreetAddress2 = Convert.ToString(reader["Address2"]),
                City = Convert.ToString(reader["City"]),
                StateOrProvince = Convert.ToString(reader["State"]),
                CountryOrRegion = Convert.ToString(reader["Country"]),
                ZipOrPostalCode = Convert.ToString(reader["Zip"]),
                Email = Convert.ToString(reader["EmailAddress"])
            };
        }
    }

    public class ShippingCharge : IShippingCharge
    {
        public decimal Amount { get; set; }
        public string Description { get; set; }
    }

    public class ChargeQuantity : IChargeQuantity
    {
        public decimal ChargePerUnit { get; set; }
        public double Quantity { get; set; }
    }

    public class ItemCharge : IOrderItemCharge
    {
        public ItemCharge()
        {
            Due = new ChargeQuantity();
            OnOrder = new ChargeQuantity();
        }

        public string ItemLookupCode { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
        public IChargeQuantity Due { get; private set; }
        public IChargeQuantity OnOrder { get; private set; }
    }

    /// <summary>The item lines; a new line takes its description and price from Item.</summary>
    public class ItemCharges : List<ItemCharge>, IOrderItemChargeCollection
    {
        private readonly ISqlConnectionProvider database;

        public ItemCharges(ISqlConnectionProvider database)
        {
            this.database = database;
        }

        IOrderItemCharge IOrderItemChargeCollection.this[int index]
        {
            get { return this[index]; }
        }

        public IOrderItemCharge AddNew(string itemLookupCode)
        {
            ItemCharge line = null;
            database.EstablishSqlConnectionAndRun(connection =>
            {
                var command = new SqlCommand("SELECT ItemLookupCode, Description, Price FROM Item WHERE ItemLookupCode=@Code", connection);
                command.Parameters.AddWithValue("@Code", itemLookupCode);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        throw new InvalidOperationException("No item " + itemLookupCode);
                    line = new ItemCharge { ItemLookupCode = Convert.ToString(reader["ItemLookupCode"]), Description = Convert.ToString(reader["Description"]) };
                    line.Due.ChargePerUnit = Convert.ToDecimal(reader["Price"]);
                    line.Due.Quantity = 1;
                }
            });
            Add(line);
            return line;
        }

        public void RemoveCharge(IOrderItemCharge charge)
        {
            Remove((ItemCharge)charge);
        }
    }

    public class AccountPaymentCharges : List<AccountPaymentCharge>, IAccountPaymentChargeCollection
    {
        public IAccountPaymentCharge AddNew(decimal amount)
        {
            var charge = new AccountPaymentCharge { Amount = amount };
            Add(charge);
            return charge;
        }
    }

    public class VoucherCharges : List<VoucherCharge>, IVoucherChargeCollection
    {
        public IVoucherCharge AddNew(string voucherNumber)
        {
            var charge = new VoucherCharge { Number = voucherNumber };
            Add(charge);
            return charge;
        }
    }

    public class AccountPaymentCharge : IAccountPaymentCharge
    {
        public decimal Amount { get; set; }
    }

    public class VoucherCharge : IVoucherCharge
    {
        public string Number { get; set; }
    }
}
