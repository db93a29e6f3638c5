/*
 * Reports an initialized flag and exposes an observable of Unit tied to initialization.
 */
using UniRx;

namespace Core.Data
{
    public interface IDataContext
    {
        bool IsInitialized { get; }
        IObservable<Unit> WhenInitialized();
    }
}
