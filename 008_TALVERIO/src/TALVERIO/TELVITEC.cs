using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Calraro;
using Calraro.PTD;

#pragma warning disable 1591


namespace TALVERIO
{
/// <summary>
/// Tagged union of the commands exchanged: pipe, statistics, loadsave, form, post, timer or
/// download. The value is never changed after construction.
/// </summary>
public class ExtCommand
{
	private readonly Imm imm;

	private ExtCommand(Imm imm)
	{
		this.imm = imm;
	}

	public static ExtCommand FromImm(Imm imm)
	{
		return new ExtCommand(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	/// <summary>
	/// Empty on purpose in the shown code; full validation happens in Ensure2.
	/// </summary>
	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// Checks each known branch in turn and validates its payload; a value that matches none of
	/// them throws PTDTypeErrorException.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("pipe")) { found = true; ExtCommandpipe.Ensure(imm.As("pipe")); }
		if(imm.Is("statistics")) { found = true; ExtCommandstatistics.Ensure(imm.As("statistics")); }
		if(imm.Is("loadsave")) { found = true; ExtCommandloadsave.Ensure(imm.As("loadsave")); }
		if(imm.Is("form")) { found = true; ExtCommandform.Ensure(imm.As("form")); }
		if(imm.Is("post")) { found = true; ExtCommandpost.Ensure(imm.As("post")); }
		if(imm.Is("timer")) { found = true; ExtCommandtimer.Ensure(imm.As("timer")); }
		if(imm.Is("download")) { found = true; ExtCommanddownload.Ensure(imm.As("download")); }
		// Reached only when no branch name matched, so an unknown tag is rejected rather than
		// ignored.
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsPipe()
	{
		return imm.Is("pipe");
	}

	public static ExtCommand MkPipe(ExtCommandpipe var)
	{
		return new ExtCommand(Imm.Variant("pipe", var.ToImm()));
	}

	/// <summary>
	/// Reads the payload of the pipe branch; call IsPipe first, since the result on another branch
	/// depends on Imm.As.
	/// </summary>
	public ExtCommandpipe AsPipe()
	{
		return ExtCommandpipe.FromImm(imm.As("pipe"));
	}


	public bool IsStatistics()
	{
		return imm.Is("statistics");
	}

	public static ExtCommand MkStatistics(ExtCommandstatistics var)
	{
		return new ExtCommand(Imm.Variant("statistics", var.ToImm()));
	}

	public ExtCommandstatistics AsStatistics()
	{
		return ExtCommandstatistics.FromImm(imm.As("statistics"));
	}


	public bool IsLoadsave()
	{
		return imm.Is("loadsave");
	}

	public static ExtCommand MkLoadsave(ExtCommandloadsave var)
	{
		return new ExtCommand(Imm.Variant("loadsave", var.ToImm()));
	}

	public ExtCommandloadsave AsLoadsave()
	{
		return ExtCommandloadsave.FromImm(imm.As("loadsave"));
	}


	public bool IsForm()
	{
		return imm.Is("form");
	}

	public static ExtCommand MkForm(ExtCommandform var)
	{
		return new ExtCommand(Imm.Variant("form", var.ToImm()));
	}

	public ExtCommandform AsForm()
	{
		return ExtCommandform.FromImm(imm.As("form"));
	}


	public bool IsPost()
	{
		return imm.Is("post");
	}

	public static ExtCommand MkPost(ExtCommandpost var)
	{
		return new ExtCommand(Imm.Variant("post", var.ToImm()));
	}

	public ExtCommandpost AsPost()
	{
		return ExtCommandpost.FromImm(imm.As("post"));
	}


	public bool IsTimer()
	{
		return imm.Is("timer");
	}

	public static ExtCommand MkTimer(ExtCommandtimer var)
	{
		return new ExtCommand(Imm.Variant("timer", var.ToImm()));
	}

	public ExtCommandtimer AsTimer()
	{
		return ExtCommandtimer.FromImm(imm.As("timer"));
	}


	public bool IsDownload()
	{
		return imm.Is("download");
	}

	public static ExtCommand MkDownload(ExtCommanddownload var)
	{
		return new ExtCommand(Imm.Variant("download", var.ToImm()));
	}

	public ExtCommanddownload AsDownload()
	{
		return ExtCommanddownload.FromImm(imm.As("download"));
	}

}
}
namespace Calraro
{
/// <summary>
/// Thrown by the Ensure2 checks when a value does not have the expected shape or branch.
/// </summary>
public class PTDTypeErrorException : ApplicationException
{
	public PTDTypeErrorException()
	{
	}

