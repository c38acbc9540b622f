/*
 * Blocking queue for handing items between threads: Enqueue adds under the lock and wakes one
 * waiting thread, and Dequeue blocks until an item is there.
 */
using System.Collections.Generic;

namespace TALVERIO
{
    public class CommQueue<T>
    {
        public Queue<T> queue;
        private readonly object queueLock = new object();

        public CommQueue()
        {
            queue = new Queue<T>();
            queueLock = new object();
        }

        public void Enqueue(T comm)
        {
            lock (queueLock)
            {
                queue.Enqueue(comm);
                System.Threading.Monitor.Pulse(queueLock);
            }
        }

        public T Dequeue()
        {
            lock (queueLock)
            {
                // A loop rather than an if, because a woken thread must check the count again
                // before taking an item.
                while (queue.Count == 0)
                {
                    System.Threading.Monitor.Wait(queueLock);
                }
                return queue.Dequeue();
            }
        }
    }
}
