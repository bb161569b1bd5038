// Stand-in for Silverlight's XAML parser, behind Application.LoadComponent: it reads a XAML file
// embedded in the app's assembly and builds the tree of stand-in elements onto the component.
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>"/Assembly;component/Name.xaml" names the resource Name.xaml of Assembly.</summary>
        public static void Load(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using var stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1])
                ?? throw new ArgumentException("No XAML resource " + resourceLocator);
            Fill(component, XDocument.Load(stream).Root, component);
        }

        /// <summary>Sets the attributes and content of one element on its instance.</summary>
        private static void Fill(object target, XElement element, object component)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == x + "Name" && component is FrameworkElement root)
                {
                    root.names[attribute.Value] = target;
                }
                // Markup extensions such as {StaticResource} and {Binding} are skipped in this
                // stub, where Silverlight resolves them.
                if (attribute.Name.Namespace != XNamespace.None || attribute.Value.StartsWith("{"))
                {
                    continue;
                }
                EventInfo handled = type.GetEvent(attribute.Name.LocalName);
                PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                if (handled != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, handler));
                }
                else if (property != null && property.CanWrite && property.PropertyType.IsEnum)
                {
                    property.SetValue(target, Enum.Parse(property.PropertyType, attribute.Value));
                }
                else if (property != null && property.CanWrite && property.PropertyType.IsAssignableFrom(typeof(string)))
                {
                    // Only enum properties and properties that can hold a string, such as Content,
                    // get values in this stub; a brush, number or attached property such as
                    // Grid.Row is passed over, where Silverlight converts or sets it.
                    property.SetValue(target, attribute.Value);
                }
            }

            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    // A property element, such as Application.ApplicationLifetimeObjects: a list is
                    // filled, anything else is passed over.
                    if (type.GetProperty(child.Name.LocalName.Split('.')[1])?.GetValue(target) is IList list)
                    {
                        foreach (XElement item in child.Elements())
                        {
                            list.Add(Create(item, component));
                        }
                    }
                }
                else if (target is Controls.Panel panel)
                {
                    panel.Children.Add((UIElement)Create(child, component));
                }
                else
                {
                    type.GetProperty("Content")?.SetValue(target, Create(child, component));
                }
            }
        }

        /// <summary>Makes an element from its name and XML namespace, then fills it.</summary>
        private static object Create(XElement element, object component)
        {
            string ns = element.Name.NamespaceName;
            string name = (ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "System.Windows.Controls") + "." + element.Name.LocalName;
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                ?? throw new TypeLoadException("No type " + name + " for XAML element " + element.Name.LocalName);
            object instance = Activator.CreateInstance(type);
            Fill(instance, element, component);
            return instance;
        }
    }
}
