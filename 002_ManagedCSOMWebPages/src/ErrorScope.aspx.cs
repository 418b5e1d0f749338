/*
 * Sets the description of 'My List' inside a server-side exception-handling scope. The try block
 * edits the list, the catch block creates it if that edit fails on the server, and the finally
 * block edits it again. All three blocks are recorded as one batch and sent by the single
 * ExecuteQuery at the end, so the fallback runs on the server without a second round trip.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.SharePoint.Client;

namespace ManagedCSOMWeb.Pages {
  public partial class ErrorScope : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
      var spAppWebUrl = Page.Request["SPAppWebUrl"];
      using (var ctx = new ClientContext(spAppWebUrl)) {
       
        // http://msdn.microsoft.com/en-us/library/office/jj163748.aspx#scopes
        var scope = new ExceptionHandlingScope(ctx);
        // StartScope must enclose StartTry, StartCatch and StartFinally in that order, and each
        // using block closes its part before the next one opens.
        using(scope.StartScope()) {
          using(scope.StartTry()) {
            // Query
            var list = ctx.Web.Lists.GetByTitle("My List");
            list.Description = "A new description";
            list.Update();
          }
          using(scope.StartCatch()) {
            // Create
            var creation = new ListCreationInformation();
            creation.Title = "My List";
            creation.TemplateType = (int)ListTemplateType.GenericList;
            creation.QuickLaunchOption = QuickLaunchOptions.On;
            // The list created here gets no description, and the finally block then sets it.
            var list = ctx.Web.Lists.Add(creation);
          }
          using(scope.StartFinally()) {
            // Query
            var list = ctx.Web.Lists.GetByTitle("My List");
            list.Description = "A new description";
            list.Update();
          }
        }
        
        ctx.ExecuteQuery();
      }
    }
  }
}
