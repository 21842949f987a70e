/*
 * Holds one web order as DataManager reads it: the Exchange row's ID, time, Comment and XML, plus
 * joined name, source and status label.
 */
using System;
using System.Xml.XPath;

namespace elriria.ecommerce.pos2009.ralvitro
{    //---------------------------------------------------------------------------
    public class Order
    {
        public string orderNumber = String.Empty;
        public DateTime orderDate = DateTime.Parse("2 Jan 2007");
        public string customerName = String.Empty;

        public string xml = String.Empty;
        public string status = String.Empty;
        public string sourceDomain = String.Empty;

        public Int32 ID = 0;
    }
}
