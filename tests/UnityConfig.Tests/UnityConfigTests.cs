/*
 * Tests the process-wide UnityConfig containers and DependencyResolving scopes, using small marker
 * types registered through App.config. Loading a module section changes DefaultContainer for every
 * later resolve in the process.
 */
using System;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel.License;
using Unity;
using Xunit;
using Config = IXSALIA.TMWeb.TMWebUnityConfig.UnityConfig;

namespace UnityConfig.Tests
{
	public interface IGreeting { }
	public class Greeting : IGreeting { }
	public class EvaluationGreeting : IGreeting { }
	public class BossGreeting : IGreeting { }
	public interface IClock { }
	public class Clock : IClock { }
	public interface IScoped { }
	/// <summary>
	/// Records its disposal so the test can see that the resolver scope disposes instances it
	/// created.
	/// </summary>
	public class Scoped : IScoped, IDisposable
	{
		public bool IsDisposed;
		public void Dispose() => IsDisposed = true;
	}

	/// <summary>Works on the process-wide containers of UnityConfig, built from this assembly's App.config.</summary>
	public class UnityConfigTests
	{
		[Fact]
		public void ModuleSectionsLayerOverTheDefaultOneAndLaterLoadsOverride()
		{
			Assert.IsType<Greeting>(Config.DefaultContainer.Resolve<IGreeting>());

			// After the evaluation section loads, the greeting is overridden while the default
			// registration for the clock still resolves.
			Config.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebEvaluation);
			Assert.IsType<EvaluationGreeting>(Config.DefaultContainer.Resolve<IGreeting>());
			Assert.IsType<Clock>(Config.DefaultContainer.Resolve<IClock>());

			Config.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebBoss);
			Assert.IsType<BossGreeting>(Config.DefaultContainer.Resolve<IGreeting>());
			// The hub container holds no greeting registration.
			Assert.Throws<ResolutionFailedException>(() => Config.HubContainer.Resolve<IGreeting>());
		}

		[Fact]
		public void ModuleWithoutSectionIsRejected()
		{
			Assert.Throws<NotSupportedException>(() => Config.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType.TMWebStaffRestriction));
		}

		[Fact]
		public void ResolverScopeResolvesDefaultRegistrationsAndIsDisposedWithIt()
		{
			Scoped first;
			using (var resolver = DependencyResolving.GetResolver())
			{
				first = (Scoped)resolver.Resolve<IScoped>();
				// Within one scope, the generic and Type overloads return the same instance.
				Assert.Same(first, resolver.Resolve(typeof(IScoped)));
				Assert.IsType<Clock>(resolver.Resolve<IClock>());
			}
			Assert.True(first.IsDisposed);

			using (var resolver = DependencyResolving.GetResolver())
			{
				// A new scope creates a new instance.
				Assert.NotSame(first, resolver.Resolve<IScoped>());
			}
		}
	}
}
