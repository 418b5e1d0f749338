// Stands in for the CSOM library (Microsoft.SharePoint.Client): the web, its lists and their items.
// An element's attributes in the web's XML file are the object's properties (a list item's fields).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client {
  public class Web : ClientObject {
    internal Web(ClientRuntimeContext context) : base(context, web => web) {
      Lists = new ListCollection(context);
    }

    public string Title { get { return (string)Get("Title"); } }

    public ListCollection Lists { get; private set; }
  }

  // the objects that the last load of a collection found
  public class ClientObjectCollection<T> : ClientObject, IEnumerable<T> {
    internal IEnumerable<T> Loaded = Enumerable.Empty<T>();

    internal ClientObjectCollection(ClientRuntimeContext context, ObjectPath objectPath) : base(context, objectPath) { }

    /// <summary>
    /// A collection that was never loaded enumerates as empty in this stub, and Count gives 0,
    /// whereas CSOM throws CollectionNotInitializedException for it.
    /// </summary>
    public IEnumerator<T> GetEnumerator() {
      return Loaded.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
  }

  public class ListCollection : ClientObjectCollection<List> {
    internal ListCollection(ClientRuntimeContext context) : base(context, web => web) { }

    internal static XElement Find(XElement web, string title) {
      return web.Elements("List").FirstOrDefault(list => (string)list.Attribute("Title") == title);
    }

    public List GetByTitle(string title) {
      return new List(Context, title);
    }

    public List Add(ListCreationInformation parameters) {
      Context.Pending.Add(web => {
        if (Find(web, parameters.Title) != null) {
          throw new ServerException("A list titled '" + parameters.Title + "' already exists.");
        }
        web.Add(new XElement("List", new XAttribute("Title", parameters.Title), new XAttribute("Description", parameters.Description ?? ""),
          new XAttribute("TemplateType", parameters.TemplateType), new XAttribute("QuickLaunchOption", parameters.QuickLaunchOption)));
      });
      return new List(Context, parameters.Title);
    }

    internal override void Fill(XElement web) {
      Loaded = web.Elements("List").Select(element => {
        var list = GetByTitle((string)element.Attribute("Title"));
        list.Fill(element);
        return list;
      }).ToList();
    }
  }

  public class List : ClientObject {
    internal List(ClientRuntimeContext context, string title) : base(context, web => ListCollection.Find(web, title)
      ?? throw new ServerException("List '" + title + "' does not exist in the web '" + (string)web.Attribute("Title") + "'.")) { }

    public string Title { get { return (string)Get("Title"); } }

    public string Description {
      get { return (string)Get("Description"); }
      set { Properties["Description"] = value; }
    }

    public void Update() {
      Store(list => list);
    }

    public ListItemCollection GetItems(CamlQuery query) {
      return new ListItemCollection(this, query);
    }

    /// <summary>
    /// The creation information is ignored here, so the item always goes into the list's root,
    /// unlike CSOM, where its FolderUrl can place the new item in a folder.
    /// </summary>
    public ListItem AddItem(ListItemCreationInformation parameters) {
      return new ListItem(Context, Path);
    }
  }

  // the items of a list that a CAML query picks: Query/Where/Eq on one field, and RowLimit
  public class ListItemCollection : ClientObjectCollection<ListItem> {
    readonly CamlQuery query;

    internal ListItemCollection(List list, CamlQuery query) : base(list.Context, list.Path) {
      this.query = query;
    }

    public int Count { get { return Loaded.Count(); } }

    internal override void Fill(XElement list) {
      var view = XElement.Parse(query.ViewXml);
      var eq = view.Element("Query")?.Element("Where")?.Element("Eq");
      Loaded = list.Elements("Item")
        .Where(item => eq == null || (string)item.Attribute((string)eq.Element("FieldRef").Attribute("Name")) == (string)eq.Element("Value"))
        .Take((int?)view.Element("RowLimit") ?? int.MaxValue)
        .Select(element => {
          var id = (string)element.Attribute("ID");
          var item = new ListItem(Context, web => Element(web).Elements("Item").First(found => (string)found.Attribute("ID") == id));
          item.Fill(element);
          return item;
        }).ToList();
    }
  }

  public class ListItem : ClientObject {
    internal ListItem(ClientRuntimeContext context, ObjectPath objectPath) : base(context, objectPath) { }

    // a field that the item's element lacks is null
    public object this[string fieldName] {
      get {
        object value;
        Properties.TryGetValue(fieldName, out value);
        return value;
      }
      set { Properties[fieldName] = value; }
    }

    // a new item's path finds its list: it is added there with the highest ID + 1
    public void Update() {
      Store(element => {
        if (element.Name != "List") {
          return element;
        }
        var item = new XElement("Item", new XAttribute("ID", element.Elements("Item").Select(found => (int)found.Attribute("ID")).DefaultIfEmpty().Max() + 1));
        element.Add(item);
        return item;
      });
    }
  }

  public class CamlQuery {
    public string ViewXml { get; set; }
  }

  public class ListCreationInformation {
    public string Title { get; set; }
    public string Description { get; set; }
    public int TemplateType { get; set; }
    public QuickLaunchOptions QuickLaunchOption { get; set; }
  }

  public class ListItemCreationInformation { }

  public enum ListTemplateType {
    GenericList = 100
  }

  public enum QuickLaunchOptions {
    On
  }
}
