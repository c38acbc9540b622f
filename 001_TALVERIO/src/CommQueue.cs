using System;
using System.Collections.Generic;
using System.Threading;

namespace TALVERIO {

  public class CommQueue<T> {


    public Queue<T> queue;
    private readonly Object queueLock = new Object();

    public CommQueue() {
      queue = new Queue<T>();
      queueLock = new Object();
    }
    public void Enqueue(T comm) {
      lock (queueLock) {
        queue.Enqueue(comm);
        // Wakes one thread waiting in Dequeue; the lock is held, as Pulse requires.
        Monitor.Pulse(queueLock);
      }
    }
    public T Dequeue() {

      T comm;
      lock (queueLock) {
        // A loop rather than an if, because Wait can return while the queue is still empty.
        // Dequeue blocks until an item arrives.
        while (queue.Count == 0) {
          Monitor.Wait(queueLock);
        }
        comm = queue.Dequeue();
      }
      return comm;
    }
  }

}
