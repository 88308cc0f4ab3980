/*
 * Stores one process-wide SynchronizationContext, so SetSyncHandler must run before SyncContext or
 * SwitchToMainThread, because reading the context while it is unset throws.
 */
using System;
using System.Threading;

namespace RaceCon.Common
{
    public static class GlobalSyncHandler
    {
        private static SynchronizationContext mSyncContext;

        public static SynchronizationContext SyncContext
        {
            get
            {
                if (mSyncContext == null)
                {
                    throw new ApplicationException("Synchronization Context is not set yet.");
                }
                return mSyncContext;
            }
        }

        public static void SetSyncHandler(SynchronizationContext contextToSet)
        {
            // Passing null puts it back in the unset state, so later reads of SyncContext throw
            // again.
            mSyncContext = contextToSet;
        }

        public static SynchronizationContextSwitcher SwitchToMainThread()
        {
            return new SynchronizationContextSwitcher(SyncContext);
        }
    }
}
