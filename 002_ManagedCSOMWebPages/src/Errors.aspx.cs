/*
 * Triggers four client object model exceptions in turn and writes each one's message to the page.
 * The cases are reading an unloaded property, an invalid LINQ retrieval, a request for an object
 * built with a null path, and a server error from updating a list that does not exist. Each case
 * has its own try/catch, so a caught failure does not stop the later cases, while an exception of
 * any other type ends the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.SharePoint.Client;

namespace ManagedCSOMWeb.Pages {

  /// <summary>
  /// Client or Reference
  /// </summary>
  class InvalidObject : ClientObject {
    /// <summary>
    /// Exposes the base constructor so the page can build a client object from any ObjectPath,
    /// including null.
    /// </summary>
    public InvalidObject(ClientRuntimeContext c, ObjectPath p) : base(c, p) { }
  }

  /// <summary>
  /// Exceptions
  /// </summary>
  /// <see cref="http://msdn.microsoft.com/en-us/library/office/microsoft.sharepoint.client_namespace_members%28v=office.15%29.aspx"/>
  public partial class Errors : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
      var spAppWebUrl = Page.Request["SPAppWebUrl"];
      using (var ctx = new ClientContext(spAppWebUrl)) {
        
        // PropertyOrFieldNotInitializedException
        // manually reading property and it was not loaded
        try {
          // Web.Title was never loaded on this context, so the getter throws before anything is
          // written.
          Console.WriteLine(ctx.Web.Title);
        }
        catch (PropertyOrFieldNotInitializedException ex) {
          Response.Write("<p>Property not initialized. " + ex.Message + "</p>");
        }

        // InvalidQueryExpressionException
        // Skip before Take
        try {
          // Skip before Take is the expression expected to be rejected, and both Load and
          // ExecuteQuery sit inside the try.
          ctx.Load(ctx.Web, w => w.Lists.Skip(5).Take(10));
          ctx.ExecuteQuery();
        }
        catch(InvalidQueryExpressionException ex) {
          Response.Write("<p>Invalid LINQ query. " + ex.Message + "</p>");
        }
        
        // ClientRequestException
        // Bad endpoint
        try {
          var x = new InvalidObject(ctx, null);
          ctx.Load(x);
          ctx.ExecuteQuery();
        }
        catch (ClientRequestException ex) {
          Response.Write("<p>Bad request. " + ex.Message + "</p>");
        }
        
        // ServerException
        // GetByTitle when the list does not exist
        try {
          ctx.Load(ctx.Web, w => w.Lists);
          // GetByTitle is resolved only on the server, so the missing list surfaces as a
          // ServerException from ExecuteQuery and not from this call.
          var list = ctx.Web.Lists.GetByTitle("Non-Existent List");
          list.Description = "A new description";
          list.Update();
          ctx.ExecuteQuery();
        }
        catch (ServerException ex) {
          Response.Write("<p>Exception on server. " + ex.Message + "</p>");
        }
      }
    }
  }
}
