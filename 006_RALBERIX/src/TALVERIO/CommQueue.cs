/*
 * Blocking FIFO queue: Enqueue adds an item under a lock and wakes one waiter, while Dequeue waits
 * on that lock until an item is present.
 */
namespace TALVERIO
{
  public class CommQueue<T>
  {
    public System.Collections.Generic.Queue<T> queue;
    private readonly object queueLock = new object();

	public CommQueue()
	{
	  this.queue = new System.Collections.Generic.Queue<T>();
	  this.queueLock = new object(); //konstruktor realizuje mutex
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
		// The count is checked again after each wake-up before dequeuing.
		while (queue.Count == 0)
		{
		  System.Threading.Monitor.Wait(queueLock);
		}
		return queue.Dequeue();
	  }
	}

  }

}
