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
        private Stack<T> m_free;
        private List<T> m_used;
        private Action<T> m_resetAction;
        private Action<T> m_popAction;

        public ObjectPoolWithCollectiveReset(int capacity, Action<T> resetAction, Action<T> popAction)
        {
            m_free = new Stack<T>(capacity);
            m_used = new List<T>(capacity);
            m_resetAction = resetAction;
            m_popAction = popAction;
            for (int i = 0; i < capacity; ++i)
            {
                m_free.Push(new T());
            }
        }

        public T GetNew()
        {
            T item = m_free.Count > 0 ? m_free.Pop() : new T();
            IInitable initable = item as IInitable;
            if (initable != null)
            {
                initable.OnInit();
            }
            if (m_popAction != null)
            {
                m_popAction(item);
            }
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
            Reset(item);
            m_free.Push(item);
        }

        public void PoolAllObject()
        {
            for (int i = 0; i < m_used.Count; ++i)
            {
                Reset(m_used[i]);
                m_free.Push(m_used[i]);
            }
            m_used.Clear();
        }

        private void Reset(T item)
        {
            IResetable resetable = item as IResetable;
            if (resetable != null)
            {
                resetable.OnReset();
            }
            if (m_resetAction != null)
            {
                m_resetAction(item);
            }
        }
    }
}
