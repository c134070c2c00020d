using System;
using System.Collections.Generic;

namespace MemoryManagement
{
    /// <summary>
    /// A pool that remembers every object it hands out, so that PoolAllObject() can take all of them
    /// back at once (at the end of a turn or a battle). resetAction runs on every object taken back,
    /// popAction on every object handed out.
    /// </summary>
    public class ObjectPoolWithCollectiveReset<T> where T : class, new()
    {
        private ObjectPool<T> m_pool;
        private List<T> m_used;

        public ObjectPoolWithCollectiveReset(int capacity, Action<T> resetAction, Action<T> popAction)
        {
            m_pool = new ObjectPool<T>(capacity, resetAction, popAction);
            m_used = new List<T>(capacity);
        }

        public T GetNew()
        {
            T item = m_pool.njh();
            m_used.Add(item);
            return item;
        }

        /// <summary>Takes one object back before the collective reset.</summary>
        public void PoolObject(T item)
        {
            if (item == null || !m_used.Remove(item))
            {
                return;
            }
            m_pool.njh(item);
        }

        public void PoolAllObject()
        {
            for (int i = 0; i < m_used.Count; ++i)
            {
                m_pool.njh(m_used[i]);
            }
            m_used.Clear();
        }
    }
}
