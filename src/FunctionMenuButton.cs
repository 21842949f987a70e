using Microsoft.Rms.AddInViews.UIExtension;

namespace elriria.ecommerce.pos2009.ralvitro
{
    /// <summary>
    /// The button of the function menu; running it opens the Get Web Orders list.
    /// </summary>
    class FunctionMenuButton : IFunctionMenuButton
    {
        private string caption;

        public FunctionMenuButton(string caption)
        {
            this.caption = caption;
        }

        public string Caption
        {
            get { return this.caption; }
        }

        public void Execute()
        {
            POSAddIn.showGetWebOrders();
        }
    }
}
