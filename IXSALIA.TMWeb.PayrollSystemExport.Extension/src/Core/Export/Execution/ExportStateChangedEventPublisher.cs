/*
 * Publishes export state changes to observers held in an in-memory list. Subscribe adds an
 * observer at most once and returns an Unsubscriber that removes it from that same list. Publish
 * calls OnNext on every observer for each event.
 */
using System;
using System.Collections.Generic;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Execution;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Execution;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Execution
{
    /// <summary>
    /// Hands the start and end of export runs to its observers.
    /// </summary>
    public class ExportStateChangedEventPublisher : IExportStateChangedEventPublisher
    {
        private readonly List<IObserver<ExportExecutionStateChangedEvent>> observers = new List<IObserver<ExportExecutionStateChangedEvent>>();

        public IDisposable Subscribe(IObserver<ExportExecutionStateChangedEvent> observer)
        {
            // Subscribing twice keeps one entry but returns a new Unsubscriber each time;
            // disposing any of them removes the observer.
            if (!this.observers.Contains(observer))
            {
                this.observers.Add(observer);
            }
            return new Unsubscriber<ExportExecutionStateChangedEvent>(this.observers, observer);
        }

        public void SubscribeMany(IObserver<ExportExecutionStateChangedEvent>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        public void Publish(ExportExecutionStateChangedEvent exportStateChangedEvent)
        {
            // A snapshot copy lets an observer unsubscribe during OnNext without changing the list
            // being iterated; an exception from OnNext passes to the caller and skips the
            // observers after it.
            foreach (var observer in this.observers.ToArray())
            {
                observer.OnNext(exportStateChangedEvent);
            }
        }
    }
}
