/*
 * Reads up to 100 items from the Contacts list of the app web named in the request and shows them
 * in a grid. Page_Load queues loads for the web, the list and a CAML query result on one client
 * context, then fetches them all in a single ExecuteQuery round trip. Each item becomes a Contact
 * bound to contactsGrid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using Microsoft.SharePoint.Client;

namespace WebFormsAppWeb.Pages
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string spAppWebUrl = Page.Request["SPAppWebUrl"];
            using (var ctx = new ClientContext(spAppWebUrl))
            {
                ctx.Load(ctx.Web);
                List lst = ctx.Web.Lists.GetByTitle("Contacts");
                ctx.Load(lst);
                StringBuilder sb = new StringBuilder();
                sb.Append("<View><Query><OrderBy/></Query>");
                sb.Append("<ViewFields><FieldRef Name='ID'/><FieldRef Name='FirstName'/>");
                sb.Append("<FieldRef Name='Title'/><FieldRef Name='WorkPhone'/></ViewFields>");
                sb.Append("<RowLimit>100</RowLimit></View>");
                CamlQuery cq = new CamlQuery();
                cq.ViewXml = sb.ToString();
                Microsoft.SharePoint.Client.ListItemCollection items = lst.GetItems(cq);
                ctx.Load (items);
                // Only this call sends the queued requests, so the items cannot be enumerated
                // before it.
                ctx.ExecuteQuery();

                List<Contact> contacts = new List<Contact>();
                foreach (Microsoft.SharePoint.Client.ListItem item in items)
                {
                    // ID and Title use ToString, which throws on a null value, while
                    // Convert.ToString turns a null FirstName or WorkPhone into an empty string.
                    contacts.Add(new Contact
                    {
                        Id = item["ID"].ToString(),
                        LastName = item["Title"].ToString(),
                        FirstName = Convert.ToString(item["FirstName"]),
                        WorkPhone = Convert.ToString(item["WorkPhone"])
                    });
                }
                contactsGrid.DataSource = contacts;
                contactsGrid.DataBind();
            }
        }
    }
}
