using System;
using System.Collections.Generic;
namespace IXSALIA.Library.Utils.Common {
	/// <summary>
	/// Removes the observer from the shared observer list when disposed.
	/// </summary>
	public class Unsubscriber<T> : IDisposable {
		private readonly ICollection<IObserver<T>> observers;
		private readonly IObserver<T> observer;
		public Unsubscriber(ICollection<IObserver<T>> observers, IObserver<T> observer) {
			this.observers = observers;
			this.observer = observer;
		}
		public void Dispose() {
			if (observers != null && observer != null) {
				observers.Remove(observer);
			}
		}
	}
}
