/*
 * Once a minute, samples performance counters for the "TALVERIO" process, the "FENTATO" process
 * and the "_Total" instance, and posts them to system.php. Run keeps one dictionary of form fields
 * and resets it on each pass. It fills the fields from the counters when the process is found,
 * adds a Unix timestamp and sends everything through Common.post with Program.login. Errors inside
 * a pass are logged and the loop goes on to the next pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;

using System.Net;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Security.Principal;
using System.Threading;


namespace TALVERIO
{
    class RestartSystemInfo
    {
        /// <summary>
        /// Returns the first process whose name matches exactly, or null when none does. Process
        /// names carry no ".exe" suffix.
        /// </summary>
        private static Process CurrentlyRunning(String sProcessName)
        {
            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                // Under Mono a process that has exited since the listing throws on ProcessName.
                try { if (process.ProcessName == sProcessName) return process; } catch (InvalidOperationException) { }
            }

            return null;
        }


        public static void Run()
        {


            string old_ProcessStatus = null;
            
            // Reused across passes. Every key is rewritten on each pass, so values from an earlier
            // pass never reach a later report.
            Dictionary<String,String> curlparams = new Dictionary<String,String>();



            Process running;


            String currentlyRunning = "TALVERIO";

            while (true)
            {
                try
                {

                    // Passing true forces a full garbage collection before the total is read; the
                    // returned value is discarded.
                    GC.GetTotalMemory(true); //method for garbage collection
                     running = CurrentlyRunning(currentlyRunning);

                    curlparams["ProcessName"] = currentlyRunning;

                    // Defaults sent when the process is absent: status "Not Started" and empty
                    // strings for every number.
                    curlparams["ProcessStatus"] = "Not Started";
                    curlparams["WorkingSetMemory"] = "";
                    curlparams["WorkingSetPrivateMemory"] = "";
                    curlparams["WorkingSetPeakMemory"] = "";
                    curlparams["ThreadCount"] = "";
                    curlparams["HandleCount"] = "";

                    curlparams["TotalProcessorTime"] = "";
                    curlparams["UserProcessorTime"] = "";
                    curlparams["PrivilegedProcessorTime"] = "";

                    curlparams["TotalProcessorTimeForm"] = "";
                    curlparams["UserProcessorTimeForm"] = "";
                    curlparams["PrivilegedProcessorTimeForm"] = "";

                    curlparams["TotalProcessorTimeTotal"] = "";
                    curlparams["UserProcessorTimeTotal"] = "";
                    curlparams["PrivilegedProcessorTimeTotal"] = "";


                    if (running != null)
                    {

                        // Refresh drops cached process data so that Responding and ProcessName are
                        // read fresh.
                        running.Refresh();
                        String processStatus;
                        if (running.Responding)
                        {
                            processStatus = "Running";
                        }
                        else
                        {
                            processStatus = "Not Responding";
                        }


                        // Mono keys the Process counters by process id, Windows by process name.
                        string instance = Type.GetType("Mono.Runtime") != null ? running.Id.ToString() : running.ProcessName;
                        // Rate counters such as % Processor Time need two samples. The first
                        // NextValue below returns 0 and only sets the starting point; the reading
                        // taken after the one-second sleep gives the average over that second.
                        PerformanceCounter processorTime = new PerformanceCounter("Process", "% Processor Time", instance);
                        PerformanceCounter userTime = new PerformanceCounter("Process", "% User Time", instance);
                        PerformanceCounter privilegedTime = new PerformanceCounter("Process", "% Privileged Time", instance);



                        PerformanceCounter wsetMemory = new PerformanceCounter("Process", "Working Set", instance);
                        PerformanceCounter wsetMemoryPeak = new PerformanceCounter("Process", "Working Set Peak", instance);
                        PerformanceCounter threadCount = new PerformanceCounter("Process", "Thread Count", instance);
                        PerformanceCounter handleCount = new PerformanceCounter("Process", "Handle Count", instance);

                        
                        processorTime.NextValue();
                        userTime.NextValue();
                        privilegedTime.NextValue();




                        // The "FENTATO" counters are looked up by name on both platforms. If no
                        // such process runs, NextValue throws, a warning is logged and the
                        // matching fields stay empty.
                        PerformanceCounter processorTimeForm = new PerformanceCounter("Process", "% Processor Time", "FENTATO");
                        PerformanceCounter userTimeForm = new PerformanceCounter("Process", "% User Time", "FENTATO");
                        PerformanceCounter privilegedTimeForm = new PerformanceCounter("Process", "% Privileged Time", "FENTATO");

                        try
                        {
                            processorTimeForm.NextValue();
                            userTimeForm.NextValue();
                            privilegedTimeForm.NextValue();
                        }
                        catch(Exception e)
                        {
                            Deb.print("nie ma FENTATO","W");
                        }



                        // The "_Total" counters get the same priming and the same warning on
                        // failure.
                        PerformanceCounter processorTimeTotal = new PerformanceCounter("Process", "% Processor Time", "_Total");
                        PerformanceCounter userTimeTotal = new PerformanceCounter("Process", "% User Time", "_Total");
                        PerformanceCounter privilegedTimeTotal = new PerformanceCounter("Process", "% Privileged Time", "_Total");

                        try
                        {
                            processorTimeTotal.NextValue();
                            userTimeTotal.NextValue();
                            privilegedTimeTotal.NextValue();
                        }
                        catch(Exception e)
                        {
                            Deb.print("nie ma Total","W");
                        }




                        // This one-second wait is the sampling interval for all nine rate counters
                        // primed above.
                        System.Threading.Thread.Sleep(1000);
                    

                        curlparams["ProcessName"] = running.ProcessName;

                        curlparams["ProcessStatus"] = processStatus;

                        // Working Set counters are in bytes, so dividing by 1024 sends kilobytes;
                        // for example, 52428800 bytes becomes 51200.
                        curlparams["WorkingSetMemory"] = (wsetMemory.NextValue() / 1024).ToString();
                        // The private working set is not sampled, and a constant "0" is sent in
                        // its place.
                        curlparams["WorkingSetPrivateMemory"] = "0";
                        curlparams["WorkingSetPeakMemory"] = (wsetMemoryPeak.NextValue() / 1024).ToString();
                        // Thread and handle counts are instant values and need no priming.
                        curlparams["ThreadCount"] = threadCount.NextValue().ToString();
                        curlparams["HandleCount"] = handleCount.NextValue().ToString();

                        curlparams["TotalProcessorTime"] = processorTime.NextValue().ToString();
                        curlparams["UserProcessorTime"] = userTime.NextValue().ToString();
                        curlparams["PrivilegedProcessorTime"] = privilegedTime.NextValue().ToString();


                        try
                        {
                            // If a read here throws, the fields not yet set keep the empty
                            // defaults from the start of the pass.
                            curlparams["TotalProcessorTimeForm"] = processorTimeForm.NextValue().ToString();
                            curlparams["UserProcessorTimeForm"] = userTimeForm.NextValue().ToString();
                            curlparams["PrivilegedProcessorTimeForm"] = privilegedTimeForm.NextValue().ToString();
                        }
                        catch(Exception e)
                        {
                            Deb.print("nie ma FENTATO", "W");
                        }




                        try
                        {
                            curlparams["TotalProcessorTimeTotal"] = processorTimeTotal.NextValue().ToString();
                            curlparams["UserProcessorTimeTotal"] = userTimeTotal.NextValue().ToString();
                            curlparams["PrivilegedProcessorTimeTotal"] = privilegedTimeTotal.NextValue().ToString();
                        }
                        catch(Exception e)
                        {
                            Deb.print("nie ma Total", "W");
                        }

                        // All thirteen counters are disposed once read, because new ones are
                        // created on every pass.
                        foreach (PerformanceCounter counter in new[] { processorTime, userTime, privilegedTime, wsetMemory, wsetMemoryPeak, threadCount, handleCount,
                            processorTimeForm, userTimeForm, privilegedTimeForm, processorTimeTotal, userTimeTotal, privilegedTimeTotal })
                            counter.Dispose();
                    }
                
                

                    // Seconds since the Unix epoch, rounded to a whole second; for example,
                    // 1700000000.6 s is sent as "1700000001".
                    TimeSpan sinceEpoch = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0);

                    curlparams["timestamp"] = ((long)Math.Round(sinceEpoch.TotalSeconds)).ToString();
    
                    try
                    {
                        // The URL-encoded fields go to system.php and the server's reply is
                        // logged. Network and I/O failures are logged as warnings and the pass
                        // ends normally; any other exception falls to the outer catch.
                        Deb.print(Common.post(Common.encodeDictToUrl(curlparams), ref Program.login, "system.php"));
                    }
                    catch (WebException e)
                    {
                        Deb.print("blad z siecia: " + e.ToString(),"W");
                    }
                    catch (IOException e)
                    {
                        Deb.print("blad z IO: " + e.ToString(), "W");
                    }

                    
                }
                catch(Exception e)
                {
                    // Catching everything here keeps the reporting loop alive after a failed pass.
                    Deb.print("while: " + e.ToString(),"E");
                }


                // With the one-second sample, the loop repeats about every 60 seconds when the
                // process runs and about every 59 seconds when it does not, plus the time spent
                // posting.
                System.Threading.Thread.Sleep(59000);
            }



        }

        
    }
}
