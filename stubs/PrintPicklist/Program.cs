// Stand-in for the packing-list helper that the add-in starts with an order's ID: it reads that
// order's Exchange row and prints its pick list, each item's code, description and quantity.
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Xml;

namespace PrintPicklist
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int orderId;
            if (args.Length != 1 || !int.TryParse(args[0], out orderId))
            {
                Console.Error.WriteLine("Usage: PrintPicklist <order ID>");
                return 2;
            }

            string xml = null, orderNumber = null;
            using (var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["Store"].ConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT Comment, Data FROM Exchange WHERE ID=@ID", connection);
                command.Parameters.Add("@ID", SqlDbType.Int).Value = orderId;
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        orderNumber = Convert.ToString(reader["Comment"]);
                        xml = Convert.ToString(reader["Data"]);
                    }
                }
            }
            if (xml == null)
            {
                Console.Error.WriteLine("No web order with ID " + orderId);
                return 1;
            }

            var document = new XmlDocument();
            document.LoadXml(xml);
            Console.WriteLine("Pick list for web order " + orderNumber + " (ID " + orderId + ")");
            foreach (XmlNode item in document.DocumentElement.SelectNodes("Item"))
            {
                Console.WriteLine("{0,-12} {1,-30} {2,5}",
                    item.SelectSingleNode("Code")?.InnerText,
                    item.SelectSingleNode("Description")?.InnerText,
                    item.SelectSingleNode("Quantity")?.InnerText);
            }
            return 0;
        }
    }
}
