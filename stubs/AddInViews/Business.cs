// Stand-in for the POS host's add-in API: the sale and its parts, as the add-in uses them.
namespace Microsoft.Rms.AddInViews.Business
{
    using Microsoft.Rms.AddInViews.Core;
    using Microsoft.Rms.AddInViews.Infrastructure;

    public interface IPosInstance
    {
        ITransaction CurrentTransaction { get; }
        IEmployee Employee { get; }
        void RefreshUI();
    }

    public interface ITransaction
    {
        string Comment { get; set; }
        string ReferenceNumber { get; set; }
        int ReceiptNumber { get; }
    }

    /// <summary>A sale that was voided instead of posted.</summary>
    public interface IAbortedTransaction : ITransaction
    {
    }

    public interface IOrder : ITransaction
    {
        ICustomer Customer { get; }
        IShippingCharge ShippingCharge { get; }
        IOrderItemChargeCollection OrderItemCharges { get; }
        IVoucherChargeCollection VoucherCharges { get; }
        ICustomer SetCustomerByAccountNumber(string accountNumber);
        ICustomer SetCustomerByCustomerID(int customerID);
        void RemoveCustomer();
        void CreateShippingCharge(decimal amount, string notes);
        void RemoveShippingCharge();
    }

    public interface ISales : ITransaction
    {
        IAccountPaymentChargeCollection AccountPaymentCharges { get; }
    }

    public interface ICustomer
    {
        int ID { get; }
        IContactInfo Primary { get; }
        IContactInfo[] ShippingAddresses { get; }
        IContactInfo ShipToAddress { get; set; }
    }

    public interface IContactInfo
    {
        string Company { get; }
        string StreetAddress1 { get; }
        string StreetAddress2 { get; }
        string City { get; }
        string StateOrProvince { get; }
        string CountryOrRegion { get; }
        string ZipOrPostalCode { get; }
        string Email { get; }
    }

    public interface IShippingCharge
    {
        string Description { get; }
    }

    public interface IChargeQuantity
    {
        decimal ChargePerUnit { get; set; }
        double Quantity { get; set; }
    }

    public interface IOrderItemCharge
    {
        string Description { get; set; }
        string Comment { get; set; }
        IChargeQuantity Due { get; }
        IChargeQuantity OnOrder { get; }
    }
}

namespace Microsoft.Rms.AddInViews.Core
{
    public interface IAccountPaymentCharge
    {
    }

    public interface IVoucherCharge
    {
    }
}

namespace Microsoft.Rms.AddInViews.Infrastructure
{
    using Microsoft.Rms.AddInViews.Business;
    using Microsoft.Rms.AddInViews.Core;

    public interface IOrderItemChargeCollection
    {
        int Count { get; }
        IOrderItemCharge this[int index] { get; }
        IOrderItemCharge AddNew(string itemLookupCode);
        void RemoveCharge(IOrderItemCharge charge);
    }

    public interface IAccountPaymentChargeCollection
    {
        IAccountPaymentCharge AddNew(decimal amount);
    }

    public interface IVoucherChargeCollection
    {
        IVoucherCharge AddNew(string voucherNumber);
    }
}
