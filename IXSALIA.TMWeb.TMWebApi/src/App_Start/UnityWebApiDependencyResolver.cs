using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Dependencies;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using Unity;

namespace IXSALIA.TMWeb.TMWebApi
{
	/// <summary>
	/// Web API's dependency resolver over a Unity container, resolving through <see cref="UnityDependencyResolver"/>,
	/// which owns the container; each request scope is a child container disposed with the scope.
	/// </summary>
	public class UnityWebApiDependencyResolver : System.Web.Http.Dependencies.IDependencyResolver
	{
		private readonly IUnityContainer unityContainer;
		private readonly UnityDependencyResolver dependencyResolver;

		public UnityWebApiDependencyResolver(IUnityContainer unityContainer)
		{
			this.unityContainer = unityContainer;
			dependencyResolver = new UnityDependencyResolver(unityContainer);
		}

		/// <summary>
		/// Web API asks for its own services first; a type Unity cannot build yields null so Web API takes its default.
		/// </summary>
		public object GetService(Type serviceType)
		{
			try
			{
				return dependencyResolver.Resolve(serviceType);
			}
			catch (ResolutionFailedException)
			{
				return null;
			}
		}

		public IEnumerable<object> GetServices(Type serviceType)
		{
			try
			{
				return unityContainer.ResolveAll(serviceType);
			}
			catch (ResolutionFailedException)
			{
				return Enumerable.Empty<object>();
			}
		}

		public IDependencyScope BeginScope()
		{
			return new UnityWebApiDependencyResolver(unityContainer.CreateChildContainer());
		}

		public void Dispose()
		{
			dependencyResolver.Dispose();
		}
	}
}
