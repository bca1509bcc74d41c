using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace ResourceManagement
{
    /// <summary>
    /// The program's text table: the strings embedded in the assembly as Strings.xml, one
    /// <c>String</c> element per key.
    /// </summary>
    public class XMLResourceManager
    {
        public static XMLResourceManager Default { get; } = new XMLResourceManager();

        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        private XMLResourceManager()
        {
            var document = new XmlDocument();
            document.Load(Assembly.GetExecutingAssembly().GetManifestResourceStream("SX8RPrinter.ResourceManagement.Strings.xml"));
            foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("String"))
            {
                _strings[element.GetAttribute("Key")] = element.InnerText;
            }
        }

        /// <summary>
        /// The text for <paramref name="key"/>; an unknown key gives the key itself.
        /// </summary>
        public string GetMLString(string key)
        {
            return _strings.TryGetValue(key, out var text) ? text : key;
        }
    }
}
