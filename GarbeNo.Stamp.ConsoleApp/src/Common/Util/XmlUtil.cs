/*
 * Helpers for reading and writing named child elements, as LicenseAttributes uses them.
 */
using System.Xml;

namespace GarbeNo.Common.Util
{
    class XmlUtil
    {
        internal static string NodeText(XmlNode root, string nodeName, 
            string defaultValue)
        {
            // nodeName is an XPath relative to root; a missing node gives defaultValue, an empty
            // one gives "".
            XmlNode node = root.SelectSingleNode(nodeName);
            if (node == null)
            {
                return defaultValue;
            }
            return node.InnerText;
        }

        internal static XmlElement AddTextNode(XmlElement parent, string nodeName, 
            string text)
        {
            // Uses the parent's owner document, so parent must belong to one.
            XmlElement element = parent.OwnerDocument.CreateElement(nodeName);
            element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }
    }
}
