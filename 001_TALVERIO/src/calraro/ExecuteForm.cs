/*
 * Turns a form command into state changes and external commands. Closing hands the whole state to
 * load/save, and GetLogin sends the stored login back to the form. SetLogin stores the new server
 * list, raises a counter in the setting's time stamp and asks for the setting to be saved. Offline
 * asks load/save to load the chosen file together with the login id.
 */
using System.Collections.Generic;
using System.Linq;
using Calraro.PTD;

namespace TALVERIO.calraro
{
    class ExecuteForm
    {
        public static CommandResult executeCommand(State stan, Commandform command, long time_now)
        {
            List<ExtCommand> eRes = new List<ExtCommand>();

            if (command.IsClosing())
            {
                eRes.Add(ExtCommand.MkLoadsave(ExtCommandloadsave.MkClosing(stan))); 
            }
            else if (command.IsGetLogin())
            {
                Login login = function.getNetLogin(stan);
                eRes.Add(ExtCommand.MkForm(ExtCommandform.MkLogin(login)));
            }
            else if (command.IsSetLogin())
            {
                Setting sett = stan.GetSetting().AsSetting();
                Login login=sett.GetLogin().SetServers(command.AsSetLogin().GetServers());
                sett = sett.SetLogin(login);

                // The stamp is 19 characters, optionally followed by ';' and a counter;
                // Substring(20) skips the separator. For example, stamp;0007 reads 7 and becomes
                // stamp;0008, and a bare stamp becomes stamp;0001. A counter that fails to parse
                // counts as 0.
                string stime = sett.GetTime().AsOld();
                int counter=0;
                if (stime.Length > 19)
                {
                    int.TryParse(stime.Substring(20), out counter);
                    stime = stime.Substring(0, 19);
                }
                counter++;
                stime = stime + ";" + ("0000".Substring(counter.ToString().Length)) + counter;
                sett = sett.SetTime(OptionalTime.MkOld(stime));

                stan = stan.SetSetting(Setting_var.MkSetting(sett));

                eRes.Add(ExtCommand.MkLoadsave(ExtCommandloadsave.MkSave(ExtCommandloadsavesave.MkSetting(sett))));
            }
            else if (command.IsOffline())
            {
                eRes.Add(ExtCommand.MkLoadsave(ExtCommandloadsave.MkLoad(
                                    ExtCommandloadsaveload.MkOffline(ExtCommandloadsaveloadoffline.Mk(command.AsOffline(), stan.GetSetting().AsSetting().GetLogin().GetId())))));
            }
            else
                Deb.die("nie znana komenda ExecuteLoadSave: " + command);


            return CommandResult.Mk(stan, CommandResult_extCommands.Mk(eRes.ToArray()));
        }
    }

}