	public PTDTypeErrorException(string message) : base(message)
	{
	}

	public PTDTypeErrorException(string message, Exception inner) : base(message, inner)
	{
	}

	/// <summary>
	/// Serialization constructor, needed so the exception can cross serialization boundaries like
	/// other ApplicationException types.
	/// </summary>
	protected PTDTypeErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
}
}
namespace TALVERIO
{
/// <summary>
/// Record with two fields, timery and post_queue; setters return a new State_run and leave this one
/// as it was.
/// </summary>
public class State_run
{
	private readonly Imm imm;

	private State_run(Imm imm)
	{
		this.imm = imm;
	}

	public static State_run FromImm(Imm imm)
	{
		return new State_run(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// Validates both fields; a missing or malformed field fails in the matching Ensure call.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		State_run_timery.Ensure(imm["timery"]);
		PostQueue.Ensure(imm["post_queue"]);
	}




	public override string ToString()
	{
		return imm.ToString();
	}


	public State_run_timery GetTimery()
	{
		return State_run_timery.FromImm(imm["timery"]);
	}

	/// <summary>
	/// Copies the field dictionary from AsDict and replaces one key, so only the returned value
	/// carries the new timery.
	/// </summary>
	public State_run SetTimery(State_run_timery value)
	{
		var temp = imm.AsDict();
		temp["timery"] = value.ToImm();
		return new State_run(new Imm(temp));
	}

	public PostQueue GetPost_queue()
	{
		return PostQueue.FromImm(imm["post_queue"]);
	}

	public State_run SetPost_queue(PostQueue value)
	{
		var temp = imm.AsDict();
		temp["post_queue"] = value.ToImm();
		return new State_run(new Imm(temp));
	}

	/// <summary>
	/// Sets both fields, so the result holds exactly the keys Ensure2 checks.
	/// </summary>
	public static State_run Mk(State_run_timery timery, PostQueue post_queue)
	{
		var temp = new Dictionary<string, Imm>();
		temp["timery"] = timery.ToImm();
		temp["post_queue"] = post_queue.ToImm();
		return new State_run(new Imm(temp));
	}

}
}
namespace TALVERIO
{
public class schedule_var
{
	private readonly Imm imm;

	private schedule_var(Imm imm)
	{
		this.imm = imm;
	}

	public static schedule_var FromImm(Imm imm)
	{
		return new schedule_var(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// The none branch carries no payload, so it only has to be present; incorrect carries a string
	/// and schedule a schedule.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("none")) { found = true;  }
		if(imm.Is("incorrect")) { found = true; Calraro.PTD.PTDString.Ensure(imm.As("incorrect")); }
		if(imm.Is("schedule")) { found = true; schedule.Ensure(imm.As("schedule")); }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsNone()
	{
		return imm.Is("none");
	}

	/// <summary>
	/// Builds the payload-free none branch.
	/// </summary>
	public static schedule_var MkNone()
	{
		return new schedule_var(Imm.Variant("none"));
	}

	public bool IsIncorrect()
	{
		return imm.Is("incorrect");
	}

	public static schedule_var MkIncorrect(Calraro.PTD.PTDString var)
	{
		return new schedule_var(Imm.Variant("incorrect", var.ToImm()));
	}

	public Calraro.PTD.PTDString AsIncorrect()
	{
		return Calraro.PTD.PTDString.FromImm(imm.As("incorrect"));
	}


	public bool IsSchedule()
	{
		return imm.Is("schedule");
	}

	public static schedule_var MkSchedule(schedule var)
	{
		return new schedule_var(Imm.Variant("schedule", var.ToImm()));
	}

	public schedule AsSchedule()
	{
		return schedule.FromImm(imm.As("schedule"));
	}

}
}
namespace TALVERIO
{
public class OptionalTime
{
	private readonly Imm imm;

