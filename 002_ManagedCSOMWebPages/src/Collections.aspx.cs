/*
 * Loads the SharePoint web named by the SPAppWebUrl request value together with its Lists
 * collection in one round trip, then writes the web title and the title of each list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.SharePoint.Client;

namespace ManagedCSOMWeb.Pages {
  public partial class Collections : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
      var spAppWebUrl = Page.Request["SPAppWebUrl"];
      using (var ctx = new ClientContext(spAppWebUrl)) {
        // web and its lists
        ctx.Load(ctx.Web, w => w.Lists);

        // request
        ctx.ExecuteQuery();

        Response.Write("<p>Site: " + ctx.Web.Title + "</p>");
        // Enumerating Lists works only because the Load call named it and ExecuteQuery has already
        // filled it.
        foreach (var list in ctx.Web.Lists) {
          Response.Write("<p>List: " + list.Title + "</p>");
        }
      }
    }
  }
}
