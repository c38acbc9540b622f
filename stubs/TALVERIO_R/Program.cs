// Stand-in for TALVERIO_R, which the watchdog starts and restarts and setup and the updater stop,
// and which no part of this project holds: it only stays running.
using System.Threading;

namespace TALVERIO
{
    static class Program
    {
        static void Main()
        {
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
