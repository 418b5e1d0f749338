using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ManagedCSOMWeb.Pages {
  public partial class Collections : System.Web.UI.Page {
  }
}
