/*
 * Record of three fields kept in an Imm dictionary under the keys servers, id and installation.
 * Getters wrap the stored Imm in its field type. Each setter takes the dictionary from AsDict,
 * replaces one key and returns a new Login around a new Imm; the readonly field of this instance
 * is not reassigned. Mk builds all three keys in one call.
 */
using System.Collections.Generic;

using thislib = Calraro;
using PTD = Calraro.PTD;

namespace TALVERIO {
	public class Login {
		private Login(thislib.Imm imm) {
			this.imm=imm;
		}
		readonly thislib.Imm imm;
		public static Login FromImm(thislib.Imm imm){ return new Login(imm);}
		public thislib.Imm ToImm(){ return imm; }

		public static void Ensure(thislib.Imm imm){
		
		}
		public static void Ensure2(thislib.Imm imm){
			// Each of the three keys is read and passed to its field type's Ensure2, in the order
			// servers, id, installation.
			Login_servers.Ensure2(imm["servers"])
		;
			PTD.PTDString.Ensure2(imm["id"])
		;
			PTD.PTDString.Ensure2(imm["installation"])
		;
		
		}
		public override string ToString(){ return this.imm.ToString(); }
		public Login_servers GetServers(){ return Login_servers.FromImm(this.imm["servers"]); }
		public Login SetServers(Login_servers value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["servers"] = value.ToImm();
			return new Login(new thislib.Imm(d));
		}
		public PTD.PTDString GetId(){ return PTD.PTDString.FromImm(this.imm["id"]); }
		public Login SetId(PTD.PTDString value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["id"] = value.ToImm();
			return new Login(new thislib.Imm(d));
		}
		public PTD.PTDString GetInstallation(){ return PTD.PTDString.FromImm(this.imm["installation"]); }
		public Login SetInstallation(PTD.PTDString value){
			Dictionary<string,thislib.Imm> d = this.imm.AsDict();
			d["installation"] = value.ToImm();
			return new Login(new thislib.Imm(d));
		}
		public static Login Mk(Login_servers servers,PTD.PTDString id,PTD.PTDString installation){
			Dictionary<string,thislib.Imm> d = new Dictionary<string,thislib.Imm>(){
				{"servers",servers.ToImm()},
				{"id",id.ToImm()},
				{"installation",installation.ToImm()}
			};
			return new Login(new thislib.Imm(d));
		}
	}
}
