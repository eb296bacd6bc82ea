/*
 * Caches values lazily, one per key: Get reads the current dictionary without locking, and on a
 * miss AddValue runs the creator and inserts the result under a lock. Each write copies the
 * dictionary and swaps the reference, so a reader without the lock only sees a dictionary that is
 * no longer being changed.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;
        private Dictionary<TKey, TValue> _store;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException(nameof(creator));

            this._creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (this._store == null)
                return this.AddValue(key);

            TValue value;
            if (!this._store.TryGetValue(key, out value))
                return this.AddValue(key);

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads missing the same key can both
            // build a value; both then return the value that was stored first.
            TValue value = this._creator(key);
            lock (this._lock)
            {
                if (this._store == null)
                {
                    this._store = new Dictionary<TKey, TValue>();
                    this._store[key] = value;
                }
                else
                {
                    TValue obj;
                    if (this._store.TryGetValue(key, out obj))
                        return obj;
                    var dictionary = new Dictionary<TKey, TValue>((IDictionary<TKey, TValue>) this._store);
                    dictionary[key] = value;
                    this._store = dictionary;
                }

                return value;
            }
        }
    }
}
