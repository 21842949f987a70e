/*
 * Builds the one function menu this add-in offers: a menu keyed "Tasks" holding a single "Get Web
 * Orders" button.
 */
using System;
using System.Collections.Generic;
using System.AddIn;

using Microsoft.Rms.AddInViews;
using Microsoft.Rms.AddInViews.UIExtension;


namespace elriria.ecommerce.pos2009.ralvitro
{
    [AddIn("ElriRia Get Web Orders FunctionMenu", Version = "1.0.0.0")]
    public class FunctionMenuProvider : IFunctionMenuProvider
    {
        private IFunctionMenu[] functionMenu;
        
        /// <summary>
        /// The menu is built per provider instance, and POSAddIn.QueryInterface creates a new
        /// provider on each request, so each request gets its own array.
        /// </summary>
        public FunctionMenuProvider()
        {
            this.functionMenu = new IFunctionMenu[1];

            List<IFunctionMenuButton> buttons;

            buttons = new List<IFunctionMenuButton>();
            buttons.Add(new FunctionMenuButton("Get Web Orders"));

            this.functionMenu[0] =new FunctionMenu("Tasks", buttons.ToArray());
        }

        public IFunctionMenu[] GetFunctionMenus()
        {
            return functionMenu;
        }
    }
}
