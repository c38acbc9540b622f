/*
 * A tagged variant stored as a Calraro variant Imm, with two cases: info with no payload, and add
 * carrying Statistic_rows. The Mk methods build each case, and the Is and As methods read it back.
 */
namespace TALVERIO
{
public class SendDatastatistic
{
	private readonly Calraro.Imm imm;
	private SendDatastatistic(Calraro.Imm imm)
	{
		this.imm = imm;
	}
	public static SendDatastatistic FromImm(Calraro.Imm imm)
	{
		return new SendDatastatistic(imm);
	}
	public Calraro.Imm ToImm()
	{
		return imm;
	}
	public static void Ensure(Calraro.Imm imm)
	{
	}
	/// <summary>
	/// Accepts either tag and checks the add payload with Statistic_rows.Ensure; anything else
	/// throws PTDTypeErrorException.
	/// </summary>
	public static void Ensure2(Calraro.Imm imm)
	{
		var ok = false;
		if(imm.Is("info"))
			{ ok = true; }
		if(imm.Is("add"))
			{ ok = true; Statistic_rows.Ensure(imm.As("add")); }
		if(!ok) throw new Calraro.PTDTypeErrorException();
	}
	public override string ToString()
	{
		return imm.ToString();
	}
	public bool IsInfo()
	{
        return imm.Is("info");
    }
	public static SendDatastatistic MkInfo()
	{
            return new SendDatastatistic(Calraro.Imm.Variant("info"));
	}
	public bool IsAdd()
	{
        return imm.Is("add");
    }
	public static SendDatastatistic MkAdd(Statistic_rows var)
	{
            return new SendDatastatistic(Calraro.Imm.Variant("add", var.ToImm()));
	}
	/// <summary>
	/// Valid only after IsAdd is true.
	/// </summary>
	public Statistic_rows AsAdd(){
            return Statistic_rows.FromImm(imm.As("add"));
	}
}
}
