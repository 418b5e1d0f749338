/*
 * Reads the SharePoint web whose URL arrives in the SPAppWebUrl request value and queries the list
 * titled 'My List' with a CAML view for items whose Title equals 'New Item'. It then writes the
 * web title, the list title and the matching item count. The loads for web, list and items are
 * only queued until the single ExecuteQuery round trip, after which their values can be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.SharePoint.Client;
using System.Text;

namespace ManagedCSOMWeb.Pages {
  public partial class Caml : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
      var spAppWebUrl = Page.Request["SPAppWebUrl"];
      using (var ctx = new ClientContext(spAppWebUrl)) {
        // web, list
        ctx.Load(ctx.Web);
        var list = ctx.Web.Lists.GetByTitle("My List");
        ctx.Load(list);
        
        // CAML
        StringBuilder caml = new StringBuilder();
        // The view XML filters with an Eq on the Title field and sets RowLimit to 100, so at most
        // 100 matching rows come back.
        caml.Append("<View><Query>");
        caml.Append("<Where><Eq><FieldRef Name='Title'/>");
        caml.Append("<Value Type='Text'>New Item</Value></Eq></Where>");
        caml.Append("</Query><RowLimit>100</RowLimit></View>");
        var query = new CamlQuery();
        query.ViewXml = caml.ToString();
        var items = list.GetItems(query);
        
        // execute
        ctx.Load(items);

        // request
        ctx.ExecuteQuery();
        
        Response.Write("<p>Site: " + ctx.Web.Title + "</p>");
        Response.Write("<p>List: " + list.Title + "</p>");
        // items.Count is readable only because the collection was passed to Load before
        // ExecuteQuery ran.
        Response.Write("<p>Item Count: " + items.Count.ToString() + "</p>");
        
      }
    }
  }
}
