/*
 * Field-only holder for one item line and its pricing details, with no logic; quantity is a double
 * while price is a decimal.
 */
using System;

namespace elriria.ecommerce.pos2009.ralvitro
{
    //---------------------------------------------------------------------------
    public class posItem
    {
        public string itemLookupCode = String.Empty;
        public int itemId = 0;
        public string description = String.Empty;
        public double quantity = 0;
        public decimal price = 0;
        public string comment = String.Empty;
        public string discountCode = String.Empty;

    }

}
