/*
 * Abstract pending store result that exposes its value, its exception and a write-only completion
 * callback.
 */
namespace StoreLauncher
{
    using System;

    public abstract class IAsyncOperationBase<T>
    {
        public abstract Exception ErrorCode { get; }
        public abstract T GetResults();
        public abstract Action<IAsyncOperationBase<T>, StoreAsyncStatus> Completed { set; }
    }
}
