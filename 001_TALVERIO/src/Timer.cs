/*
 * Takes timer requests from a queue in an endless loop. For each request it starts a
 * System.Timers.Timer whose elapsed handler stops that timer and posts a timer command back to the
 * dispatcher queue. The command carries the request's timer type. A failure while setting up one
 * request goes to Deb.die, and the loop then takes the next request.
 */
using System;
using System.Timers;
using Calraro.PTD;

namespace TALVERIO
{
    class Timer
    {
        public Timer() { }

        


        public static void Run(CommQueue<Command> dispQ, CommQueue<ExtCommand> timerQ)
        {
            while (true)
            {
                try
                {
                    ExtCommand extC = timerQ.Dequeue();
                    System.Timers.Timer aTimer = new System.Timers.Timer();
                    // The request's time is in seconds and is scaled to milliseconds, so 60
                    // becomes 60000; the int cast drops any fraction of a millisecond.
                    aTimer.Interval = (int)(extC.AsTimer().GetTime().ToImm().AsDouble()*1000);
                    // The lambda captures this iteration's extC, so each timer reports its own
                    // request.
                    aTimer.Elapsed += (s, a) => { OnTimedEvent(s, dispQ, extC); };
                    aTimer.Enabled = true;
                    aTimer.Start();
                }
                catch (Exception exc)
                {
                    Deb.die(exc);
                }
            }
        }


        private static void OnTimedEvent(object sender, CommQueue<Command> dispQ, ExtCommand ec)
        {
            if (sender is System.Timers.Timer)
            {
                System.Timers.Timer timer = (System.Timers.Timer)sender;
                timer.Stop();
                dispQ.Enqueue(Command.MkTimer(ec.AsTimer().GetTyp()));
            }
            else
                Deb.die("ERROR nie jest znany typ");
        }
    }
}
