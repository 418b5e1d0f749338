// Stands in for the CSOM library (Microsoft.SharePoint.Client): the context, client objects and errors.
// "The server" is a web kept in one XML file that the context's URL names (file:///some/dir/web.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client {
  // finds an object's element in the web document
  public delegate XElement ObjectPath(XElement web);

  public class ClientRuntimeContext {
    internal List<Action<XElement>> Pending = new List<Action<XElement>>();
    readonly string url;

    public ClientRuntimeContext(string webFullUrl) {
      url = webFullUrl;
    }

    public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals) where T : ClientObject {
      var children = new List<ClientObject>();
      foreach (var retrieval in retrievals) {
        var body = retrieval.Body is UnaryExpression convert ? convert.Operand : retrieval.Body;
        var part = body;
        while (part is MemberExpression member) {
          part = member.Expression;
        }
        if (!(part is ParameterExpression)) {
          throw new InvalidQueryExpressionException("The query expression '" + retrieval.Body + "' is not supported: only property paths can be retrieved.");
        }
        if (typeof(ClientObject).IsAssignableFrom(body.Type)) {
          children.Add((ClientObject)retrieval.Compile()(clientObject));
        }
      }
      // Every attribute of the object's element becomes a property here, whatever the retrievals
      // name; CSOM fetches only the named properties when any are given, so reading one that was
      // not named throws PropertyOrFieldNotInitializedException there but works in this stub.
      Pending.Add(web => clientObject.Fill(clientObject.Element(web)));
      children.ForEach(child => Load(child));
    }

    public void ExecuteQuery() {
      var actions = Pending;
      Pending = new List<Action<XElement>>();
      var file = new Uri(url).LocalPath;
      if (!File.Exists(file)) {
        throw new ClientRequestException("Cannot contact the web at '" + url + "'.");
      }
      var web = XDocument.Load(file);
      actions.ForEach(action => action(web.Root));
      web.Save(file);
    }
  }

  public class ClientContext : ClientRuntimeContext, IDisposable {
    public ClientContext(string webFullUrl) : base(webFullUrl) {
      Web = new Web(this);
    }

    public Web Web { get; private set; }

    /// <summary>
    /// Dispose does nothing in this stub, unlike CSOM, where disposing the context releases its
    /// resources.
    /// </summary>
    public void Dispose() { }
  }

  public class ClientObject {
    internal readonly ClientRuntimeContext Context;
    internal readonly ObjectPath Path;
    internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

    protected ClientObject(ClientRuntimeContext context, ObjectPath objectPath) {
      Context = context;
      Path = objectPath;
    }

    internal object Get(string name) {
      object value;
      if (!Properties.TryGetValue(name, out value)) {
        throw new PropertyOrFieldNotInitializedException("The property '" + name + "' of " + GetType().Name + " was neither loaded nor set.");
      }
      return value;
    }

    internal XElement Element(XElement web) {
      if (Path == null) {
        throw new ClientRequestException("The " + GetType().Name + " has no object path, so the server cannot find it.");
      }
      return Path(web);
    }

    internal virtual void Fill(XElement element) {
      foreach (var attribute in element.Attributes()) {
        Properties[attribute.Name.LocalName] = attribute.Value;
      }
    }

    // queues writing the properties into the element that target picks from the object's element
    internal void Store(Func<XElement, XElement> target) {
      Context.Pending.Add(web => {
        var element = target(Element(web));
        foreach (var property in Properties) {
          element.SetAttributeValue(property.Key, property.Value);
        }
      });
    }
  }

  // actions queued in a try, catch or finally block run when the batch runs: try; on a
  // ServerException, catch; then finally
  public class ExceptionHandlingScope {
    readonly ClientRuntimeContext context;
    readonly List<Action<XElement>> tryActions = new List<Action<XElement>>();
    readonly List<Action<XElement>> catchActions = new List<Action<XElement>>();
    readonly List<Action<XElement>> finallyActions = new List<Action<XElement>>();

    public ExceptionHandlingScope(ClientRuntimeContext context) {
      this.context = context;
    }

    public IDisposable StartScope() {
      context.Pending.Add(web => {
        try {
          tryActions.ForEach(action => action(web));
        }
        catch (ServerException) {
          catchActions.ForEach(action => action(web));
        }
        finally {
          finallyActions.ForEach(action => action(web));
        }
      });
      return new Block(context, context.Pending);
    }

    public IDisposable StartTry() {
      return new Block(context, tryActions);
    }

    public IDisposable StartCatch() {
      return new Block(context, catchActions);
    }

    public IDisposable StartFinally() {
      return new Block(context, finallyActions);
    }

    // queues into its actions until disposed
    class Block : IDisposable {
      readonly ClientRuntimeContext context;
      readonly List<Action<XElement>> outer;

      public Block(ClientRuntimeContext context, List<Action<XElement>> actions) {
        this.context = context;
        outer = context.Pending;
        context.Pending = actions;
      }

      public void Dispose() {
        context.Pending = outer;
      }
    }
  }

  public class PropertyOrFieldNotInitializedException : Exception {
    public PropertyOrFieldNotInitializedException(string message) : base(message) { }
  }

  public class InvalidQueryExpressionException : Exception {
    public InvalidQueryExpressionException(string message) : base(message) { }
  }

  public class ClientRequestException : Exception {
    public ClientRequestException(string message) : base(message) { }
  }

  public class ServerException : Exception {
    public ServerException(string message) : base(message) { }
  }
}
