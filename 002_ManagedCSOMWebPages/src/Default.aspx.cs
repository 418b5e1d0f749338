/*
 * Builds the start page as a list of links to the other sample pages. Each link carries the
 * incoming SPAppWebUrl value forward, so the linked page can open a client context on the same
 * web.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;

namespace ManagedCSOMWeb.Pages {
  public partial class Default : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
      // The value is URL-encoded to fit a query string, then attribute-encoded because it is
      // placed inside a single-quoted href. A missing parameter becomes an empty string, so each
      // link then ends in SPAppWebUrl= with nothing after it.
      var spAppWebUrl = HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(Page.Request["SPAppWebUrl"] ?? string.Empty));
      StringBuilder sb = new StringBuilder();
      sb.Append("<ul>");
      sb.Append("<li><a href='collections.aspx?SPAppWebUrl=");
      sb.Append(spAppWebUrl);
      sb.Append("'>Collections</a></li>");
      sb.Append("<li><a href='errors.aspx?SPAppWebUrl=");
      sb.Append(spAppWebUrl);
      sb.Append("'>Errors</a></li>");
      sb.Append("<li><a href='errorscope.aspx?SPAppWebUrl=");
      sb.Append(spAppWebUrl);
      sb.Append("'>Error Scope</a></li>");
      sb.Append("<li><a href='createlist.aspx?SPAppWebUrl=");
      sb.Append(spAppWebUrl);
      sb.Append("'>Create List</a></li>");
      sb.Append("<li><a href='caml.aspx?SPAppWebUrl=");
      sb.Append(spAppWebUrl);
      sb.Append("'>CAML Query</a></li>");
      sb.Append("</ul>");
      // links is the Literal declared in the partial class, and its Text is rendered as given,
      // which is why the URL was encoded above.
      links.Text = sb.ToString();
    }
  }
}
