/*
 * Keeps spare IPoolable instances on a stack and creates new ones with the supplied factory
 * whenever the stack is empty, so Pop never fails. Each object gets OnPoolPush when stored and
 * OnPoolPop when handed out, including the initialSize instances made up front.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Pool
{
    public class UnityPool<T> where T : IPoolable
    {
        private Stack<T> _objectsPool;
        private Func<T> _createInstanceFunc;

        public UnityPool(Func<T> createInstanceFunc, int initialSize = 0)
        {
            _objectsPool = new Stack<T>();
            _createInstanceFunc = createInstanceFunc;
            
            for (var i = 0; i < initialSize; i++)
            {
                Push(_createInstanceFunc.Invoke());
            }
        }

        public void Push(T pooledObject)
        {
            pooledObject.OnPoolPush();
            _objectsPool.Push(pooledObject);
        }

        public T Pop()
        {
            var pooledObject = _objectsPool.Any() ? _objectsPool.Pop() : _createInstanceFunc.Invoke();
            pooledObject.OnPoolPop();
            
            return pooledObject;
        }

        public void Clear()
        {
            // Only drops the references; no hook is called on the removed objects.
            _objectsPool.Clear();
        }
    }
}
