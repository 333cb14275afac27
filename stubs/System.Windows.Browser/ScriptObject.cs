// Stand-in for Silverlight's ScriptObject (outside code): an object of the hosting page with named properties and
// methods; the page elements below give them their meaning.
using System.Collections.Generic;

namespace System.Windows.Browser
{
    public class ScriptObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public virtual void SetProperty(string name, object value)
        {
            properties[name] = value;
        }

        public virtual object GetProperty(string name)
        {
            object value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        public virtual object Invoke(string name, params object[] args)
        {
            throw new InvalidOperationException("The method '" + name + "' does not exist on this object.");
        }
    }
}
