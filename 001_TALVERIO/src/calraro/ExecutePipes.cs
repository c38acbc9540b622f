/*
 * Accepts the Reset and Viewed pipe commands without changing the run part or the play schedule,
 * and produces no external commands. Any other variant goes to Deb.die.
 */
using System.Collections.Generic;
using System.Linq;
using Calraro.PTD;

namespace TALVERIO.calraro
{
    class ExecutePipes
    {
        public static CommandResult executeCommand(State stan, Commandpipes command, long time_now)
        {
            List<ExtCommand> eRes = new List<ExtCommand>();

            State_run stan_run = stan.GetRun();
            play play_var = stan.GetSchedule().AsPlay();

            if (command.IsReset())
            {

            }
            else
                if (command.IsViewed())
                {

                }
                else
                    Deb.die("nie znany wariant " + command);

            // The state is rebuilt from the values read at the start, and the schedule is wrapped
            // again as Play.
            stan = State.Mk(stan_run, stan.GetSetup(), stan.GetSetting(), State_schedule.MkPlay(play_var));

            return CommandResult.Mk(stan, CommandResult_extCommands.Mk(eRes.ToArray()));
        }
    }
}
