/*
 * Immutable pair of a binding's protocol and its binding information string, such as *:443: for
 * all addresses on port 443.
 */
namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public class IisSiteBinding
    {
        public IisSiteBinding(string protocol, string bindingInformation)
        {
            Protocol = protocol;
            BindingInformation = bindingInformation;
        }

        public string Protocol { get; }

        public string BindingInformation { get; }
    }
}
