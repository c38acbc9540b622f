/*
 * Typed wrappers over Calraro Imm values for commands, run state, schedules and playback data:
 * each class keeps one readonly Imm and reads it as a keyed record, a tagged variant or an array.
 * Values are built with the static Mk factories (MkX per variant tag), read with GetX, IsX/AsX or
 * the indexer, and unwrapped with ToImm, so one wrapper can nest inside another as a plain Imm
 * tree. Set, SetAt, Append and RemoveAt return a new wrapper instead of assigning to the readonly
 * field. FromImm wraps whatever it is given; Ensure2 is where each type tests its own shape,
 * throwing PTDTypeErrorException, and passes every nested part on to that part type's Ensure.
 */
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
/// Tagged variant over seven external commands: the tag is one of pipe, statistics, loadsave, form,
/// post, timer or download, and the payload is the matching ExtCommand* wrapper stored with
/// Imm.Variant.
/// </summary>
public class ExtCommand
{
	/// <summary>
	/// The only state of the wrapper; because it is readonly, every Mk and Set path ends in a new
	/// instance and never changes this one.
	/// </summary>
	private readonly Imm imm;

	/// <summary>
	/// Private, so instances come only from FromImm and the Mk factories.
	/// </summary>
	private ExtCommand(Imm imm)
	{
		this.imm = imm;
	}

	/// <summary>
	/// Wraps the Imm as given with no check, so a wrong-shaped value only fails later when an Is/As
	/// or Get call reads it; Ensure2 is the shape test.
	/// </summary>
	public static ExtCommand FromImm(Imm imm)
	{
		return new ExtCommand(imm);
	}

	public Imm ToImm()
	{
		return this.imm;
	}

	public static void Ensure(Imm imm)
	{
	}

	/// <summary>
	/// Tests each tag with its own if statement and validates the payload of a matching tag.
	/// Example: a value tagged timer sets found and passes its payload to ExtCommandtimer.Ensure; a
	/// value whose tag is none of the seven throws.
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
		// found stays false only when no tag matched, which is the one failure this method raises
		// itself; payload errors come from the nested Ensure calls.
		if (!found)
			throw new PTDTypeErrorException();
	}



	/// <summary>
	/// Delegates to the Imm, so the text covers the whole nested tree, not just the tag.
	/// </summary>
	public override string ToString()
	{
		return imm.ToString();
	}

	/// <summary>
	/// Each IsX/MkX/AsX trio below uses the same tag string in all three places; changing one
	/// spelling alone breaks the round trip.
	/// </summary>
	public bool IsPipe()
	{
		return imm.Is("pipe");
	}

	/// <summary>
	/// Stores the payload's Imm under tag pipe; a null argument throws NullReferenceException at
	/// the ToImm call.
	/// </summary>
	public static ExtCommand MkPipe(ExtCommandpipe var)
	{
		return new ExtCommand(Imm.Variant("pipe", var.ToImm()));
	}

	/// <summary>
	/// Reads the pipe payload with no tag test of its own, so pair it with IsPipe.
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
namespace TALVERIO
{
/// <summary>
/// Record with two keys, timery (a State_run_timery) and post_queue (a PostQueue).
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
	/// Indexes by key and passes each part to the field type's Ensure; what a missing key does is
	/// left to the Imm indexer.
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
	/// Takes the dictionary from AsDict, replaces the timery entry and wraps it in a new Imm, so
	/// post_queue comes over from that dictionary.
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
	/// Builds a fresh dictionary with both keys set, so a record made here always has timery and
	/// post_queue; the setters instead start from the dictionary of an existing record.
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
/// <summary>
/// Variant with three tags: none with no payload, incorrect carrying a PTDString, and schedule
/// carrying a schedule record.
/// </summary>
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

	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		// A payload-free tag only marks the value as found; there is nothing under it to check.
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
	/// Imm.Variant with the tag alone builds the payload-free case that IsNone detects; there is no
	/// AsNone since nothing is stored.
	/// </summary>
	public static schedule_var MkNone()
	{
		return new schedule_var(Imm.Variant("none"));
	}

	public bool IsIncorrect()
	{
		return imm.Is("incorrect");
	}

	/// <summary>
	/// Stores the PTDString under tag incorrect, the same tag name Setting_var uses for its own
	/// text case.
	/// </summary>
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
/// <summary>
/// Variant that is either none or old, the latter carrying a PTDString; schedule keeps one under
/// key time.
/// </summary>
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
	/// Accepts only none or old; any other tag throws PTDTypeErrorException.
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
/// <summary>
/// Record with two PTDString keys, file and id; it is the payload of the offline tag of
/// ExtCommandloadsaveload.
/// </summary>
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
	/// Replaces file in the dictionary from AsDict and wraps a new Imm; id is taken over from that
	/// dictionary.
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

