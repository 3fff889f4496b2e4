using System;
namespace IXSALIA.TMWeb.TMWebUtils {
	/// <summary>
	/// The second kind of change events of a source that also is an <see cref="ITMWebObservable{T}"/> of another kind.
	/// </summary>
	public interface ITMWebObservableOther<T> : IObservable<T> {
		void SubscribeMany(IObserver<T>[] observers);
	}
}
