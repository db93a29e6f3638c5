/*
 * Turns each dictionary pushed by a UniRx stream into an OnDictionaryChanged event call, logs
 * stream errors and ignores completion; Dispose drops all handlers so later pushes reach no one.
 */
using System;
using System.Collections.Generic;
using Core.Logging;
using UniRx;

namespace Core.Ui.Popups
{
    public class DictionaryObserver<TKey, TValue> : UniRx.IObserver<Dictionary<TKey, TValue>>, IDisposable
    {
        public event Action<Dictionary<TKey, TValue>> OnDictionaryChanged;
        
        public void OnCompleted() {}

        public void OnError(Exception error)
        {
            UniLogger.LogException(error);
        }

        public void OnNext(Dictionary<TKey, TValue> value)
        {
            OnDictionaryChanged?.Invoke(value);
        }

        public void Dispose()
        {
            OnDictionaryChanged = null;
        }
    }
}
