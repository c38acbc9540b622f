/*
 * Routes each Command to the handler for its kind and returns that handler's new state and
 * external commands unchanged. Only the start command is answered here: the state stays as it is,
 * and a single LoadSave command asking to load everything is returned. The dispatcher then sends
 * that command to the load/save worker. An unrecognised kind is passed to Deb.die, and if that
 * returns, the state comes back with no commands.
 */
using System.Collections.Generic;
using System.Linq;
using Calraro.PTD;

namespace TALVERIO.calraro
{
    class calraro
    {
        private calraro() { }

        public static CommandResult executeCommand(State stan, Command command, long time_now)
        {
            List<ExtCommand> commands = new List<ExtCommand>();

            if (command.IsStart())
            {
                commands.Add(ExtCommand.MkLoadsave(ExtCommandloadsave.MkLoad(ExtCommandloadsaveload.MkAll())));
            }
            else if (command.IsTimer())
            {
                return ExecuteTimer.executeCommand(stan, command.AsTimer(), time_now);
            }
            else if (command.IsPost())
            {

                return ExecutePost.executeCommand(stan, command.AsPost(), time_now);
            }
            else if (command.IsDownload())
            {
                return ExecuteDownload.executeCommand(stan, command.AsDownload(), time_now);
            }
            else if (command.IsLoadSave())
            {
                return ExecuteLoadSave.executeCommand(stan, command.AsLoadSave(), time_now);
            }
            else if (command.IsStatistics())
            {
                return ExecuteStatistics.executeCommand(stan, command.AsStatistics(), time_now);
            }
            else if (command.IsPipes())
            {
                return ExecutePipes.executeCommand(stan, command.AsPipes(), time_now);
            }
            else if (command.IsForm())
            {
                return ExecuteForm.executeCommand(stan, command.AsForm(), time_now);
            }
            else
            {
                Deb.die("nie znany rodzaj komendy " + command.ToString());
            }

            // Only the start branch and the unknown-kind branch reach this line, so the list is
            // either the one load-all command or empty.
            return CommandResult.Mk(stan, CommandResult_extCommands.Mk(commands.ToArray()));
        }
    }
}
