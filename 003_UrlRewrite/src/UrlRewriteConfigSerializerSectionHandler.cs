/*
 * Deserializes the configuration section's XML node into a UrlRewriteConfiguration with an
 * XmlSerializer, for the configuration system to call through Create.
 */
namespace UrlRewrite
{
	using System.Web;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Configuration;

	public class UrlRewriteConfigSerializerSectionHandler : IConfigurationSectionHandler
	{
		public object Create(object parent, object configContext, XmlNode section)
		{
			XmlSerializer lSerializer = new XmlSerializer(typeof(UrlRewriteConfiguration));
			return lSerializer.Deserialize(new XmlNodeReader(section));
		}
	}
}
