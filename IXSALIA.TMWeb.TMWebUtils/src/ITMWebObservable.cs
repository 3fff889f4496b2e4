using System;
namespace IXSALIA.TMWeb.TMWebUtils {
	/// <summary>
	/// A source of change events of type <typeparamref name="T"/> that takes its observers one by one or several at once.
	/// </summary>
	public interface ITMWebObservable<T> : IObservable<T> {
		void SubscribeMany(IObserver<T>[] observers);
	}
}
