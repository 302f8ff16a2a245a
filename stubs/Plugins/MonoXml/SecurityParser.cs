// Replaces Mono.Xml.SecurityParser: LoadXml reads an XML text with System.Xml, ToXml gives it back as a
// System.Security.SecurityElement tree (tags, attributes, text).
using System.Security;
using System.Xml;

namespace Mono.Xml
{
	public class SecurityParser
	{
		SecurityElement root;

		public void LoadXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			root = Convert(doc.DocumentElement);
		}

		public SecurityElement ToXml()
		{
			return root;
		}

		static SecurityElement Convert(XmlElement node)
		{
			SecurityElement element = new SecurityElement(node.Name);
			foreach (XmlAttribute attr in node.Attributes)
				element.AddAttribute(attr.Name, SecurityElement.Escape(attr.Value));
			string text = null;
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child is XmlElement)
					element.AddChild(Convert((XmlElement)child));
				else if (child is XmlText || child is XmlCDataSection)
					text += child.Value;
			}
			if (text != null)
				element.Text = SecurityElement.Escape(text);
			return element;
		}
	}
}
