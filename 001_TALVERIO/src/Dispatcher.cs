/*
 * Starts the application's threads and runs the central loop that owns the program state. init
 * creates one shared Command queue feeding the dispatcher and one ExtCommand queue per worker. It
 * then starts the dispatcher and six worker threads and runs the main form on the calling thread.
 * Run feeds each dequeued Command, with the current state and a timestamp, into
 * calraro.executeCommand and keeps the returned state. It hands each resulting ExtCommand to the
 * worker queues or the form, and workers reply by enqueueing Commands on dispQ.
 */
using System.Threading;
using System.Windows.Forms;

namespace TALVERIO
{
    class Dispatcher
    {
        private Dispatcher() { }
        public static void init()
        {
            var dispQ = new CommQueue<Command>();
            var timerQ = new CommQueue<ExtCommand>();
            var netQ = new CommQueue<ExtCommand>();
            var downQ = new CommQueue<ExtCommand>();
            var loadSaveQ = new CommQueue<ExtCommand>();
            var statQ = new CommQueue<ExtCommand>();
            var pipeQ = new CommQueue<ExtCommand>();

            // The form gets dispQ, so user actions reach the dispatcher as Commands, just like the
            // workers' replies.
            var form = new MainForm(dispQ);

            var dispatcherThread = new Thread(() => Run(dispQ, form, timerQ, netQ, downQ, loadSaveQ, statQ, pipeQ));
            var netThread = new Thread(() => Net.Run(dispQ, netQ));
            var timerThread = new Thread(() => Timer.Run(dispQ, timerQ));
            var downloaderThread = new Thread(() => Downloader.Run(dispQ, downQ));
            var loadSaveThread = new Thread(() => LoadSave.Run(dispQ, loadSaveQ));
            var statisticsThread = new Thread(() => Statistics.Run(dispQ, statQ));
            var pipesThread = new Thread(() => Pipes.Run(dispQ, pipeQ));
            dispatcherThread.Name = "DispatcherThread"; netThread.Name = "NetThread"; timerThread.Name = "TimerThread";
            downloaderThread.Name = "DownloaderThread"; loadSaveThread.Name = "LoadSaveThread"; statisticsThread.Name = "StatisticsThread"; ;
            pipesThread.Name = "PipesThread"; ; Thread.CurrentThread.Name = "MainThread";
            dispatcherThread.Start();
            netThread.Start();
            timerThread.Start();
            downloaderThread.Start();
            loadSaveThread.Start();
            statisticsThread.Start();
            pipesThread.Start();
            // Application.Run blocks until the main form closes; only then does init go on to join
            // the other threads.
            Application.Run(form);

            dispatcherThread.Join();
            netThread.Join();
            timerThread.Join();
            downloaderThread.Join();
            loadSaveThread.Join();
            statisticsThread.Join();
            pipesThread.Join();
        }

        public static void Run(CommQueue<Command> dispQ, MainForm f,
            CommQueue<ExtCommand> timerQ, CommQueue<ExtCommand> netQ, CommQueue<ExtCommand> downQ,
            CommQueue<ExtCommand> loadSaveQ, CommQueue<ExtCommand> statQ, CommQueue<ExtCommand> pipeQ)
        {
            // stan is local to this thread, so every state change goes through executeCommand, in
            // the order the Commands leave dispQ.
            var stan = State.Mk(State_run.Mk(State_run_timery.Mk(TimeNumber.MkNone(), TimeNumber.MkNone()),
                                             PostQueue.Mk(new SendData[0])),
                                State_setup.MkStart(),
                                Setting_var.MkStart(),
                                State_schedule.MkStart());

            // The start command is queued before the loop so that the first pass performs startup;
            // calraro answers it with a load-all LoadSave command.
            dispQ.Enqueue(Command.MkStart(Commandstart.MkForm()));

            while (true)
            {
                try
                {
                    Command comm = dispQ.Dequeue();
                    var start = System.DateTime.Now;
                    Deb.debug("-->>:" + comm);
                    long time_now = calraro.function.ConvertToTimestamp(start);

                    var result = calraro.calraro.executeCommand(stan, comm, time_now);

                    stan = result.GetState();
                    // The checks are independent ifs, so an ExtCommand matching several kinds goes
                    // to each matching queue. Form commands are run here, on the dispatcher
                    // thread, through the form.
                    for (int i = 0; i < result.GetExtCommands().ToImm().AsArray().Count; i++)
                    {
                        var c = result.GetExtCommands()[i];
                        if (c.IsTimer()) timerQ.Enqueue(c);
                        if (c.IsPost()) netQ.Enqueue(c);
                        if (c.IsPipe()) pipeQ.Enqueue(c);
                        if (c.IsDownload()) downQ.Enqueue(c);
                        if (c.IsLoadsave()) loadSaveQ.Enqueue(c);
                        if (c.IsStatistics()) statQ.Enqueue(c);
                        if (c.IsForm()) f.executeExtCommand(c);
                    }
                    Deb.debug("<<--{" + (System.DateTime.Now - start).TotalMilliseconds + "}: " + result.GetExtCommands());
                    comm = null;

                }
                catch (System.Exception e)
                {
                    Deb.die(e);
                }


            }

        }


    }

}
