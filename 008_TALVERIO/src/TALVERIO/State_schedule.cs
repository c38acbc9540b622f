/*
 * Tagged union with a "play" case holding a play value and a "start" case with no payload; MkPlay
 * and MkStart build it, and it is checked through Imm.Is and Imm.As.
 */
using Calraro;
using Imm = Calraro.Imm;
using TALVERIO;
using Calraro.PTD;

namespace TALVERIO {
	public class State_schedule {

		//Contructors
		private readonly Imm imm;
		private State_schedule(Imm imm) {
			this.imm = imm;
		}

		public static State_schedule FromImm(Imm imm) {
			return new State_schedule(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		public static void Ensure2(Imm imm) {
			bool variantOk = false;
			if (imm.Is("play")) {
				variantOk = true;
				play.Ensure(imm.As("play"));
			}
			// "start" carries no payload, so matching the tag is the whole check.
			if (imm.Is("start")) {
				variantOk = true;
			}
			if (!variantOk) {
				throw new PTDTypeErrorException();
			}
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		public bool IsPlay() {
			return imm.Is("play");
		}

		public static State_schedule MkPlay(play var) {
			return new State_schedule(Imm.Variant("play", var.ToImm()));
		}

		public play AsPlay() {
			// Throws InvalidOperationException for a "start" value, since Imm.As needs a matching
			// tag.
			return play.FromImm(imm.As("play"));
		}

		public bool IsStart() {
			return imm.Is("start");
		}

		public static State_schedule MkStart() {
			return new State_schedule(Imm.Variant("start"));
		}

	}
}