	private OptionalTime(Imm imm)
	{
		this.imm = imm;
	}

	public static OptionalTime FromImm(Imm imm)
	{
		return new OptionalTime(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// Only none and old are valid; old must hold a string.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("none")) { found = true;  }
		if(imm.Is("old")) { found = true; Calraro.PTD.PTDString.Ensure(imm.As("old")); }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsNone()
	{
		return imm.Is("none");
	}

	public static OptionalTime MkNone()
	{
		return new OptionalTime(Imm.Variant("none"));
	}

	public bool IsOld()
	{
		return imm.Is("old");
	}

	public static OptionalTime MkOld(Calraro.PTD.PTDString var)
	{
		return new OptionalTime(Imm.Variant("old", var.ToImm()));
	}

	public Calraro.PTD.PTDString AsOld()
	{
		return Calraro.PTD.PTDString.FromImm(imm.As("old"));
	}

}
}
namespace TALVERIO
{
public class ExtCommandloadsaveloadoffline
{
	private readonly Imm imm;

	private ExtCommandloadsaveloadoffline(Imm imm)
	{
		this.imm = imm;
	}

	public static ExtCommandloadsaveloadoffline FromImm(Imm imm)
	{
		return new ExtCommandloadsaveloadoffline(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// Both file and id must be strings.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		Calraro.PTD.PTDString.Ensure(imm["file"]);
		Calraro.PTD.PTDString.Ensure(imm["id"]);
	}




	public override string ToString()
	{
		return imm.ToString();
	}


	public Calraro.PTD.PTDString GetFile()
	{
		return Calraro.PTD.PTDString.FromImm(imm["file"]);
	}

	/// <summary>
	/// Returns a copy with file replaced; id is carried over from the current dictionary.
	/// </summary>
	public ExtCommandloadsaveloadoffline SetFile(Calraro.PTD.PTDString value)
	{
		var temp = imm.AsDict();
		temp["file"] = value.ToImm();
		return new ExtCommandloadsaveloadoffline(new Imm(temp));
	}

	public Calraro.PTD.PTDString GetId()
	{
		return Calraro.PTD.PTDString.FromImm(imm["id"]);
	}

	public ExtCommandloadsaveloadoffline SetId(Calraro.PTD.PTDString value)
	{
		var temp = imm.AsDict();
		temp["id"] = value.ToImm();
		return new ExtCommandloadsaveloadoffline(new Imm(temp));
	}

	public static ExtCommandloadsaveloadoffline Mk(Calraro.PTD.PTDString file, Calraro.PTD.PTDString id)
	{
		var temp = new Dictionary<string, Imm>();
		temp["file"] = file.ToImm();
		temp["id"] = id.ToImm();
		return new ExtCommandloadsaveloadoffline(new Imm(temp));
	}

}
}
namespace TALVERIO
{
public class Commandpipes
{
	private readonly Imm imm;

	private Commandpipes(Imm imm)
	{
		this.imm = imm;
	}

	public static Commandpipes FromImm(Imm imm)
	{
		return new Commandpipes(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// viewed holds a Cache_entity and reset an integer; any other tag throws.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("viewed")) { found = true; Cache_entity.Ensure(imm.As("viewed")); }
		if(imm.Is("reset")) { found = true; Calraro.PTD.PTDInt.Ensure(imm.As("reset")); }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsViewed()
	{
		return imm.Is("viewed");
	}

	public static Commandpipes MkViewed(Cache_entity var)
	{
		return new Commandpipes(Imm.Variant("viewed", var.ToImm()));
	}

	public Cache_entity AsViewed()
	{
		return Cache_entity.FromImm(imm.As("viewed"));
	}


	public bool IsReset()
	{
		return imm.Is("reset");
	}

	public static Commandpipes MkReset(Calraro.PTD.PTDInt var)
	{
		return new Commandpipes(Imm.Variant("reset", var.ToImm()));
	}

	public Calraro.PTD.PTDInt AsReset()
	{
		return Calraro.PTD.PTDInt.FromImm(imm.As("reset"));
	}

}
}
namespace TALVERIO
{
public class Cache_entity_mat
{
	private readonly Imm imm;

