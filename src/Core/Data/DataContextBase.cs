/*
 * Shared lifecycle for data contexts: Load starts a coroutine on UniRx's main-thread dispatcher
 * that logs, runs the subclass's OnInitializeProcess to completion, sets a reactive initialized
 * flag and logs again. Callers either poll IsInitialized or subscribe to WhenInitialized.
 */
using System;
using System.Collections;
using Core.Logging;
using UniRx;

namespace Core.Data
{
    public abstract class DataContextBase : IDataContext
    {
        private readonly BoolReactiveProperty _initialized = new BoolReactiveProperty(false);

        public bool IsInitialized
        {
            get => _initialized.Value;
            private set => _initialized.Value = value;
        }
        
        public UniRx.IObservable<Unit> WhenInitialized()
        {
            // The property replays its current value on subscription, so a subscriber that arrives
            // after initialization gets one Unit at once, and First completes the stream after
            // that single signal.
            return _initialized.Where(f => f).First().Select(f => Unit.Default).AsObservable();
        }
        
        private IEnumerator InitializeCoroutine()
        {
            OnBeforeInitializeProcess();

            // Yielding the nested coroutine waits for OnInitializeProcess to finish, even across
            // several frames, before the flag is set.
            yield return UniRx.MainThreadDispatcher.StartCoroutine(OnInitializeProcess());

            IsInitialized = true;
            
            OnAfterInititlizeProcess();
        }
        
        protected abstract IEnumerator OnInitializeProcess();

        protected virtual void OnBeforeInitializeProcess()
        {
            UniLogger.LogFormat(UniLogCategory.Data, "Initialize data context [{0}]", GetType().Name);
        }

        protected virtual void OnAfterInititlizeProcess()
        {
            UniLogger.LogFormat(UniLogCategory.Data, "Initialize finish data context [{0}]", GetType().Name);
        }

        public void Load()
        {
            // Reloading clears the flag first, so IsInitialized reads false and WhenInitialized
            // waits for the new run.
            if (IsInitialized)
            {
                IsInitialized = false;
            }
            
            UniRx.MainThreadDispatcher.StartCoroutine(InitializeCoroutine());
        }
    }
}
