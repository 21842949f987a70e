/*
 * Asks the host for its SQL connection provider on each call and returns null if
 * POSAddIn.PosApplication is not yet set; nothing is cached.
 */
using Microsoft.Rms.AddInViews.Database;


namespace elriria.ecommerce.pos2009.ralvitro
{
    public class SqlConnectionConsumer
    {

        private static ISqlConnectionProvider _sqlConnectionProvider
        {
            get
            {
                if (POSAddIn.PosApplication == null) return null;
                return POSAddIn.PosApplication.QueryInterface<ISqlConnectionProvider>();
            }
        }


        public static ISqlConnectionProvider GetConnectionProvider()
        {
            return _sqlConnectionProvider;
        }


    }
}