	private Cache_entity_mat(Imm imm)
	{
		this.imm = imm;
	}

	public static Cache_entity_mat FromImm(Imm imm)
	{
		return new Cache_entity_mat(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// black holds a Coordinate and content a Cache_mat.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("black")) { found = true; Coordinate.Ensure(imm.As("black")); }
		if(imm.Is("content")) { found = true; Cache_mat.Ensure(imm.As("content")); }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsBlack()
	{
		return imm.Is("black");
	}

	public static Cache_entity_mat MkBlack(Coordinate var)
	{
		return new Cache_entity_mat(Imm.Variant("black", var.ToImm()));
	}

	public Coordinate AsBlack()
	{
		return Coordinate.FromImm(imm.As("black"));
	}


	public bool IsContent()
	{
		return imm.Is("content");
	}

	public static Cache_entity_mat MkContent(Cache_mat var)
	{
		return new Cache_entity_mat(Imm.Variant("content", var.ToImm()));
	}

	public Cache_mat AsContent()
	{
		return Cache_mat.FromImm(imm.As("content"));
	}

}
}
namespace TALVERIO
{
public class Setting_var
{
	private readonly Imm imm;

	private Setting_var(Imm imm)
	{
		this.imm = imm;
	}

	public static Setting_var FromImm(Imm imm)
	{
		return new Setting_var(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// start has no payload, while setting and incorrect carry a Setting and a string.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("setting")) { found = true; Setting.Ensure(imm.As("setting")); }
		if(imm.Is("start")) { found = true;  }
		if(imm.Is("incorrect")) { found = true; Calraro.PTD.PTDString.Ensure(imm.As("incorrect")); }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsSetting()
	{
		return imm.Is("setting");
	}

	public static Setting_var MkSetting(Setting var)
	{
		return new Setting_var(Imm.Variant("setting", var.ToImm()));
	}

	public Setting AsSetting()
	{
		return Setting.FromImm(imm.As("setting"));
	}


	public bool IsStart()
	{
		return imm.Is("start");
	}

	public static Setting_var MkStart()
	{
		return new Setting_var(Imm.Variant("start"));
	}

	public bool IsIncorrect()
	{
		return imm.Is("incorrect");
	}

	public static Setting_var MkIncorrect(Calraro.PTD.PTDString var)
	{
		return new Setting_var(Imm.Variant("incorrect", var.ToImm()));
	}

	public Calraro.PTD.PTDString AsIncorrect()
	{
		return Calraro.PTD.PTDString.FromImm(imm.As("incorrect"));
	}

}
}
namespace TALVERIO
{
public class ExtCommandtimer
{
	private readonly Imm imm;

	private ExtCommandtimer(Imm imm)
	{
		this.imm = imm;
	}

	public static ExtCommandtimer FromImm(Imm imm)
	{
		return new ExtCommandtimer(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// time must be a double and typ a TypTimer.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		Calraro.PTD.PTDDouble.Ensure(imm["time"]);
		TypTimer.Ensure(imm["typ"]);
	}




	public override string ToString()
	{
		return imm.ToString();
	}


	public Calraro.PTD.PTDDouble GetTime()
	{
		return Calraro.PTD.PTDDouble.FromImm(imm["time"]);
	}

	public ExtCommandtimer SetTime(Calraro.PTD.PTDDouble value)
	{
		var temp = imm.AsDict();
		temp["time"] = value.ToImm();
		return new ExtCommandtimer(new Imm(temp));
	}

	public TypTimer GetTyp()
	{
		return TypTimer.FromImm(imm["typ"]);
	}

	public ExtCommandtimer SetTyp(TypTimer value)
	{
		var temp = imm.AsDict();
		temp["typ"] = value.ToImm();
		return new ExtCommandtimer(new Imm(temp));
	}

	public static ExtCommandtimer Mk(Calraro.PTD.PTDDouble time, TypTimer typ)
	{
		var temp = new Dictionary<string, Imm>();
		temp["time"] = time.ToImm();
		temp["typ"] = typ.ToImm();
		return new ExtCommandtimer(new Imm(temp));
	}

}
}
namespace TALVERIO
{
public class Commandstart
{
	private readonly Imm imm;

