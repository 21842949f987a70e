// Stand-in for SQL Server, which can't be had here: a console program that serves the store
// database to SqlClient over TDS on 127.0.0.1, keeping the data in SQLite.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = Convert.ToInt32(ConfigurationManager.AppSettings["Port"]);
            string file = ConfigurationManager.AppSettings["DatabaseFile"];
            if (!Path.IsPathRooted(file))
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);

            using (var server = new TdsServer(port, file))
            {
                server.Start();
                Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + server.Port + ", database " + file);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
