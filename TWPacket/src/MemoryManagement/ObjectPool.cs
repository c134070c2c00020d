using System;
using System.Collections.Generic;

namespace MemoryManagement
{
    /// <summary>
    /// A pool of reusable objects: njh() hands one out (a new one when the pool is empty), njh(item)
    /// takes it back. resetAction runs on every object taken back, popAction on every object handed out.
    /// </summary>
    public class ObjectPool<T> where T : class, new()
    {
        private Stack<T> m_free;
        private Action<T> m_resetAction;
        private Action<T> m_popAction;

        public ObjectPool(int capacity, Action<T> resetAction, Action<T> popAction)
        {
            m_free = new Stack<T>(capacity);
            m_resetAction = resetAction;
            m_popAction = popAction;
            for (int i = 0; i < capacity; ++i)
            {
                m_free.Push(new T());
            }
        }

        public T njh()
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
            return item;
        }

        public void njh(T item)
        {
            if (item == null)
            {
                return;
            }
            IResetable resetable = item as IResetable;
            if (resetable != null)
            {
                resetable.OnReset();
            }
            if (m_resetAction != null)
            {
                m_resetAction(item);
            }
            m_free.Push(item);
        }
    }
}