	private Commandstart(Imm imm)
	{
		this.imm = imm;
	}

	public static Commandstart FromImm(Imm imm)
	{
		return new Commandstart(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// form is the only valid branch, and it has no payload.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("form")) { found = true;  }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsForm()
	{
		return imm.Is("form");
	}

	public static Commandstart MkForm()
	{
		return new Commandstart(Imm.Variant("form"));
	}

}
}
namespace TALVERIO
{
public class ExtCommandloadsaveload
{
	private readonly Imm imm;

	private ExtCommandloadsaveload(Imm imm)
	{
		this.imm = imm;
	}

	public static ExtCommandloadsaveload FromImm(Imm imm)
	{
		return new ExtCommandloadsaveload(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// number holds an integer, offline a file and id pair, and all has no payload.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("number")) { found = true; Calraro.PTD.PTDInt.Ensure(imm.As("number")); }
		if(imm.Is("offline")) { found = true; ExtCommandloadsaveloadoffline.Ensure(imm.As("offline")); }
		if(imm.Is("all")) { found = true;  }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsNumber()
	{
		return imm.Is("number");
	}

	public static ExtCommandloadsaveload MkNumber(Calraro.PTD.PTDInt var)
	{
		return new ExtCommandloadsaveload(Imm.Variant("number", var.ToImm()));
	}

	public Calraro.PTD.PTDInt AsNumber()
	{
		return Calraro.PTD.PTDInt.FromImm(imm.As("number"));
	}


	public bool IsOffline()
	{
		return imm.Is("offline");
	}

	public static ExtCommandloadsaveload MkOffline(ExtCommandloadsaveloadoffline var)
	{
		return new ExtCommandloadsaveload(Imm.Variant("offline", var.ToImm()));
	}

	public ExtCommandloadsaveloadoffline AsOffline()
	{
		return ExtCommandloadsaveloadoffline.FromImm(imm.As("offline"));
	}


	public bool IsAll()
	{
		return imm.Is("all");
	}

	public static ExtCommandloadsaveload MkAll()
	{
		return new ExtCommandloadsaveload(Imm.Variant("all"));
	}

}
}
namespace TALVERIO
{
public class entitycontent
{
	private readonly Imm imm;

	private entitycontent(Imm imm)
	{
		this.imm = imm;
	}

	public static entitycontent FromImm(Imm imm)
	{
		return new entitycontent(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// Both l and m must be integers.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		Calraro.PTD.PTDInt.Ensure(imm["l"]);
		Calraro.PTD.PTDInt.Ensure(imm["m"]);
	}




	public override string ToString()
	{
		return imm.ToString();
	}


	public Calraro.PTD.PTDInt GetL()
	{
		return Calraro.PTD.PTDInt.FromImm(imm["l"]);
	}

	public entitycontent SetL(Calraro.PTD.PTDInt value)
	{
		var temp = imm.AsDict();
		temp["l"] = value.ToImm();
		return new entitycontent(new Imm(temp));
	}

	public Calraro.PTD.PTDInt GetM()
	{
		return Calraro.PTD.PTDInt.FromImm(imm["m"]);
	}

	public entitycontent SetM(Calraro.PTD.PTDInt value)
	{
		var temp = imm.AsDict();
		temp["m"] = value.ToImm();
		return new entitycontent(new Imm(temp));
	}

	public static entitycontent Mk(Calraro.PTD.PTDInt l, Calraro.PTD.PTDInt m)
	{
		var temp = new Dictionary<string, Imm>();
		temp["l"] = l.ToImm();
		temp["m"] = m.ToImm();
		return new entitycontent(new Imm(temp));
	}

}
}
namespace TALVERIO
{
public class entity
{
	private readonly Imm imm;

