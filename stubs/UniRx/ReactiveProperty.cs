// Stand-in for UniRx's ReactiveProperty family and ReactiveDictionary (UniRx). A reactive property sends
// its current value to each new subscriber and later values only when they differ (EqualityComparer.Default);
// the serialized field "value" lets assets carry the initial value, as in UniRx.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
        bool HasValue { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    [Serializable]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        [SerializeField]
        private T value = default(T);

        // Created lazily: an asset loader may build this object without running a constructor.
        [NonSerialized]
        private List<IObserver<T>> _observers;

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get => value;
            set
            {
                if (!EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    SetValueAndForceNotify(value);
                }
            }
        }

        public bool HasValue => true;

        public void SetValueAndForceNotify(T newValue)
        {
            value = newValue;
            if (_observers == null)
            {
                return;
            }
            foreach (IObserver<T> observer in _observers.ToArray())
            {
                observer.OnNext(newValue);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            (_observers = _observers ?? new List<IObserver<T>>()).Add(observer);
            observer.OnNext(value);
            return new ActionDisposable(() => _observers.Remove(observer));
        }

        /// <summary>
        /// After Dispose this stub still takes new subscribers and sends them values. UniRx instead
        /// completes a new subscriber at once and stops notifying on later value changes.
        /// </summary>
        public void Dispose()
        {
            if (_observers == null)
            {
                return;
            }
            foreach (IObserver<T> observer in _observers.ToArray())
            {
                observer.OnCompleted();
            }
            _observers.Clear();
        }

        public override string ToString() => value == null ? "(null)" : value.ToString();
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty() { }
        public FloatReactiveProperty(float initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class DoubleReactiveProperty : ReactiveProperty<double>
    {
        public DoubleReactiveProperty() { }
        public DoubleReactiveProperty(double initialValue) : base(initialValue) { }
    }

    public interface IReadOnlyReactiveDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        int Count { get; }
        TValue this[TKey key] { get; }
        bool ContainsKey(TKey key);
        bool TryGetValue(TKey key, out TValue value);
    }

    /// <summary>A dictionary; the game only writes and reads it (no change streams are observed).</summary>
    public class ReactiveDictionary<TKey, TValue> : IReadOnlyReactiveDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _inner = new Dictionary<TKey, TValue>();

        public int Count => _inner.Count;

        public TValue this[TKey key]
        {
            get => _inner[key];
            set => _inner[key] = value;
        }

        public bool Remove(TKey key) => _inner.Remove(key);
        public bool ContainsKey(TKey key) => _inner.ContainsKey(key);
        public bool TryGetValue(TKey key, out TValue value) => _inner.TryGetValue(key, out value);
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _inner.GetEnumerator();
    }
}
