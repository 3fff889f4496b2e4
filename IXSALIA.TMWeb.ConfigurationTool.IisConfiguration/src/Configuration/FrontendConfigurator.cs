/*
 * Edits an existing web.config in a frontend folder as plain XML so that responses for index.html
 * carry Cache-Control: no-cache. Nothing happens when the file is missing or the exact header
 * already sits under location path='index.html'. Otherwise each level (location, system.webServer,
 * httpProtocol, customHeaders) is reused or created, the header entry is set or added, and the
 * file is saved in place.
 */
using System.IO;
using System.Xml;
using Microsoft.Web.Administration;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public class FrontendConfigurator
    {
        /// <summary>
        /// Full path of web.config in the folder given to the constructor; it is the only file read
        /// or written.
        /// </summary>
        private readonly string webConfigFileName;

        public FrontendConfigurator(string physicalPath)
        {
            webConfigFileName = Path.Combine(physicalPath, "web.config");
        }

        public void AddNoCacheForIndexFile()
        {
            if (File.Exists(webConfigFileName))
            {
                var webConfigDocument = new XmlDocument();
                webConfigDocument.Load(webConfigFileName);

                // Both name and value must match here; an entry with another value passes this
                // check and is overwritten below.
                if (IsNodeWithCachingExisting(webConfigDocument))
                {
                    return;
                }

                var locationNode = GetOrCreateLocationNode(webConfigDocument);
                var systemWebServerNode = GetOrCreateSystemWebServerNode(locationNode, webConfigDocument);
                var httpProtocolNode = GetOrCreateHttpProtocolNode(systemWebServerNode, webConfigDocument);
                var customHeaders = GetOrCreateCustomHeadersNode(httpProtocolNode, webConfigDocument);

                // If customHeaders already holds a Cache-Control entry with another value, its
                // value is set to no-cache rather than appending a second entry.
                var existingElement = customHeaders.SelectSingleNode("add[@name='Cache-Control']") as XmlElement;
                if (existingElement != null)
                {
                    existingElement.SetAttribute("value", "no-cache");
                }
                else
                {
                    var cacheControlNode = CreateCacheControlNode(webConfigDocument);
                    customHeaders.AppendChild(cacheControlNode);
                }

                // Save rewrites the whole file from the changed document.
                webConfigDocument.Save(webConfigFileName);
            }
        }

        private XmlNode CreateCacheControlNode(XmlDocument webConfigDocument)
        {
            // Builds an add element with name Cache-Control and value no-cache, in no namespace.
            var cacheControlNode = webConfigDocument.CreateNode(XmlNodeType.Element, "add", null);
            var nameAttribute = webConfigDocument.CreateAttribute("name");
            nameAttribute.Value = "Cache-Control";
            var valueAttribute = webConfigDocument.CreateAttribute("value");
            valueAttribute.Value = "no-cache";
            cacheControlNode.Attributes?.Append(nameAttribute);
            cacheControlNode.Attributes?.Append(valueAttribute);
            return cacheControlNode;
        }

        private XmlNode CreateNodeWithName(string name, XmlDocument webConfigDocument)
        {
            return webConfigDocument.CreateNode(XmlNodeType.Element, name, null);
        }

        /// <summary>
        /// The XPath starts at the document node, so it matches only when the root element is
        /// configuration.
        /// </summary>
        private bool IsNodeWithCachingExisting(XmlNode webConfigDocument)
        {
            return webConfigDocument.SelectNodes(
                    "configuration/location[@path='index.html']/system.webServer/httpProtocol/customHeaders/add[@name='Cache-Control'][@value='no-cache']")?.Count > 0;
        }

        private XmlNode GetOrCreateCustomHeadersNode(XmlNode httpProtocolNode, XmlDocument webConfigDocument)
        {
            return GetOrCreateNode("customHeaders", httpProtocolNode, webConfigDocument);
        }

        private XmlNode GetOrCreateSystemWebServerNode(XmlNode locationNode, XmlDocument webConfigDocument)
        {
            return GetOrCreateNode("system.webServer", locationNode, webConfigDocument);
        }

        private XmlNode GetOrCreateHttpProtocolNode(XmlNode systemWebServerNode, XmlDocument webConfigDocument)
        {
            return GetOrCreateNode("httpProtocol", systemWebServerNode, webConfigDocument);
        }

        /// <summary>
        /// SelectNodes(name) finds direct children only, and the loop returns the first, so with
        /// two httpProtocol children the first one gets the header. A missing node is created empty
        /// and appended as the last child.
        /// </summary>
        private XmlNode GetOrCreateNode(string name, XmlNode parentNode, XmlDocument document)
        {
            var selectedNodes = parentNode.SelectNodes(name);
            if (selectedNodes != null && selectedNodes.Count > 0)
            {
                foreach (XmlNode selectedNode in selectedNodes)
                {
                    return selectedNode;
                }
            }

            var node = CreateNodeWithName(name, document);

            parentNode.AppendChild(node);
            return node;
        }

        /// <summary>
        /// Takes the first location child of the root element whose path is exactly index.html; a
        /// location for any other path is not reused. A new location is appended to the first
        /// configuration element, which the file is expected to have.
        /// </summary>
        private XmlNode GetOrCreateLocationNode(XmlDocument webConfigDocument)
        {
            var locationNodes = webConfigDocument.DocumentElement?.SelectNodes("location");
            if (locationNodes != null && locationNodes.Count > 0)
            {
                foreach (XmlNode locationNode in locationNodes)
                {
                    if (locationNode.Attributes?["path"]?.Value == "index.html")
                    {
                        return locationNode;
                    }
                }
            }

            var newLocationNode = webConfigDocument.CreateNode(XmlNodeType.Element, "location", null);

            var newLocationAttribute = webConfigDocument.CreateAttribute("path");
            newLocationAttribute.Value = "index.html";
            newLocationNode.Attributes.Append(newLocationAttribute);
            webConfigDocument.GetElementsByTagName("configuration")[0].AppendChild(newLocationNode);
            return newLocationNode;
        }
    }
}
