using System.Threading;
using System.Windows.Forms;

namespace TALVERIO
{
    class Dispatcher
    {
        private Dispatcher() { }
        /// <summary>
        /// Builds one queue per worker and starts the threads. Application.Run blocks the calling
        /// thread until the form closes; after that, Join waits forever because every worker loops
        /// without end.
        /// </summary>
        public static void init()
        {
            var dispQ = new CommQueue<Command>();
            var timerQ = new CommQueue<ExtCommand>();
            var netQ = new CommQueue<ExtCommand>();
            var downQ = new CommQueue<ExtCommand>();
            var LoSeQ = new CommQueue<ExtCommand>();
            var StatQ = new CommQueue<ExtCommand>();
            var PipeQ = new CommQueue<ExtCommand>();

            var form = new MainForm(dispQ);

            var t1 = new Thread(() => Run(dispQ, form, timerQ, netQ, downQ, LoSeQ, StatQ, PipeQ));
            var t2 = new Thread(() => Net.Run(dispQ, netQ));
            var t3 = new Thread(() => Timer.Run(dispQ, timerQ));
            var t4 = new Thread(() => Downloader.Run(dispQ, downQ));
            var t5 = new Thread(() => LoadSave.Run(dispQ, LoSeQ));
            var t6 = new Thread(() => Statistics.Run(dispQ, StatQ));
            var t7 = new Thread(() => Pipes.Run(dispQ, PipeQ));
            t1.Name = "DispatcherThread"; t2.Name = "NetThread"; t3.Name = "TimerThread";
            t4.Name = "DownloaderThread"; t5.Name = "LoadSaveThread"; t6.Name = "StatisticsThread"; ;
            // t7 runs Pipes but is given the same name as t6.
            t7.Name = "StatisticsThread"; ; Thread.CurrentThread.Name = "MainThread";
            t1.Start();
            t2.Start();
            t3.Start();
            t4.Start();
            t5.Start();
            t6.Start();
            t7.Start();
            Application.Run(form);

            t1.Join();
            t2.Join();
            t3.Join();
            t4.Join();
            t5.Join();
            t6.Join();
            t7.Join();
        }

        /// <summary>
        /// The single owner of the state. Commands from all threads are handled one at a time in
        /// arrival order, and each resulting external command is sent to the queues whose type it
        /// matches.
        /// </summary>
        public static void Run(CommQueue<Command> dispQ, MainForm f,
            CommQueue<ExtCommand> timerQ, CommQueue<ExtCommand> netQ, CommQueue<ExtCommand> downQ,
            CommQueue<ExtCommand> LoSeQ, CommQueue<ExtCommand> StatQ, CommQueue<ExtCommand> PipeQ)
        {
            var stan = State.Mk(State_run.Mk(State_run_timery.Mk(TimeNumber.MkNone(), TimeNumber.MkNone()),
                                             PostQueue.Mk(new SendData[0])),
                                State_setup.MkStart(),
                                Setting_var.MkStart(),
                                State_schedule.MkStart());

            // This start command is queued before the loop, so the first thing handled is the load
            // request.
            dispQ.Enqueue(Command.MkStart(Commandstart.MkForm()));

            while (true)
            {
                try
                {
                    Command comm = dispQ.Dequeue();
                    var ff = System.DateTime.Now;
                    Deb.debug("-->>:" + comm);
                    long time_now = calraro.function.ConvertToTimestamp(ff);

                    var result = calraro.calraro.executeCommand(stan, comm, time_now);

                    stan = result.GetState();
                    for (int i = 0; i < result.GetExtCommands().ToImm().AsArray().Count; i++)
                    {
                        var c = result.GetExtCommands()[i];
                        if (c.IsTimer()) timerQ.Enqueue(c);
                        if (c.IsPost()) netQ.Enqueue(c);
                        if (c.IsPipe()) PipeQ.Enqueue(c);
                        if (c.IsDownload()) downQ.Enqueue(c);
                        if (c.IsLoadsave()) LoSeQ.Enqueue(c);
                        if (c.IsStatistics()) StatQ.Enqueue(c);
                        // Form commands are run directly on this dispatcher thread, not on the UI
                        // thread; MainForm has to marshal them itself.
                        if (c.IsForm()) f.executeExtCommand(c);
                    }
                    Deb.debug("<<--{" + (System.DateTime.Now - ff).TotalMilliseconds + "}: " + result.GetExtCommands());
                    comm = null;

                }
                catch (System.Exception e)
                {
                    // Any exception thrown while handling a command goes to Deb.die; the loop
                    // keeps running only if die returns.
                    Deb.die(e);
                }


            }

        }


    }

}
