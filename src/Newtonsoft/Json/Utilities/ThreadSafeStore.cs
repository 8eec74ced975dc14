/*
 * Caches the value a creator function makes for each key. Lookups read the dictionary without a
 * lock, and additions take the lock and publish a new dictionary.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private readonly Func<TKey, TValue> _creator;
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException("creator");

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
            {
                // thread-safe - only ever set once
                return AddValue(key);
            }

            TValue value;
            if (!_store.TryGetValue(key, out value))
            {
                // double check locking
                return AddValue(key);
            }

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads can build a value for the same
            // key. The value already stored wins and the other one is dropped.
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();

                    _store[key] = value;
                    return value;
                }
                else
                {
                    // double check locking
                    TValue checkValue;
                    if (_store.TryGetValue(key, out checkValue))
                        return checkValue;

                    // Later additions copy the dictionary, add to the copy and swap the reference.
                    // This branch therefore never changes in place the dictionary that lock-free
                    // readers hold.
                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
                    newStore[key] = value;

                    this._store = newStore;

                    return value;
                }
            }
        }
    }
}