	private entity(Imm imm)
	{
		this.imm = imm;
	}

	public static entity FromImm(Imm imm)
	{
		return new entity(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// none is empty, black holds a double and content holds an l and m pair.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("none")) { found = true;  }
		if(imm.Is("black")) { found = true; Calraro.PTD.PTDDouble.Ensure(imm.As("black")); }
		if(imm.Is("content")) { found = true; entitycontent.Ensure(imm.As("content")); }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsNone()
	{
		return imm.Is("none");
	}

	public static entity MkNone()
	{
		return new entity(Imm.Variant("none"));
	}

	public bool IsBlack()
	{
		return imm.Is("black");
	}

	public static entity MkBlack(Calraro.PTD.PTDDouble var)
	{
		return new entity(Imm.Variant("black", var.ToImm()));
	}

	public Calraro.PTD.PTDDouble AsBlack()
	{
		return Calraro.PTD.PTDDouble.FromImm(imm.As("black"));
	}


	public bool IsContent()
	{
		return imm.Is("content");
	}

	public static entity MkContent(entitycontent var)
	{
		return new entity(Imm.Variant("content", var.ToImm()));
	}

	public entitycontent AsContent()
	{
		return entitycontent.FromImm(imm.As("content"));
	}

}
}
namespace TALVERIO
{
public class TimeNumber
{
	private readonly Imm imm;

	private TimeNumber(Imm imm)
	{
		this.imm = imm;
	}

	public static TimeNumber FromImm(Imm imm)
	{
		return new TimeNumber(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// none is empty; wait holds an integer.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("none")) { found = true;  }
		if(imm.Is("wait")) { found = true; Calraro.PTD.PTDInt.Ensure(imm.As("wait")); }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsNone()
	{
		return imm.Is("none");
	}

	public static TimeNumber MkNone()
	{
		return new TimeNumber(Imm.Variant("none"));
	}

	public bool IsWait()
	{
		return imm.Is("wait");
	}

	public static TimeNumber MkWait(Calraro.PTD.PTDInt var)
	{
		return new TimeNumber(Imm.Variant("wait", var.ToImm()));
	}

	public Calraro.PTD.PTDInt AsWait()
	{
		return Calraro.PTD.PTDInt.FromImm(imm.As("wait"));
	}

}
}
namespace TALVERIO
{
public class SendData
{
	private readonly Imm imm;

	private SendData(Imm imm)
	{
		this.imm = imm;
	}

	public static SendData FromImm(Imm imm)
	{
		return new SendData(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// ping has no payload; statistic, setting and schedule each carry their own record type.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("statistic")) { found = true; SendDatastatistic.Ensure(imm.As("statistic")); }
		if(imm.Is("ping")) { found = true;  }
		if(imm.Is("setting")) { found = true; SendDatasetting.Ensure(imm.As("setting")); }
		if(imm.Is("schedule")) { found = true; SendDataschedule.Ensure(imm.As("schedule")); }
		if (!found)
			throw new PTDTypeErrorException();
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public bool IsStatistic()
	{
		return imm.Is("statistic");
	}

	public static SendData MkStatistic(SendDatastatistic var)
	{
		return new SendData(Imm.Variant("statistic", var.ToImm()));
	}

	public SendDatastatistic AsStatistic()
	{
		return SendDatastatistic.FromImm(imm.As("statistic"));
	}


	public bool IsPing()
	{
		return imm.Is("ping");
	}

	public static SendData MkPing()
	{
		return new SendData(Imm.Variant("ping"));
	}

	public bool IsSetting()
	{
		return imm.Is("setting");
	}

	public static SendData MkSetting(SendDatasetting var)
	{
		return new SendData(Imm.Variant("setting", var.ToImm()));
	}

	public SendDatasetting AsSetting()
	{
		return SendDatasetting.FromImm(imm.As("setting"));
	}


	public bool IsSchedule()
	{
		return imm.Is("schedule");
	}

	public static SendData MkSchedule(SendDataschedule var)
	{
		return new SendData(Imm.Variant("schedule", var.ToImm()));
	}

	public SendDataschedule AsSchedule()
	{
		return SendDataschedule.FromImm(imm.As("schedule"));
	}

}
}
namespace TALVERIO
{
/// <summary>
/// Immutable array of rss_entity values that can be enumerated; every change returns a new
/// instance.
/// </summary>
public class schedule_rss : IEnumerable
{
	private readonly Imm imm;

