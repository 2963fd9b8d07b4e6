/*
 * Keeps one process-wide stack of event handlers and runs them when the application domain unloads
 * or the process exits. The static constructor builds the lock and the single instance, whose
 * constructor hooks OnUnload to both events. Register pushes under the lock, and OnUnload calls
 * every handler under the same lock, newest first, because a Stack enumerates from the top.
 */
namespace PelneVex.Runtime
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.ConstrainedExecution;
    using System.Security;
    using System.Threading;

    #endregion

    /// <summary>
    /// Keeps handlers that are called when the application domain unloads or the process exits.
    /// </summary>
    internal class UnloadHandlerStack : Stack
    {
        #region Private Fields

        private static object syncRoot;

        #endregion

        #region Internal Fields

        internal static UnloadHandlerStack Instance;

        #endregion

        #region Constructors

        [SecurityCritical]
        static UnloadHandlerStack()
        {
            syncRoot = new object();
            // syncRoot is set before the instance is built, so the lock exists before OnUnload can
            // ever run.
            Instance = new UnloadHandlerStack();
        }

        [SecuritySafeCritical]
        private UnloadHandlerStack()
        {
            EventHandler handler = new EventHandler(OnUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            // The same handler serves both events and the stack is never cleared, so if both
            // events fire, every handler runs once per event.
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        #endregion

        #region Internal Methods

        [SecuritySafeCritical]
        internal void Register(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();

            try
            {
                // The lockTaken flag ensures the lock is released only if it was actually
                // acquired.
                Monitor.Enter(syncRoot, ref lockTaken);
                // The handler is prepared ahead of time so that it can later run from OnUnload's
                // constrained region.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(syncRoot);
                }
            }
        }

        #endregion

        #region Private Methods

        [SecurityCritical]
        [PrePrepareMethod]
        private void OnUnload(object sender, EventArgs e)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();

            try
            {
                Monitor.Enter(syncRoot, ref lockTaken);

                // Handlers run newest first, and an exception from one stops those after it. A
                // handler that calls Register here re-enters the lock on the same thread and
                // changes the stack during enumeration, which makes the enumerator throw.
                foreach (EventHandler handler in this)
                {
                    handler(sender, e);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(syncRoot);
                }
            }
        }

        #endregion
    }
}
