/*
 * Starts one FENTATO.exe child per cached entity and holds an outbound anonymous pipe to it. The
 * child gets the pipe's inheritable client handle as its only argument, and callers then write to
 * pipeServerOut or act on processClient.
 */
using System.IO.Pipes;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Calraro;

namespace TALVERIO
{
    class FENTATO_entity
    {
        public AnonymousPipeServerStream pipeServerOut;
        public Process processClient;
        public Cache_entity ent;

        public FENTATO_entity(Cache_entity e)
        {
            ent = e;
            pipeServerOut = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);
            processClient = new Process();
            processClient.StartInfo.FileName = "FENTATO.exe";
            processClient.StartInfo.Arguments = pipeServerOut.GetClientHandleAsString();
            processClient.StartInfo.UseShellExecute = false;

            processClient.Start();
            processClient.PriorityClass = ProcessPriorityClass.BelowNormal;
    		// Drops the parent's copy of the client handle once the child has started and
    		// inherited it.
    		pipeServerOut.DisposeLocalCopyOfClientHandle();
            processClient.EnableRaisingEvents = true;
        }

    }
}
