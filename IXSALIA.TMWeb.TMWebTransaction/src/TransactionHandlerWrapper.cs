/*
 * Runs a delegate inside a database transaction, opening one only when none is already active, so
 * nested calls join the outer one. Each Execute method records the caller, starts or joins a
 * transaction, runs the delegate, then commits unless the delegate threw or the handler's rollback
 * flag is set. The action and Task-only overloads feed into the generic versions by returning a
 * null string. Commit and rollback take effect only for the call that began the transaction; inner
 * calls only log.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebTransaction.Interfaces;

namespace IXSALIA.TMWeb.TMWebTransaction
{
    public class TransactionHandlerWrapper
    {
        private static readonly ILogger logger = LoggingFactory.CreateLogger<TransactionHandlerWrapper>();

        private readonly ITransactionHandler transactionHandler;
        private readonly IsolationLevel isolationLevel;

        /// <summary>
        /// Set only when this wrapper began the transaction itself.
        /// </summary>
        private ITMWebTransaction transaction;
        /// <summary>
        /// True when a transaction was already active at start, so commit and rollback are left to
        /// the outer owner.
        /// </summary>
        private bool isInnerTransaction;

        /// <summary>
        /// Caller details from the latest Execute call, used only in trace messages.
        /// </summary>
        private string callerMemberName;
        private string callerFilePath;
        private int callerLineNumber;

        public TransactionHandlerWrapper(ITransactionHandler transactionHandler, IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
        {
            this.transactionHandler = transactionHandler;
            this.isolationLevel = isolationLevel;
        }

        public void ExecuteWithTransaction(Action actionDelegate, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            ExecuteWithTransaction<string>(
                funcDelegate: delegate
                {
                    actionDelegate();
                    return null;
                },
                callerMemberName: callerMemberName,
                callerFilePath: callerFilePath,
                callerLineNumber: callerLineNumber);
        }

        public async Task ExecuteWithTransactionAsync(Func<Task> asyncDelegate, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            await ExecuteWithTransactionAsync<string>(
                funcDelegate: async delegate
                {
                    await asyncDelegate();
                    return null;
                },
                callerMemberName: callerMemberName,
                callerFilePath: callerFilePath,
                callerLineNumber: callerLineNumber);
        }

        public ResultT ExecuteWithTransaction<ResultT>(Func<ResultT> funcDelegate, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            this.callerMemberName = callerMemberName;
            this.callerFilePath = callerFilePath;
            this.callerLineNumber = callerLineNumber;

            ResultT result;

            // Begin failures propagate directly; no rollback is attempted since nothing was
            // started.
            StartTransaction();

            try
            {
                result = funcDelegate();
            }
            catch
            {
                RollbackTransaction();
                // Rethrow after the rollback so the caller still sees the failure.
                throw;
            }

            // On a fresh wrapper an inner call leaves transaction null, so it takes the rollback
            // branch, which for an inner call only logs. An outer call commits unless the
            // handler's flag requests rollback, in which case the result is still returned.
            if ((transaction != null) && (transactionHandler.ShouldRollbackTransaction == false))
            {
                CommitTransaction();
            }
            else
            {
                RollbackTransaction();
            }

            return result;
        }

        public async Task<ResultT> ExecuteWithTransactionAsync<ResultT>(Func<Task<ResultT>> funcDelegate, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            this.callerMemberName = callerMemberName;
            this.callerFilePath = callerFilePath;
            this.callerLineNumber = callerLineNumber;

            ResultT result;

            // Unlike the synchronous path, a failure to begin is logged before it is rethrown.
            try
            {
                StartTransaction();
            }
            catch (Exception ex)
            {
                logger.Error("starting transaction failed", ex);
                throw;
            }

            try
            {
                result = await funcDelegate();
            }
            catch
            {
                // A failing rollback is logged and swallowed so the bare throw below still
                // rethrows the delegate's exception.
                try
                {
                    RollbackTransaction();
                }
                catch (Exception ex)
                {
                    logger.Error("delegate for executing transaction failed and rollback of transaction failed", ex);
                }

                throw;
            }

            // Same decision as the synchronous path, made after the awaited delegate completes.
            if ((transaction != null) && (transactionHandler.ShouldRollbackTransaction == false))
            {
                CommitTransaction();
            }
            else
            {
                RollbackTransaction();
            }

            return result;
        }

        private void StartTransaction()
        {
            // Example: an outer Execute finds nothing active and begins a transaction; a nested
            // Execute on another wrapper then sees it active and only marks itself inner.
            if (transactionHandler.IsTransactionActive())
            {
                isInnerTransaction = true;
                logger.Trace($"transaction will NOT be begun (inner transaction) - {GetCaller()}");
            }
            else
            {
                isInnerTransaction = false;
                transaction = transactionHandler.BeginTransaction(isolationLevel);
                logger.Trace($"transaction will be begun - {GetCaller()}");
            }
        }

        /// <summary>
        /// Callers reach this only when transaction is non-null and rollback was not requested.
        /// </summary>
        private void CommitTransaction()
        {
            if (isInnerTransaction)
            {
                logger.Trace($"transaction will NOT be commited (inner transaction) - {GetCaller()}");
            }
            else
            {
                logger.Trace($"transaction will be commited - {GetCaller()}");
                transaction.Commit();
            }
        }

        /// <summary>
        /// Called on delegate failure, on a requested rollback, and for inner calls; in the inner
        /// case it only logs.
        /// </summary>
        private void RollbackTransaction()
        {
            if (isInnerTransaction)
            {
                logger.Trace($"transaction will NOT be rollbacked (inner transaction) - {GetCaller()}");
            }
            else
            {
                logger.Trace($"transaction will be rollbacked - {GetCaller()}");
                transaction.Rollback();
            }
        }

        private string GetCaller()
        {
            // Formats the stored caller details for trace output.
            return $"(member name: {callerMemberName}, source file path: {callerFilePath}, source line number: {callerLineNumber})";
        }
    }
}
