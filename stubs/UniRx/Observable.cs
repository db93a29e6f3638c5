// Stand-in for UniRx's core observable types (UniRx, .NET 3.5 profile): its own IObservable/IObserver
// (not System's), Unit, Subject, Observer.Create, disposables and the operators the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public interface IObserver<in T>
    {
        void OnCompleted();
        void OnError(Exception error);
        void OnNext(T value);
    }

    public interface IObservable<out T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T>
    {
    }

    public interface ICancelable : IDisposable
    {
        bool IsDisposed { get; }
    }

    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default(Unit);

        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
    }

    /// <summary>Runs an action once, on the first Dispose.</summary>
    internal sealed class ActionDisposable : ICancelable
    {
        private Action _dispose;

        public ActionDisposable(Action dispose)
        {
            _dispose = dispose;
        }

        public bool IsDisposed => _dispose == null;

        public void Dispose()
        {
            Action dispose = _dispose;
            _dispose = null;
            dispose?.Invoke();
        }
    }

    public static class StableCompositeDisposable
    {
        public static ICancelable Create(IDisposable disposable1, IDisposable disposable2, IDisposable disposable3)
        {
            return new ActionDisposable(() =>
            {
                disposable1.Dispose();
                disposable2.Dispose();
                disposable3.Dispose();
            });
        }
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> _onNext;
        private readonly Action<Exception> _onError;
        private readonly Action _onCompleted;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError = null, Action onCompleted = null)
        {
            _onNext = onNext;
            _onError = onError;
            _onCompleted = onCompleted;
        }

        public void OnNext(T value) => _onNext?.Invoke(value);

        public void OnError(Exception error)
        {
            if (_onError == null)
            {
                throw error;
            }
            _onError(error);
        }

        public void OnCompleted() => _onCompleted?.Invoke();
    }

    public static class Observer
    {
        /// <summary>An observer calling onNext; an error is rethrown.</summary>
        public static IObserver<T> Create<T>(Action<T> onNext)
        {
            return new AnonymousObserver<T>(onNext);
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> _subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            _subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer) => _subscribe(observer);
    }

    public class Subject<T> : ISubject<T>, IDisposable
    {
        private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();
        private bool _stopped;
        private Exception _error;

        public void OnNext(T value)
        {
            if (_stopped)
            {
                return;
            }
            foreach (IObserver<T> observer in _observers.ToArray())
            {
                observer.OnNext(value);
            }
        }

        public void OnError(Exception error)
        {
            if (_stopped)
            {
                return;
            }
            _stopped = true;
            _error = error;
            foreach (IObserver<T> observer in _observers.ToArray())
            {
                observer.OnError(error);
            }
            _observers.Clear();
        }

        public void OnCompleted()
        {
            if (_stopped)
            {
                return;
            }
            _stopped = true;
            foreach (IObserver<T> observer in _observers.ToArray())
            {
                observer.OnCompleted();
            }
            _observers.Clear();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_stopped)
            {
                if (_error != null)
                {
                    observer.OnError(_error);
                }
                else
                {
                    observer.OnCompleted();
                }
                return new ActionDisposable(null);
            }
            _observers.Add(observer);
            return new ActionDisposable(() => _observers.Remove(observer));
        }

        public void Dispose()
        {
            // After Dispose this stub drops later OnNext calls, and a later Subscribe gets
            // OnCompleted. In UniRx, a disposed Subject throws ObjectDisposedException on OnNext
            // and on Subscribe.
            _stopped = true;
            _observers.Clear();
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext));
        }
    }

    public static class Observable
    {
        /// <summary>Hides the source's identity (e.g. a Subject or ReactiveProperty).</summary>
        public static IObservable<T> AsObservable<T>(this IObservable<T> source)
        {
            return new AnonymousObservable<T>(source.Subscribe);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnonymousObservable<T>(observer => source.Subscribe(new AnonymousObserver<T>(
                value =>
                {
                    if (predicate(value))
                    {
                        observer.OnNext(value);
                    }
                }, observer.OnError, observer.OnCompleted)));
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return new AnonymousObservable<TResult>(observer => source.Subscribe(new AnonymousObserver<T>(
                value => observer.OnNext(selector(value)), observer.OnError, observer.OnCompleted)));
        }

        /// <summary>The first value, then completion; the source subscription ends with it.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return new AnonymousObservable<T>(observer =>
            {
                bool done = false;
                IDisposable upstream = null;
                upstream = source.Subscribe(new AnonymousObserver<T>(
                    value =>
                    {
                        if (done)
                        {
                            return;
                        }
                        done = true;
                        observer.OnNext(value);
                        observer.OnCompleted();
                        upstream?.Dispose();
                    },
                    error =>
                    {
                        if (!done)
                        {
                            done = true;
                            observer.OnError(error);
                        }
                    },
                    () =>
                    {
                        if (!done)
                        {
                            done = true;
                            observer.OnError(new InvalidOperationException("sequence is empty"));
                        }
                    }));
                if (done)
                {
                    upstream.Dispose();
                }
                return upstream;
            });
        }

        /// <summary>
        /// Emits the collected values when the count is reached or when the time window (engine time) ends,
        /// also empty lists; the window restarts after each emission. The timer runs on MainThreadDispatcher.
        /// </summary>
        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, TimeSpan timeSpan, int count)
        {
            return new AnonymousObservable<IList<T>>(observer =>
            {
                var buffer = new List<T>();
                float windowStart = Time.time;
                bool stopped = false;

                void Flush()
                {
                    List<T> chunk = buffer;
                    buffer = new List<T>();
                    windowStart = Time.time;
                    observer.OnNext(chunk);
                }

                IEnumerator Timer()
                {
                    while (!stopped)
                    {
                        yield return null;
                        if (!stopped && Time.time - windowStart >= (float)timeSpan.TotalSeconds)
                        {
                            Flush();
                        }
                    }
                }

                IDisposable upstream = source.Subscribe(new AnonymousObserver<T>(
                    value =>
                    {
                        buffer.Add(value);
                        if (buffer.Count >= count)
                        {
                            Flush();
                        }
                    },
                    error =>
                    {
                        stopped = true;
                        observer.OnError(error);
                    },
                    () =>
                    {
                        stopped = true;
                        observer.OnNext(buffer);
                        observer.OnCompleted();
                    }));
                MainThreadDispatcher.StartCoroutine(Timer());
                return new ActionDisposable(() =>
                {
                    stopped = true;
                    upstream.Dispose();
                });
            });
        }
    }
}
