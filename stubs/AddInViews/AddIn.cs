// Stand-in for the POS host's add-in API (Microsoft.Rms.AddInViews): only the types and members
// that the add-in uses. The host program itself is not rebuilt.
namespace Microsoft.Rms.AddInViews
{
    /// <summary>Marks the views that an add-in hands to its host.</summary>
    public interface IHostToAddInView
    {
    }

    /// <summary>What the host finds, creates and attaches.</summary>
    public interface IPosAddIn
    {
        T QueryInterface<T>() where T : class, IHostToAddInView;
        void SetPosApplication(ServiceModel.IPosApplication posApplication);
    }
}

namespace Microsoft.Rms.AddInViews.ServiceModel
{
    /// <summary>The host application; it hands out its instance, events and connection provider.</summary>
    public interface IPosApplication
    {
        T QueryInterface<T>() where T : class;
    }
}

namespace Microsoft.Rms.AddInViews.Utilities
{
    /// <summary>Tasks an add-in may expose through the newer API.</summary>
    public interface IExposedTasks : IHostToAddInView
    {
    }
}

namespace Microsoft.Rms.AddInViews.Database
{
    using System;
    using System.Data.SqlClient;

    /// <summary>Runs an action on a connection to the store database.</summary>
    public interface ISqlConnectionProvider
    {
        void EstablishSqlConnectionAndRun(Action<SqlConnection> action);
    }
}

namespace Microsoft.Rms.AddInViews.Core
{
    /// <summary>The cashier signed in.</summary>
    public interface IEmployee
    {
        string FirstName { get; }
        string LastName { get; }
    }
}

namespace Microsoft.Rms.AddInViews.UIExtension
{
    /// <summary>A button that the host shows in its function menu.</summary>
    public interface IFunctionMenuButton
    {
        string Caption { get; }
        void Execute();
    }

    public interface IFunctionMenu
    {
        string Key { get; }
        IFunctionMenuButton[] Buttons { get; }
    }

    public interface IFunctionMenuProvider : IHostToAddInView
    {
        IFunctionMenu[] GetFunctionMenus();
    }
}

namespace Microsoft.Rms.AddInViews.Events
{
    using System;
    using Microsoft.Rms.AddInViews.Business;

    public interface IPosEvents
    {
        event EventHandler<PaymentTenderBegunEventArgs> PaymentTenderBegun;
        event EventHandler<PaymentTenderEndedEventArgs> PaymentTenderEnded;
        event EventHandler<TransactionPostedEventArgs> TransactionPosted;
    }

    public class PaymentTenderBegunEventArgs : EventArgs
    {
    }

    public class PaymentTenderEndedEventArgs : EventArgs
    {
    }

    public class TransactionPostedEventArgs : EventArgs
    {
        public TransactionPostedEventArgs(ITransaction transaction)
        {
            Transaction = transaction;
        }

        public ITransaction Transaction { get; private set; }
    }
}
