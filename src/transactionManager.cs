namespace elriria.ecommerce.pos2009.ralvitro {
    using System;
    
    using Microsoft.Rms.AddInViews.Core;
    using Microsoft.Rms.AddInViews.Business;
    using System.Windows.Forms;
    

/// <summary>
/// Holds a single shared pos instance and web order id for the whole add-in.
/// </summary>
public static class transactionManager
{

    //Save a copy of the pos instance, we'll need it later
    private static IPosInstance posInstance = null;

    // the order that this order transaction relates to on the web
    public static int WebOrderId;

    public static IPosInstance PosInstance
    {
        get { return posInstance; }
        set { posInstance = value; }
    }

    public static void initializeTransaction()
    {
        // Throws if no pos instance has been set or the current transaction is not an order; every
        // method below depends on PosInstance being assigned first.
        IOrder transaction = (IOrder)PosInstance.CurrentTransaction;

        //remove the customer
        transaction.RemoveCustomer();

        //remove the shipping
        transaction.RemoveShippingCharge();

        // Always removes index 0 until the collection is empty, so items are never skipped as the
        // list shrinks during the loop.
        while (transaction.OrderItemCharges.Count > 0)
        {
            transaction.OrderItemCharges.RemoveCharge(transaction.OrderItemCharges[0]);
        }    
    }
    

    public static void BalanceTenders()
    {
        try
        {
        }
        catch (System.Exception ex)
        {
            System.Windows.Forms.MessageBox.Show("Sorry, something went wrong when attempting to balance the transaction totals! " + ex.Message, "Error performing tender balance");
        }
    }

    //this routine adds an item to the pos cart 
    public static void AddItem(posItem item)
    {
        //get the pos transaction 
        ITransaction t = PosInstance.CurrentTransaction;

        try
        {
            IOrder order = (IOrder)t;

            //create the item in the pos cart
            IOrderItemCharge ic = order.OrderItemCharges.AddNew(item.itemLookupCode);
            ic.Description = item.description;
            
            //make the comment 
            if (item.comment != string.Empty)
            {
                ic.Comment = item.comment;
            }
            else if (item.discountCode != string.Empty)
            {
                ic.Comment = "Discount: " + item.discountCode;
            }

            //set the price per unit 
            ic.Due.ChargePerUnit = item.price;

            // Only raises quantities: when the line already holds at least the requested amount
            // (due plus on-order), nothing changes, so reloading an order never lowers or
            // duplicates a line.
            if (ic.Due.Quantity + ic.OnOrder.Quantity < item.quantity)
            {
                // A positive on-order quantity marks a line that already belongs to a delivery, so
                // the request is written to the on-order side instead of due.
                if (ic.OnOrder.Quantity > 0) //we are working with an existing delivery
                {
                    //the onorder is the quantity we already added so remove it from the quantity or it will double up
                    item.quantity = item.quantity - ic.Due.Quantity;
                    ic.OnOrder.Quantity = item.quantity;
                }
                else
                { //otherwise we are working with a new delivery
                    ic.Due.Quantity = item.quantity;
                }
            }

        }//if there is an issue with this item
        catch
        {
            // Any failure while building the line, not only a failed lookup, ends up here, and the
            // UI is still refreshed afterwards.
            MessageBox.Show("Unable to find item : " + item.itemLookupCode + " - " + item.description, "Could not find item");
        }

        //refresh the pos ui 
        PosInstance.RefreshUI();
    }

    // puts a comment on the transaction
    public static void setTransactionComment(string sComment)
    {
        ITransaction t = PosInstance.CurrentTransaction;

        t.Comment = sComment;
    }

    // puts a reference number on the transaction
    public static void setReferenceNumber(string sReferenceNumber)
    {
        ITransaction t = PosInstance.CurrentTransaction;

        t.ReferenceNumber = sReferenceNumber;
    }

    //adds postage and packing on a transaction
    public static void AddShippingCharge(decimal amount, string notes)
    {
        IOrder t = (IOrder)PosInstance.CurrentTransaction;

        t.CreateShippingCharge(amount, notes);
    }

    //adds account payment on a transaction
    public static void AddAccountPayment(decimal amount)
    {
        //downcast to sales 
        ISales t = (ISales)PosInstance.CurrentTransaction;

        //create a payment 
        t.AccountPaymentCharges.AddNew(amount);

        PosInstance.RefreshUI();
    }

    //adds voucher
    public static void IssueVoucher(string voucherNumber)
    {
        ISales t = (ISales)PosInstance.CurrentTransaction;

        // The same transaction is cast to an order here, so it must implement both sales and order
        // views.
        ((IOrder)t).VoucherCharges.AddNew(voucherNumber);

        PosInstance.RefreshUI();
    }
    
}
}
