/*
 * Tagged union with a "first" case holding a PTDInt and a "data" case holding Statistic_rows;
 * MkFirst and MkData build the tags, Is checks them and As unwraps them.
 */
using Calraro;
using Imm = Calraro.Imm;
using TALVERIO;
using Calraro.PTD;

namespace TALVERIO {
	public class Commandstatistics {

		//Contructors
		private readonly Imm imm;
		private Commandstatistics(Imm imm) {
			this.imm = imm;
		}

		public static Commandstatistics FromImm(Imm imm) {
			return new Commandstatistics(imm);
		}

		public Imm ToImm() {
			return imm;
		}

		public static void Ensure(Imm imm) {
		}

		/// <summary>
		/// Each matching tag sends its payload to that case's check; a value with neither tag,
		/// including any untagged Imm, throws PTDTypeErrorException.
		/// </summary>
		public static void Ensure2(Imm imm) {
			bool variantOk = false;
			if (imm.Is("first")) {
				variantOk = true;
				Calraro.PTD.PTDInt.Ensure(imm.As("first"));
			}
			if (imm.Is("data")) {
				variantOk = true;
				Statistic_rows.Ensure(imm.As("data"));
			}
			if (!variantOk) {
				throw new PTDTypeErrorException();
			}
		}

		//Text representation
		public override string ToString() {
			return imm.ToString();
		}

		public bool IsFirst() {
			return imm.Is("first");
		}

		public static Commandstatistics MkFirst(Calraro.PTD.PTDInt var) {
			return new Commandstatistics(Imm.Variant("first", var.ToImm()));
		}

		public Calraro.PTD.PTDInt AsFirst() {
			// Throws InvalidOperationException from Imm.As unless the tag is "first".
			return Calraro.PTD.PTDInt.FromImm(imm.As("first"));
		}

		public bool IsData() {
			return imm.Is("data");
		}

		public static Commandstatistics MkData(Statistic_rows var) {
			return new Commandstatistics(Imm.Variant("data", var.ToImm()));
		}

		public Statistic_rows AsData() {
			// Throws InvalidOperationException unless the tag is "data".
			return Statistic_rows.FromImm(imm.As("data"));
		}

	}
}