	private schedule_rss(Imm imm)
	{
		this.imm = imm;
	}

	public static schedule_rss FromImm(Imm imm)
	{
		return new schedule_rss(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// Fails first when the value is not an array, then checks every element in turn; the first bad
	/// element throws.
	/// </summary>
	public static void Ensure2(Imm imm)
	{
		if (!imm.IsArray())
			throw new PTDTypeErrorException();
		foreach(var i in imm.AsArray())
			rss_entity.Ensure(i);
	}



	public override string ToString()
	{
		return imm.ToString();
	}

	public rss_entity this[int index] { get {
		return rss_entity.FromImm(imm[index]);
	} }

	/// <summary>
	/// Each element is converted in order, so position i of the result matches arr[i]. An empty
	/// input gives an empty array.
	/// </summary>
	public static schedule_rss Mk(rss_entity[] arr)
	{
		var temp = new Imm[arr.Length];
		for(int i = 0; i < arr.Length; ++i)
			temp[i] = arr[i].ToImm();
		return new schedule_rss(new Imm(temp));
	}

	/// <summary>
	/// Writes into a mutable copy of the array and wraps it anew; the receiver keeps its old
	/// element at index.
	/// </summary>
	public schedule_rss SetAt(int index, rss_entity el)
	{
		var temp = imm.AsMutableArray();
		temp[index] = el.ToImm();
		return FromImm(new Imm(temp));
	}

	/// <summary>
	/// Builds a new array one longer instead of growing the old one, so this value and any earlier
	/// holder of the array stay unchanged.
	/// </summary>
	public schedule_rss Append(rss_entity el)
	{
		var array = imm.AsArray();
		var temp = new Imm[array.Count + 1];
		array.CopyTo(temp, 0);
		temp[array.Count] = el.ToImm();
		return FromImm(new Imm(temp));
	}

	/// <summary>
	/// Copies every element except the one at index into an array one shorter. On an empty array
	/// the new length is -1 and the allocation throws.
	/// </summary>
	public schedule_rss RemoveAt(int index)
	{
		var array = imm.AsArray();
		var temp = new Imm[array.Count - 1];
		int i = 0;
		// Elements before index keep their position; the second loop shifts later ones down by
		// one, so removing index 1 from [a, b, c] gives [a, c].
		for(; i < index; i++)
			temp[i] = array[i];
		for(i = index + 1; i < array.Count; i++)
			temp[i - 1] = array[i];
		return FromImm(new Imm(temp));
	}

	/// <summary>
	/// Reads the length from the wrapped value without copying it.
	/// </summary>
	public int Length { get { return imm.Length; } }
	public IEnumerator GetEnumerator()
	{
		return new ArrayEnumerator (this);
	}

	/// <summary>
	/// Walks the array by index from -1; MoveNext stops at Length - 1, so an empty array yields
	/// nothing and Current is only valid after a true MoveNext.
	/// </summary>
	private class ArrayEnumerator : IEnumerator
	{
		private schedule_rss t;
		private int position = -1;
		public ArrayEnumerator(schedule_rss t) { this.t = t; }
		public bool MoveNext ()
		{
			if (position < t.imm.Length - 1) {
				position++;
				return true;
			}
			return false;
		}
		public void Reset ()
		{
			position = -1;
		}
		public object Current
		{
			// Reads the wrapper's live array on each access, so a fresh rss_entity wrapper is
			// built every time Current is read.
			get { return rss_entity.FromImm(t.imm[position]); }
		}
	}

}

}
