/*
 * Holds the program's top-level state in one dictionary Imm with four parts: run, setup, the
 * setting variant and the schedule. Getters wrap the stored part without checking it. Each setter
 * writes one key into the dictionary from AsDict and returns a new State wrapping it, so callers
 * must keep the result. Ensure2 passes each part to that type's Ensure.
 */
using System.Collections.Generic;
using Calraro;

namespace TALVERIO
{
    public class State
    {
        private readonly Calraro.Imm imm;
        
        private State(Calraro.Imm imm)
        {
            this.imm = imm;
        }

        public static State FromImm(Calraro.Imm imm)
        {
            return new State(imm);
        }

        public Calraro.Imm ToImm()
        {
            return imm;
        }
        
        public static void Ensure(Calraro.Imm imm)
        {
        }
        public static void Ensure2(Calraro.Imm imm)
        {
            // Each lookup assumes its key exists, so these four keys must match those Mk writes.
            State_run.Ensure(imm["run"]);
            State_setup.Ensure(imm["setup"]);
            Setting_var.Ensure(imm["setting"]);
            State_schedule.Ensure(imm["schedule"]);
        }
        
        public override string ToString()
        {
            return imm.ToString();
        }
        
        public State_run GetRun()
        {
            return State_run.FromImm(imm["run"]);
        }
        
        public State SetRun(State_run value)
        {
            // Only the named key changes; the other keys carry over from the current dictionary.
            var dict = imm.AsDict();
            dict["run"] = value.ToImm();
            return new State(new Imm(dict));
        }
        
        public State_setup GetSetup()
        {
            return State_setup.FromImm(imm["setup"]);
        }
        
        public State SetSetup(State_setup value)
        {
            var dict = imm.AsDict();
            dict["setup"] = value.ToImm();
            return new State(new Imm(dict));
        }
        
        public Setting_var GetSetting()
        {
            return Setting_var.FromImm(imm["setting"]);
        }
        
        public State SetSetting(Setting_var value)
        {
            var dict = imm.AsDict();
            dict["setting"] = value.ToImm();
            return new State(new Imm(dict));
        }
        
        public State_schedule GetSchedule()
        {
            return State_schedule.FromImm(imm["schedule"]);
        }
        
        public State SetSchedule(State_schedule value)
        {
            var dict = imm.AsDict();
            dict["schedule"] = value.ToImm();
            return new State(new Imm(dict));
        }
        
        /// <summary>
        /// Writes all four keys, the same names every getter, setter and Ensure2 read, so renaming
        /// one means renaming it everywhere.
        /// </summary>
        public static State Mk(State_run run, State_setup setup, Setting_var setting, State_schedule schedule)
		{
            var dict = new Dictionary<string, Imm>();
            dict["run"] = run.ToImm();
            dict["setup"] = setup.ToImm();
            dict["setting"] = setting.ToImm();
            dict["schedule"] = schedule.ToImm();
            return new State(new Imm(dict));
		}
	}
}
