/*
 * Pairs a DownloadFile with a Login under the keys "file" and "login" in one dictionary-shaped
 * Imm. Getters wrap each value in its type, setters return a new ExtCommanddownload, Mk builds
 * both keys, and Ensure2 validates file and then login.
 */
using System;
using System.Collections.Generic;
using Calraro;
using Calraro.PTD;

namespace TALVERIO {
public class ExtCommanddownload {

	private readonly Imm imm;

	private ExtCommanddownload(Imm imm) {
		this.imm = imm;
	}

	public static ExtCommanddownload FromImm(Imm imm) {
		return new ExtCommanddownload(imm);
	}

	public Imm ToImm() {
		return imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	public static void Ensure2(Imm imm)
	{
		DownloadFile.Ensure(imm["file"]);
		Login.Ensure(imm["login"]);
	}

	public override String ToString() {
		return imm.ToString();
	}

	public DownloadFile GetFile() {
		return DownloadFile.FromImm(imm["file"]);

	}

	/// <summary>
	/// Takes the dictionary from AsDict, replaces only "file" and wraps the result in a new Imm and
	/// a new ExtCommanddownload.
	/// </summary>
	public ExtCommanddownload SetFile(DownloadFile value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["file"] = value.ToImm();
		return new ExtCommanddownload(new Imm(dict));
	}

	public Login GetLogin() {
		return Login.FromImm(imm["login"]);

	}

	public ExtCommanddownload SetLogin(Login value) {
		Dictionary<string,Imm> dict = imm.AsDict();
		dict["login"] = value.ToImm();
		return new ExtCommanddownload(new Imm(dict));
	}

	public static ExtCommanddownload Mk(DownloadFile file, Login login) {
		Dictionary<string,Imm> dict = new Dictionary<string,Imm>();
		dict["file"] = file.ToImm();
		dict["login"] = login.ToImm();
		return new ExtCommanddownload(new Imm(dict));
	}
}

} // TALVERIO
