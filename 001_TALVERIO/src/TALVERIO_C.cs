/*
 * Starts a single TALVERIO_C.exe child at below-normal priority with an outbound anonymous pipe.
 * The child gets the pipe's inheritable client handle as its only argument, so the parent can
 * later serialize messages into pipeServerOut.
 */
using System.IO.Pipes;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Calraro;

namespace TALVERIO
{
    class TALVERIO_C
    {
        public AnonymousPipeServerStream pipeServerOut;
        public Process processClient;

        public TALVERIO_C()
        {
            pipeServerOut = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);
            processClient = new Process();
            processClient.StartInfo.FileName = "TALVERIO_C.exe";
            processClient.StartInfo.Arguments = pipeServerOut.GetClientHandleAsString();
            processClient.StartInfo.UseShellExecute = false;
            processClient.Start();
            processClient.PriorityClass = ProcessPriorityClass.BelowNormal;
            // Must follow Start: the child needs to inherit the handle first, and only then does
            // the parent close its own copy.
            pipeServerOut.DisposeLocalCopyOfClientHandle();
            processClient.EnableRaisingEvents = true;
        }

    }
}
