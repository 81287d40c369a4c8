/*
 * Keeps one shared buffer per type argument T, because each closed generic type has its own static
 * instance. Despite the name, the buffer is a stack: GetLast returns and removes the most recently
 * added item. Every access goes through one lock, so Add, GetLast and GetSize may be called from
 * different threads.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GallaVik.Singletons
{
    public class SimpleSharedQueue<T>
    {
        private Stack<T> _itemQueue;
        private const int _size = 100;
        private static SimpleSharedQueue<T> instance;
        private static readonly object Instancelock = new object();
        private static readonly object _queueLock = new object();   

        private SimpleSharedQueue()
        {
            _itemQueue= new Stack<T>();
        }

        public static SimpleSharedQueue<T> Instance
        {
            get
            {

                if (instance == null)
                {
                    // 1st check instance lock
                    lock (Instancelock)
                    { //2nd check instance lock
                        if (instance == null)
                        {
                            instance = new SimpleSharedQueue<T>();
                        }
                    }
                }
                return instance;
            }
        }

        public void Add(T item)
        {
            lock ( _queueLock)
            {
                // When the stack holds 100 items, it is emptied before the push. So the 101st Add
                // leaves only that item, and the 100 older items are lost.
                if (_itemQueue.Count >=_size)
                    _itemQueue.Clear();
                _itemQueue.Push(item);
            }
        
        }

        public T GetLast()
        {
            lock (_queueLock)
            {
                if(_itemQueue.Count > 0)
                {
                    T item = _itemQueue.Pop();
                    return item;
                }
                else
                {
                    // An empty stack yields default(T), which is null for reference types, so
                    // callers cannot tell an empty stack from a stored default value.
                    return default(T);
                }
                      
            }
        }

        public int GetSize()
        {
            int result = -1;
            lock (_queueLock)
            {
                result = _itemQueue.Count;
            }

            return result;  
        }
    }
}
