/*
 * Creates a generic list titled 'My List' with a Quick Launch link on the web given by the
 * SPAppWebUrl request value, then adds one item titled 'New Item'. These are the list and item
 * that the CAML and error-scope pages look up by title.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.SharePoint.Client;

namespace ManagedCSOMWeb.Pages {
  public partial class CreateList : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
      var spAppWebUrl = Page.Request["SPAppWebUrl"];
      using (var ctx = new ClientContext(spAppWebUrl)) {
        
        // create a list and push to server
        var creation = new ListCreationInformation();
        creation.Title = "My List";
        creation.Description = "A list for use with the Client OM";
        creation.TemplateType = (int)ListTemplateType.GenericList;
        creation.QuickLaunchOption = QuickLaunchOptions.On;
        var list = ctx.Web.Lists.Add(creation);
        // The first ExecuteQuery sends the list creation to the server before the item is built on
        // it.
        ctx.ExecuteQuery();
        
        // list item
        var item_creation = new ListItemCreationInformation();
        var item = list.AddItem(item_creation);
        item["Title"] = "New Item";
        // Update only queues the Title change, and nothing reaches the server until the following
        // ExecuteQuery.
        item.Update();

        // push to server
        ctx.ExecuteQuery();
      }
    }
  }
}
