/*
 * Runs the dispatcher that forwards queued pipe commands to child processes. Each command is
 * dequeued, turned into an Imm, and then either applied locally (brightness) or serialized with
 * BinaryFormatter into a pipe. Per-entity FENTATO windows are created, prioritised, told to
 * dispose or killed by unique id, while cabinet and RSS messages go to one shared TALVERIO_C
 * overlay. The windows dictionary is the only record of live windows, so load must come before
 * play, dispose or kill for the same id.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Windows.Forms;
using System.Diagnostics;
using Calraro;
using System.Runtime.Serialization.Formatters.Binary;

namespace TALVERIO
{
    class Pipes
    {
        public static void Run(CommQueue<Command> dispQ, CommQueue<ExtCommand>
            pipeQ)
        {
    // Maps each entity's unique id to its child process and pipe; entries are added on load and
    // removed only on kill.
    Dictionary<int, FENTATO_entity> windows = new Dictionary<int, FENTATO_entity>();
            // Created once, before the loop, so the overlay process starts with the dispatcher and
            // serves every cabinets and RSS command.
            TALVERIO_C overlay = new TALVERIO_C();
            BinaryFormatter formatter = new BinaryFormatter();
            while (true)
            {
                ExtCommandpipe command = null;
                try
                {
                    ExtCommand command_pack = pipeQ.Dequeue();
                    command = command_pack.AsPipe();
                    // The whole command, not just its payload, is written to a child, so the child
                    // sees the same variant the dispatcher branched on.
                    Imm imm = command.ToImm();
                    if (command.IsBrightness())
                    {
                        ExtCommandpipebrightness bright = command.AsBrightness
                            ();
                        bool set_ok = Brightness.SetBrightnessContrastGamma(bright.GetBright(), bright.GetContrast(), bright.GetGamma());
                        if (!set_ok)
                        {
            Deb.print("Nie ustawil jasnosci: B" + bright.GetBright() + " C" +
                bright.GetContrast() + " G" + bright.GetGamma(), "W");
                        }
                    }
                    else
                    {
                        if (command.IsLoad())
                        {
                            Cache_entity ent = command.AsLoad();
                            // Dictionary.Add throws on an id that is already present, which lands
                            // in the outer handler.
                            windows.Add(ent.GetUnic_id(), new
                                FENTATO_entity(ent));
                            formatter.Serialize(windows[ent.GetUnic_id()].
                                pipeServerOut, imm);
                        }
                        else
                        {
                            if (command.IsPlay())
                            {
                                // Raised above the below-normal priority every window starts with;
                                // an id not in the dictionary throws here and goes to the outer
                                // handler.
                                windows[command.AsPlay()].processClient.
                                    PriorityClass = ProcessPriorityClass.AboveNormal;
                                formatter.Serialize(windows[command.AsPlay()
                                    ].pipeServerOut, imm);
                            }
                            else
                            {
                                if (command.IsDispose())
                                {
                                    formatter.Serialize(windows[command
                                        .AsDispose()].pipeServerOut, imm);
                                }
                                else
                                {
                                    if (command.IsKill())
                                    {
                                        // A failed kill, including one for an unknown id, is
                                        // swallowed so the entry is still removed below; Remove on
                                        // a missing key just returns false.
                                        try
                                        {
                                            windows[command.AsKill()].
                                                processClient.Kill();
                  Deb.print("konieczny był Kill okna: " + windows[command
                      .AsKill()].ent, "W");
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        windows.Remove(command.AsKill());
                                    }
                                    else
                                    {
                                        if (command.IsCabinets())
                                        {
                                formatter.Serialize(overlay.pipeServerOut, imm);
                                        }
                                        else
                                        {
                                            if (command.IsRss())
                                            {
                                        formatter.Serialize(overlay.pipeServerOut, imm);
                                            }
                                            else
                                            {
                                // Any variant not handled above is treated as fatal.
                                Deb.die(
                            "nie znana komenda w Pipes: " + command);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
            // Logs the command that failed, which is still null if Dequeue or AsPipe threw, then
            // hands the exception to Deb.die.
            Deb.print("nie wykonano komendy: " + command);
            Deb.die("blad w piper: " + ex);
                }
            }
        }
    }
}
