/*
 * Hands out Unity-backed dependency resolvers: the factory builds a resolver over a new child of
 * the shared default container, and both resolve calls forward to that container with no
 * overrides. Disposing a resolver disposes the container it holds.
 */
using System;
using IXSALIA.TMWeb.TMWebUnityConfig;
using Unity;
using Unity.Resolution;

namespace IXSALIA.TMWeb.TMWebDependencyResolving;

public static class DependencyResolving
{
	public static IDependencyResolver GetResolver()
	{
		return new UnityDependencyResolver();
	}
}

public class UnityDependencyResolver : IDependencyResolver
{
	private readonly IUnityContainer unityContainer;

	public UnityDependencyResolver()
	{
		// Each default resolver gets its own child container, so disposing it targets the child,
		// not the shared default container.
		unityContainer = UnityConfig.DefaultContainer.CreateChildContainer();
	}

	public UnityDependencyResolver(IUnityContainer unityContainer)
	{
		// An injected container becomes owned here: Dispose will dispose it too.
		this.unityContainer = unityContainer;
	}

	public DependencyT Resolve<DependencyT>()
	{
		return unityContainer.Resolve<DependencyT>(Array.Empty<ResolverOverride>());
	}

	public object Resolve(Type type)
	{
		return unityContainer.Resolve(type, Array.Empty<ResolverOverride>());
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			unityContainer?.Dispose();
		}
	}
}

public interface IDependencyResolver : IDisposable
{
	DependencyT Resolve<DependencyT>();

	object Resolve(Type type);
}
