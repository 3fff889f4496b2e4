using System;
using System.IO;
using System.Web;
using System.Web.Http;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebUnityConfig;

namespace IXSALIA.TMWeb.TMWebApi
{
	/// <summary>
	/// The program's start: the web host raises <see cref="Application_Start"/> once per application domain.
	/// </summary>
	public class WebApiApplication : HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(Server.MapPath("~/Log4Net.config")));
			var logger = LoggingFactory.CreateLogger(typeof(WebApiApplication));
			// The first touch of UnityConfig builds its default and hub containers; requests resolve from a child of the default one.
			GlobalConfiguration.Configuration.DependencyResolver = new UnityWebApiDependencyResolver(UnityConfig.DefaultContainer.CreateChildContainer());
			GlobalConfiguration.Configure(WebApiConfig.Register);
			logger.Info("application started");
		}
	}
}