	/// <summary>
	/// Builds both keys in a fresh dictionary, the way to create this record from scratch.
	/// </summary>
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
/// <summary>
/// Variant with viewed carrying a Cache_entity and reset carrying a PTDInt.
/// </summary>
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
/// <summary>
/// Variant in which black carries a Coordinate and content a Cache_mat; entity and rss_entity also
/// use a black tag, but there it carries a PTDDouble.
/// </summary>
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

	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		// The black payload is checked as a Coordinate here, so a PTDDouble under black fails this
		// type's check.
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
/// <summary>
/// Variant with setting (a Setting payload), start with no payload, and incorrect with a PTDString.
/// </summary>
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

	/// <summary>
	/// Builds the payload-free start case; IsStart is its only test, as nothing can be read from
	/// it.
	/// </summary>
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
/// <summary>
/// Record with time as a PTDDouble and typ as a TypTimer; it is the payload of ExtCommand's timer
/// tag.
/// </summary>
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

	public static void Ensure2(Imm imm)
	{
		// Both keys must be present and of their types; the order of the two checks only decides
		// which error surfaces first.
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

	/// <summary>
	/// Fresh dictionary with time and typ; either argument being null throws at its ToImm call.
	/// </summary>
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
/// <summary>
/// Variant with one payload-free tag, form, so MkForm builds its only valid value; Ensure2 still
/// throws for any other tag.
/// </summary>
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
/// <summary>
/// Variant with number carrying a PTDInt, offline carrying an ExtCommandloadsaveloadoffline record,
/// and all with no payload; it is the payload of ExtCommandloadsave's load tag.
/// </summary>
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

	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		if(imm.Is("number")) { found = true; Calraro.PTD.PTDInt.Ensure(imm.As("number")); }
		if(imm.Is("offline")) { found = true; ExtCommandloadsaveloadoffline.Ensure(imm.As("offline")); }
		// all has no payload, so it is accepted as soon as the tag matches.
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
/// <summary>
/// Record with two PTDInt keys, l and m; it is the payload of entity's content tag.
/// </summary>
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
	/// Checks l and then m, each passed to PTDInt.Ensure.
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
/// <summary>
/// Variant with none, black carrying a PTDDouble, and content carrying an entitycontent record;
/// play keeps one under key curent.
/// </summary>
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

	public static void Ensure2(Imm imm)
	{
		// check union branch is correct
		bool found = false;
		// none is accepted on the tag alone, which rss_entity does not allow.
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
/// <summary>
/// Variant that is either none or wait, the latter carrying a PTDInt.
/// </summary>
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
/// <summary>
/// Variant with four tags: statistic, ping with no payload, setting and schedule, the three with
/// payloads each holding a SendData* wrapper.
/// </summary>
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

	/// <summary>
	/// Builds the payload-free ping case; unlike the other three tags there is nothing to pass in.
	/// </summary>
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
/// Array wrapper whose elements are rss_entity values; it implements the non-generic IEnumerable,
/// so foreach yields object items, each an rss_entity built on demand from its stored Imm.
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
	/// Rejects anything that is not an array, then passes each element to rss_entity.Ensure; an
	/// empty array passes.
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

	/// <summary>
	/// Wraps the element at index on each read; bounds are handled by the Imm indexer.
	/// </summary>
	public rss_entity this[int index] { get {
		return rss_entity.FromImm(imm[index]);
	} }

	/// <summary>
	/// Copies each element's Imm into a new array of the same length, in order. Example: three
	/// entities give a three-element Imm array; a null entry throws at its ToImm call.
	/// </summary>
	public static schedule_rss Mk(rss_entity[] arr)
	{
		var temp = new Imm[arr.Length];
		for(int i = 0; i < arr.Length; ++i)
			temp[i] = arr[i].ToImm();
		return new schedule_rss(new Imm(temp));
	}

	/// <summary>
	/// Writes one slot in the array from AsMutableArray and wraps the result; an index outside
	/// 0..Length-1 throws from that write.
	/// </summary>
	public schedule_rss SetAt(int index, rss_entity el)
	{
		var temp = imm.AsMutableArray();
		temp[index] = el.ToImm();
		return FromImm(new Imm(temp));
	}

	/// <summary>
	/// Copies the current elements into an array one longer and puts el in the last slot. Example:
	/// with 2 elements the new array has 3 and el sits at index 2.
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
	/// Builds an array one shorter, copying elements before index unchanged and shifting those
	/// after it down one. Example: 4 elements, index 1 gives 3 slots holding old 0, 2, 3. On an
	/// empty array the length -1 makes the allocation throw OverflowException, and an index at or
	/// past Count makes the first loop write past the end and throw.
	/// </summary>
	public schedule_rss RemoveAt(int index)
	{
		var array = imm.AsArray();
		var temp = new Imm[array.Count - 1];
		int i = 0;
		for(; i < index; i++)
			temp[i] = array[i];
		for(i = index + 1; i < array.Count; i++)
			temp[i - 1] = array[i];
		return FromImm(new Imm(temp));
	}

	/// <summary>
	/// Length comes from the Imm, the same bound the enumerator uses.
	/// </summary>
	public int Length { get { return imm.Length; } }
	public IEnumerator GetEnumerator()
	{
		return new ArrayEnumerator (this);
	}

	/// <summary>
	/// Walks the wrapper's Imm by position; position starts at -1, so the first MoveNext lands on
	/// 0.
	/// </summary>
	private class ArrayEnumerator : IEnumerator
	{
		private schedule_rss t;
		private int position = -1;
		public ArrayEnumerator(schedule_rss t) { this.t = t; }
		/// <summary>
		/// Advances only while another element exists. Example: with Length 3 it returns true three
		/// times (positions 0, 1, 2), then false with position left at 2; with Length 0 it returns
		/// false at once.
		/// </summary>
		public bool MoveNext ()
		{
			if (position < t.imm.Length - 1) {
				position++;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Back to -1, so the next MoveNext restarts at the first element.
		/// </summary>
		public void Reset ()
		{
			position = -1;
		}
		public object Current
		{
			// Builds a new rss_entity wrapper on every read instead of caching one.
			get { return rss_entity.FromImm(t.imm[position]); }
		}
	}

}

}
namespace TALVERIO
{
	// ExtCommandstatistics
	public class ExtCommandstatistics {
		/// <summary>
		/// Variant in which add carries an ExtCommandstatisticsadd and get carries a PTDInt; the
		/// same wrapper pattern as above in a compact layout.
		/// </summary>
		readonly Calraro.Imm imm;
		ExtCommandstatistics(Calraro.Imm imm) { this.imm = imm; }
		public static ExtCommandstatistics FromImm(Calraro.Imm imm) { return new ExtCommandstatistics(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		/// <summary>
		/// Same one-tag test as the other variants, with validated as the flag: add and get each
		/// check their payload, and any other tag throws.
		/// </summary>
		public static void Ensure2(Calraro.Imm imm) {
			var validated = false;
			if (imm.Is("add")) { validated = true; ExtCommandstatisticsadd.Ensure(imm.As("add")); }
			if (imm.Is("get")) { validated = true; PTDInt.Ensure(imm.As("get")); }
			if (!validated) { throw new Calraro.PTDTypeErrorException(); }
		}
		public override string ToString() { return imm.ToString(); }
		public bool IsAdd() { return imm.Is("add"); }
		public static ExtCommandstatistics MkAdd(ExtCommandstatisticsadd var) { return new ExtCommandstatistics(Calraro.Imm.Variant("add", var.ToImm())); }
		public ExtCommandstatisticsadd AsAdd() { return ExtCommandstatisticsadd.FromImm(imm.As("add")); }
		public bool IsGet() { return imm.Is("get"); }
		public static ExtCommandstatistics MkGet(PTDInt var) { return new ExtCommandstatistics(Calraro.Imm.Variant("get", var.ToImm())); }
		public PTDInt AsGet() { return PTDInt.FromImm(imm.As("get")); }
	}

	// empty_none
	public class empty_none {
		/// <summary>
		/// Record with twelve keys, one per parameter of Mk, each holding a value of that
		/// parameter's type.
		/// </summary>
		readonly Calraro.Imm imm;
		empty_none(Calraro.Imm imm) { this.imm = imm; }
		public static empty_none FromImm(Calraro.Imm imm) { return new empty_none(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			// Keys are case-sensitive as written: State, CommandResult, Command, DownloadFile and
			// ExtCommand are capitalised, while statistic_row, schedule, schedule_var, entity,
			// coordinate, rss_entity and material are lower case, and the getters, setters and Mk
			// use the same spellings.
			Statistic_row.Ensure(imm["statistic_row"]);
			State.Ensure(imm["State"]);
			CommandResult.Ensure(imm["CommandResult"]);
			schedule.Ensure(imm["schedule"]);
			schedule_var.Ensure(imm["schedule_var"]);
			Command.Ensure(imm["Command"]);
			entity.Ensure(imm["entity"]);
			Coordinate.Ensure(imm["coordinate"]);
			rss_entity.Ensure(imm["rss_entity"]);
			DownloadFile.Ensure(imm["DownloadFile"]);
			ExtCommand.Ensure(imm["ExtCommand"]);
			material.Ensure(imm["material"]);
		}
		public override string ToString() { return imm.ToString(); }
		public Statistic_row GetStatistic_row() { return Statistic_row.FromImm(imm["statistic_row"]); }
		/// <summary>
		/// Each setter replaces one key in the dictionary from AsDict and wraps a new Imm, so the
		/// other eleven keys come over from that dictionary.
		/// </summary>
		public empty_none SetStatistic_row(Statistic_row value) { var d = imm.AsDict(); d["statistic_row"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public State GetState() { return State.FromImm(imm["State"]); }
		public empty_none SetState(State value) { var d = imm.AsDict(); d["State"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public CommandResult GetCommandResult() { return CommandResult.FromImm(imm["CommandResult"]); }
		public empty_none SetCommandResult(CommandResult value) { var d = imm.AsDict(); d["CommandResult"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public schedule GetSchedule() { return schedule.FromImm(imm["schedule"]); }
		public empty_none SetSchedule(schedule value) { var d = imm.AsDict(); d["schedule"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public schedule_var GetSchedule_var() { return schedule_var.FromImm(imm["schedule_var"]); }
		public empty_none SetSchedule_var(schedule_var value) { var d = imm.AsDict(); d["schedule_var"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public Command GetCommand() { return Command.FromImm(imm["Command"]); }
		public empty_none SetCommand(Command value) { var d = imm.AsDict(); d["Command"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public entity GetEntity() { return entity.FromImm(imm["entity"]); }
		public empty_none SetEntity(entity value) { var d = imm.AsDict(); d["entity"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public Coordinate GetCoordinate() { return Coordinate.FromImm(imm["coordinate"]); }
		public empty_none SetCoordinate(Coordinate value) { var d = imm.AsDict(); d["coordinate"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public rss_entity GetRss_entity() { return rss_entity.FromImm(imm["rss_entity"]); }
		public empty_none SetRss_entity(rss_entity value) { var d = imm.AsDict(); d["rss_entity"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public DownloadFile GetDownloadFile() { return DownloadFile.FromImm(imm["DownloadFile"]); }
		public empty_none SetDownloadFile(DownloadFile value) { var d = imm.AsDict(); d["DownloadFile"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public ExtCommand GetExtCommand() { return ExtCommand.FromImm(imm["ExtCommand"]); }
		public empty_none SetExtCommand(ExtCommand value) { var d = imm.AsDict(); d["ExtCommand"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		public material GetMaterial() { return material.FromImm(imm["material"]); }
		public empty_none SetMaterial(material value) { var d = imm.AsDict(); d["material"] = value.ToImm(); return new empty_none(new Calraro.Imm(d)); }
		/// <summary>
		/// Fills all twelve keys in one fresh dictionary; a null argument throws at its ToImm call
		/// before the record is built.
		/// </summary>
		public static empty_none Mk(Statistic_row statistic_row, State State, CommandResult CommandResult, schedule schedule, schedule_var schedule_var, Command Command, entity entity, Coordinate coordinate, rss_entity rss_entity, DownloadFile DownloadFile, ExtCommand ExtCommand, material material) { var d = new System.Collections.Generic.Dictionary<string, Calraro.Imm>(); d["statistic_row"] = statistic_row.ToImm(); d["State"] = State.ToImm(); d["CommandResult"] = CommandResult.ToImm(); d["schedule"] = schedule.ToImm(); d["schedule_var"] = schedule_var.ToImm(); d["Command"] = Command.ToImm(); d["entity"] = entity.ToImm(); d["coordinate"] = coordinate.ToImm(); d["rss_entity"] = rss_entity.ToImm(); d["DownloadFile"] = DownloadFile.ToImm(); d["ExtCommand"] = ExtCommand.ToImm(); d["material"] = material.ToImm(); return new empty_none(new Calraro.Imm(d)); }
	}

	// PointMonth
	public class PointMonth : System.Collections.IEnumerable {
		/// <summary>
		/// Array of Point values with the same indexer, copying edits and enumerator as
		/// schedule_rss.
		/// </summary>
		readonly Calraro.Imm imm;
		PointMonth(Calraro.Imm imm) { this.imm = imm; }
		public static PointMonth FromImm(Calraro.Imm imm) { return new PointMonth(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		/// <summary>
		/// Rejects any non-array value, then checks every element as a Point; an empty array
		/// passes.
		/// </summary>
		public static void Ensure2(Calraro.Imm imm) { if (!imm.IsArray()) { throw new Calraro.PTDTypeErrorException(); } foreach (var el in imm.AsArray()) { Point.Ensure(el); } }
		public override string ToString() { return imm.ToString(); }
		public Point this[int index] { get { return Point.FromImm(imm[index]); } }
		public static PointMonth Mk(Point[] arr) { var a = new Calraro.Imm[arr.Length]; for (var i = 0; i < arr.Length; ++i) a[i] = arr[i].ToImm(); return new PointMonth(new Calraro.Imm(a)); }
		public PointMonth SetAt(int index, Point el) { var a = imm.AsMutableArray(); a[index] = el.ToImm(); return FromImm(new Calraro.Imm(a)); }
		public PointMonth Append(Point el) { var l = imm.AsArray(); var a = new Calraro.Imm[l.Count + 1]; l.CopyTo(a, 0); a[l.Count] = el.ToImm(); return FromImm(new Calraro.Imm(a)); }
		/// <summary>
		/// Same shifting as schedule_rss.RemoveAt: 3 elements with index 0 give old 1 and 2; an
		/// empty array or an index past the end throws.
		/// </summary>
		public PointMonth RemoveAt(int index) { var l = imm.AsArray(); var a = new Calraro.Imm[l.Count - 1]; int j; for (j = 0; j < index; j++) { a[j] = l[j]; } for (j = index + 1; j < l.Count; j++) { a[j - 1] = l[j]; } return FromImm(new Calraro.Imm(a)); }
		public int Length { get { return imm.Length; } }
		public System.Collections.IEnumerator GetEnumerator() { return new ArrayEnumerator(this); }
		class ArrayEnumerator : System.Collections.IEnumerator {
			PointMonth t;
			int position = -1;
			public ArrayEnumerator(PointMonth t) { this.t = t; }
			/// <summary>
			/// With Length 2 this yields positions 0 and 1, then stops.
			/// </summary>
			public bool MoveNext() { if (position < t.imm.Length - 1) { position++; return true; } else { return false; } }
			public void Reset() { position = -1; }
			public object Current { get { return Point.FromImm(t.imm[position]); } }
		}
	}

	// play_next_schedules
	public class play_next_schedules : System.Collections.IEnumerable {
		/// <summary>
		/// Array of schedule records; play keeps one under key next_schedules.
		/// </summary>
		readonly Calraro.Imm imm;
		play_next_schedules(Calraro.Imm imm) { this.imm = imm; }
		public static play_next_schedules FromImm(Calraro.Imm imm) { return new play_next_schedules(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) { if (!imm.IsArray()) { throw new Calraro.PTDTypeErrorException(); } foreach (var el in imm.AsArray()) { schedule.Ensure(el); } }
		public override string ToString() { return imm.ToString(); }
		public schedule this[int index] { get { return schedule.FromImm(imm[index]); } }
		/// <summary>
		/// Element order is kept, so index i of the result wraps arr[i].
		/// </summary>
		public static play_next_schedules Mk(schedule[] arr) { var a = new Calraro.Imm[arr.Length]; for (var i = 0; i < arr.Length; ++i) a[i] = arr[i].ToImm(); return new play_next_schedules(new Calraro.Imm(a)); }
		public play_next_schedules SetAt(int index, schedule el) { var a = imm.AsMutableArray(); a[index] = el.ToImm(); return FromImm(new Calraro.Imm(a)); }
		public play_next_schedules Append(schedule el) { var l = imm.AsArray(); var a = new Calraro.Imm[l.Count + 1]; l.CopyTo(a, 0); a[l.Count] = el.ToImm(); return FromImm(new Calraro.Imm(a)); }
		public play_next_schedules RemoveAt(int index) { var l = imm.AsArray(); var a = new Calraro.Imm[l.Count - 1]; int j; for (j = 0; j < index; j++) { a[j] = l[j]; } for (j = index + 1; j < l.Count; j++) { a[j - 1] = l[j]; } return FromImm(new Calraro.Imm(a)); }
		public int Length { get { return imm.Length; } }
		public System.Collections.IEnumerator GetEnumerator() { return new ArrayEnumerator(this); }
		class ArrayEnumerator : System.Collections.IEnumerator {
			play_next_schedules t;
			int position = -1;
			public ArrayEnumerator(play_next_schedules t) { this.t = t; }
			public bool MoveNext() { if (position < t.imm.Length - 1) { position++; return true; } else { return false; } }
			public void Reset() { position = -1; }
			public object Current { get { return schedule.FromImm(t.imm[position]); } }
		}
	}

	// schedule
	public class schedule {
		/// <summary>
		/// Record with six keys: audio, index, time (an OptionalTime), day (a PTDString), pl, and
		/// rss (a schedule_rss array of rss_entity).
		/// </summary>
		readonly Calraro.Imm imm;
		schedule(Calraro.Imm imm) { this.imm = imm; }
		public static schedule FromImm(Calraro.Imm imm) { return new schedule(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		/// <summary>
		/// Checks all six keys, each by its own field type; a value from schedule_var's schedule
		/// tag is checked by this method's caller through schedule.Ensure.
		/// </summary>
		public static void Ensure2(Calraro.Imm imm) {
			schedule_audio.Ensure(imm["audio"]);
			schedule_index.Ensure(imm["index"]);
			OptionalTime.Ensure(imm["time"]);
			PTDString.Ensure(imm["day"]);
			ld.Ensure(imm["pl"]);
			schedule_rss.Ensure(imm["rss"]);
		}
		public override string ToString() { return imm.ToString(); }
		public schedule_audio GetAudio() { return schedule_audio.FromImm(imm["audio"]); }
		/// <summary>
		/// Each setter below replaces one key in the dictionary from AsDict and keeps the other
		/// five from it.
		/// </summary>
		public schedule SetAudio(schedule_audio value) { var d = imm.AsDict(); d["audio"] = value.ToImm(); return new schedule(new Calraro.Imm(d)); }
		public schedule_index GetIndex() { return schedule_index.FromImm(imm["index"]); }
		public schedule SetIndex(schedule_index value) { var d = imm.AsDict(); d["index"] = value.ToImm(); return new schedule(new Calraro.Imm(d)); }
		public OptionalTime GetTime() { return OptionalTime.FromImm(imm["time"]); }
		public schedule SetTime(OptionalTime value) { var d = imm.AsDict(); d["time"] = value.ToImm(); return new schedule(new Calraro.Imm(d)); }
		public PTDString GetDay() { return PTDString.FromImm(imm["day"]); }
		public schedule SetDay(PTDString value) { var d = imm.AsDict(); d["day"] = value.ToImm(); return new schedule(new Calraro.Imm(d)); }
		public ld GetPl() { return ld.FromImm(imm["pl"]); }
		public schedule SetPl(ld value) { var d = imm.AsDict(); d["pl"] = value.ToImm(); return new schedule(new Calraro.Imm(d)); }
		public schedule_rss GetRss() { return schedule_rss.FromImm(imm["rss"]); }
		public schedule SetRss(schedule_rss value) { var d = imm.AsDict(); d["rss"] = value.ToImm(); return new schedule(new Calraro.Imm(d)); }
		/// <summary>
		/// Argument order is audio, index, time, day, pl, rss; every key is written, so records
		/// made here have all six.
		/// </summary>
		public static schedule Mk(schedule_audio audio, schedule_index index, OptionalTime time, PTDString day, ld pl, schedule_rss rss) { var d = new System.Collections.Generic.Dictionary<string, Calraro.Imm>(); d["audio"] = audio.ToImm(); d["index"] = index.ToImm(); d["time"] = time.ToImm(); d["day"] = day.ToImm(); d["pl"] = pl.ToImm(); d["rss"] = rss.ToImm(); return new schedule(new Calraro.Imm(d)); }
	}

	// rss_entity
	public class rss_entity {
		/// <summary>
		/// Variant with black carrying a PTDDouble and content carrying an rss_entitycontent; it
		/// has the same two payload tags as entity but no none, so Ensure2 rejects a none value.
		/// </summary>
		readonly Calraro.Imm imm;
		rss_entity(Calraro.Imm imm) { this.imm = imm; }
		public static rss_entity FromImm(Calraro.Imm imm) { return new rss_entity(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			var validated = false;
			// black is checked as a PTDDouble, as in entity and unlike Cache_entity_mat.
			if (imm.Is("black")) { validated = true; PTDDouble.Ensure(imm.As("black")); }
			if (imm.Is("content")) { validated = true; rss_entitycontent.Ensure(imm.As("content")); }
			if (!validated) { throw new Calraro.PTDTypeErrorException(); }
		}
		public override string ToString() { return imm.ToString(); }
		public bool IsBlack() { return imm.Is("black"); }
		public static rss_entity MkBlack(PTDDouble var) { return new rss_entity(Calraro.Imm.Variant("black", var.ToImm())); }
		public PTDDouble AsBlack() { return PTDDouble.FromImm(imm.As("black")); }
		public bool IsContent() { return imm.Is("content"); }
		public static rss_entity MkContent(rss_entitycontent var) { return new rss_entity(Calraro.Imm.Variant("content", var.ToImm())); }
		public rss_entitycontent AsContent() { return rss_entitycontent.FromImm(imm.As("content")); }
	}
}
namespace TALVERIO
{
	// play
	public class play {
		/// <summary>
		/// Record with seven keys: index and rssIndex, both of type ScheduleIndex, curent (spelled
		/// so in key and accessors) as an entity, files, next_schedules, schedule as a
		/// schedule_var, and cache.
		/// </summary>
		readonly Calraro.Imm imm;
		play(Calraro.Imm imm) { this.imm = imm; }
		public static play FromImm(Calraro.Imm imm) { return new play(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		/// <summary>
		/// index and rssIndex pass through the same ScheduleIndex.Ensure, so a value holding the
		/// two swapped still passes.
		/// </summary>
		public static void Ensure2(Calraro.Imm imm) {
			ScheduleIndex.Ensure(imm["index"]);
			entity.Ensure(imm["curent"]);
			play_files.Ensure(imm["files"]);
			play_next_schedules.Ensure(imm["next_schedules"]);
			ScheduleIndex.Ensure(imm["rssIndex"]);
			schedule_var.Ensure(imm["schedule"]);
			play_cache.Ensure(imm["cache"]);
		}
		public override string ToString() { return imm.ToString(); }
		public ScheduleIndex GetIndex() { return ScheduleIndex.FromImm(imm["index"]); }
		/// <summary>
		/// Setters replace one key in the dictionary from AsDict and carry the other six over from
		/// it.
		/// </summary>
		public play SetIndex(ScheduleIndex value) { var d = imm.AsDict(); d["index"] = value.ToImm(); return new play(new Calraro.Imm(d)); }
		public entity GetCurent() { return entity.FromImm(imm["curent"]); }
		public play SetCurent(entity value) { var d = imm.AsDict(); d["curent"] = value.ToImm(); return new play(new Calraro.Imm(d)); }
		public play_files GetFiles() { return play_files.FromImm(imm["files"]); }
		public play SetFiles(play_files value) { var d = imm.AsDict(); d["files"] = value.ToImm(); return new play(new Calraro.Imm(d)); }
		public play_next_schedules GetNext_schedules() { return play_next_schedules.FromImm(imm["next_schedules"]); }
		public play SetNext_schedules(play_next_schedules value) { var d = imm.AsDict(); d["next_schedules"] = value.ToImm(); return new play(new Calraro.Imm(d)); }
		public ScheduleIndex GetRssIndex() { return ScheduleIndex.FromImm(imm["rssIndex"]); }
		public play SetRssIndex(ScheduleIndex value) { var d = imm.AsDict(); d["rssIndex"] = value.ToImm(); return new play(new Calraro.Imm(d)); }
		public schedule_var GetSchedule() { return schedule_var.FromImm(imm["schedule"]); }
		public play SetSchedule(schedule_var value) { var d = imm.AsDict(); d["schedule"] = value.ToImm(); return new play(new Calraro.Imm(d)); }
		public play_cache GetCache() { return play_cache.FromImm(imm["cache"]); }
		public play SetCache(play_cache value) { var d = imm.AsDict(); d["cache"] = value.ToImm(); return new play(new Calraro.Imm(d)); }
		/// <summary>
		/// Because index and rssIndex share a type, passing them in the wrong order compiles and is
		/// stored without complaint.
		/// </summary>
		public static play Mk(ScheduleIndex index, entity curent, play_files files, play_next_schedules next_schedules, ScheduleIndex rssIndex, schedule_var schedule, play_cache cache) { var d = new System.Collections.Generic.Dictionary<string, Calraro.Imm>(); d["index"] = index.ToImm(); d["curent"] = curent.ToImm(); d["files"] = files.ToImm(); d["next_schedules"] = next_schedules.ToImm(); d["rssIndex"] = rssIndex.ToImm(); d["schedule"] = schedule.ToImm(); d["cache"] = cache.ToImm(); return new play(new Calraro.Imm(d)); }
	}

	// ExtCommandpiperss
	public class ExtCommandpiperss {
		/// <summary>
		/// Record with now (a PTDBool), data (a PTDString), rss_entity and material.
		/// </summary>
		readonly Calraro.Imm imm;
		ExtCommandpiperss(Calraro.Imm imm) { this.imm = imm; }
		public static ExtCommandpiperss FromImm(Calraro.Imm imm) { return new ExtCommandpiperss(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			PTDBool.Ensure(imm["now"]);
			PTDString.Ensure(imm["data"]);
			rss_entity.Ensure(imm["rss_entity"]);
			material.Ensure(imm["material"]);
		}
		public override string ToString() { return imm.ToString(); }
		public PTDBool GetNow() { return PTDBool.FromImm(imm["now"]); }
		public ExtCommandpiperss SetNow(PTDBool value) { var d = imm.AsDict(); d["now"] = value.ToImm(); return new ExtCommandpiperss(new Calraro.Imm(d)); }
		public PTDString GetData() { return PTDString.FromImm(imm["data"]); }
		public ExtCommandpiperss SetData(PTDString value) { var d = imm.AsDict(); d["data"] = value.ToImm(); return new ExtCommandpiperss(new Calraro.Imm(d)); }
		public rss_entity GetRss_entity() { return rss_entity.FromImm(imm["rss_entity"]); }
		public ExtCommandpiperss SetRss_entity(rss_entity value) { var d = imm.AsDict(); d["rss_entity"] = value.ToImm(); return new ExtCommandpiperss(new Calraro.Imm(d)); }
		public material GetMaterial() { return material.FromImm(imm["material"]); }
		public ExtCommandpiperss SetMaterial(material value) { var d = imm.AsDict(); d["material"] = value.ToImm(); return new ExtCommandpiperss(new Calraro.Imm(d)); }
		/// <summary>
		/// Writes all four keys into a fresh dictionary; a null argument throws at its ToImm call.
		/// </summary>
		public static ExtCommandpiperss Mk(PTDBool now, PTDString data, rss_entity rss_entity, material material) { var d = new System.Collections.Generic.Dictionary<string, Calraro.Imm>(); d["now"] = now.ToImm(); d["data"] = data.ToImm(); d["rss_entity"] = rss_entity.ToImm(); d["material"] = material.ToImm(); return new ExtCommandpiperss(new Calraro.Imm(d)); }
	}

	// ExtCommandloadsave
	public class ExtCommandloadsave {
		/// <summary>
		/// Variant with save carrying an ExtCommandloadsavesave, load carrying an
		/// ExtCommandloadsaveload, and closing carrying a State; it is the payload of ExtCommand's
		/// loadsave tag.
		/// </summary>
		readonly Calraro.Imm imm;
		ExtCommandloadsave(Calraro.Imm imm) { this.imm = imm; }
		public static ExtCommandloadsave FromImm(Calraro.Imm imm) { return new ExtCommandloadsave(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		/// <summary>
		/// Exactly one of save, load or closing must match, or PTDTypeErrorException is thrown; the
		/// matching payload goes to its own type's Ensure.
		/// </summary>
		public static void Ensure2(Calraro.Imm imm) {
			var validated = false;
			if (imm.Is("save")) { validated = true; ExtCommandloadsavesave.Ensure(imm.As("save")); }
			if (imm.Is("load")) { validated = true; ExtCommandloadsaveload.Ensure(imm.As("load")); }
			if (imm.Is("closing")) { validated = true; State.Ensure(imm.As("closing")); }
			if (!validated) { throw new Calraro.PTDTypeErrorException(); }
		}
		public override string ToString() { return imm.ToString(); }
		public bool IsSave() { return imm.Is("save"); }
		public static ExtCommandloadsave MkSave(ExtCommandloadsavesave var) { return new ExtCommandloadsave(Calraro.Imm.Variant("save", var.ToImm())); }
		public ExtCommandloadsavesave AsSave() { return ExtCommandloadsavesave.FromImm(imm.As("save")); }
		public bool IsLoad() { return imm.Is("load"); }
		public static ExtCommandloadsave MkLoad(ExtCommandloadsaveload var) { return new ExtCommandloadsave(Calraro.Imm.Variant("load", var.ToImm())); }
		public ExtCommandloadsaveload AsLoad() { return ExtCommandloadsaveload.FromImm(imm.As("load")); }
		public bool IsClosing() { return imm.Is("closing"); }
		public static ExtCommandloadsave MkClosing(State var) { return new ExtCommandloadsave(Calraro.Imm.Variant("closing", var.ToImm())); }
		/// <summary>
		/// Reads the State under closing with no tag test, so pair it with IsClosing.
		/// </summary>
		public State AsClosing() { return State.FromImm(imm.As("closing")); }
	}
}
