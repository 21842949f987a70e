/*
 * Read-only holder pairing a menu key with its button array for the POS host; the array passed in
 * is stored and returned as is.
 */
using System.Windows.Forms;

using Microsoft.Rms.AddInViews.Infrastructure;
using Microsoft.Rms.AddInViews.UIExtension;

namespace elriria.ecommerce.pos2009.ralvitro
{
    class FunctionMenu : IFunctionMenu
    {
        private string key;
        private IFunctionMenuButton[] buttons;

        public FunctionMenu(string key, IFunctionMenuButton[] buttons)
        {
            this.key = key;
            this.buttons = buttons;
        }

        public IFunctionMenuButton[] Buttons
        {
            get { return this.buttons; }
        }

        public string Key
        {
            get { return this.key; }
        }
    }
}
