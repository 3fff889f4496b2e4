/*
 * Site protocols with display labels from StringValue, plus a mapping to the lowercase names IIS
 * expects in EnabledProtocols. Http maps to http and Https to https; any other value, such as a
 * cast integer, throws NotImplementedException.
 */
using System;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Utils;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public enum Protocol
    {
        [StringValue("HTTP (Unverschlüsselt)")]
        Http,
        [StringValue("HTTPS")]
        Https
    }

    public static class ProtocolConverter
    {
        private const string httpsStringValue = "https";
        private const string httpStringValue = "http";

        public static string ConvertToProtocolString(Protocol protocol)
        {
            switch (protocol)
            {
                case Protocol.Http:
                    return httpStringValue;
                case Protocol.Https:
                    return httpsStringValue;
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
