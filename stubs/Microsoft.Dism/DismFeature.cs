// Stands in for Microsoft.Dism's DismFeature, DismFeatureCollection, DismPackageFeatureState, DismProgress and
// DismRebootRequiredException: a feature of the image with its state, and what enabling one reports.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Dism
{
	public enum DismPackageFeatureState
	{
		NotPresent = 0,
		UninstallPending = 1,
		Staged = 2,
		Resolved = 3,
		Installed = 4,
		InstallPending = 5,
		Superseded = 6,
		PartiallyInstalled = 7
	}

	public class DismFeature
	{
		internal DismFeature(string featureName, DismPackageFeatureState state)
		{
			FeatureName = featureName;
			State = state;
		}

		public string FeatureName { get; }

		public DismPackageFeatureState State { get; }
	}

	public class DismFeatureCollection : ReadOnlyCollection<DismFeature>
	{
		internal DismFeatureCollection(IList<DismFeature> features) : base(features)
		{
		}
	}

	public class DismProgress
	{
		internal DismProgress(int current, int total)
		{
			Current = current;
			Total = total;
		}

		public int Current { get; }

		public int Total { get; }
	}

	/// <summary>
	/// The operation succeeded, and the system has to be restarted to finish it.
	/// </summary>
	public class DismRebootRequiredException : Exception
	{
		public DismRebootRequiredException() : base("The operation completed; a restart is required to finish it.")
		{
		}
	}
}
