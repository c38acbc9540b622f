using Calraro.PTD;

namespace TALVERIO
{
	// ExtCommandstatistics
	public class ExtCommandstatistics {
		readonly Calraro.Imm imm;
		ExtCommandstatistics(Calraro.Imm imm) { this.imm = imm; }
		public static ExtCommandstatistics FromImm(Calraro.Imm imm) { return new ExtCommandstatistics(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			// The tags are tested with separate ifs, not else-if, so a value carrying both tags is
			// checked against both shapes. A value with neither tag throws PTDTypeErrorException.
			var validated = false;
			if (imm.Is("add")) { validated = true; ExtCommandstatisticsadd.Ensure(imm.As("add")); }
			if (imm.Is("get")) { validated = true; PTDInt.Ensure(imm.As("get")); }
			if (!validated) { throw new Calraro.PTDTypeErrorException(); }
		}
		public override string ToString() { return imm.ToString(); }
		public bool IsAdd() { return imm.Is("add"); }
		/// <summary>
		/// Wraps the payload under the "add" tag, so IsAdd is true on the result and AsAdd returns
		/// the payload.
		/// </summary>
		public static ExtCommandstatistics MkAdd(ExtCommandstatisticsadd var) { return new ExtCommandstatistics(Calraro.Imm.Variant("add", var.ToImm())); }
		public ExtCommandstatisticsadd AsAdd() { return ExtCommandstatisticsadd.FromImm(imm.As("add")); }
		public bool IsGet() { return imm.Is("get"); }
		public static ExtCommandstatistics MkGet(PTDInt var) { return new ExtCommandstatistics(Calraro.Imm.Variant("get", var.ToImm())); }
		public PTDInt AsGet() { return PTDInt.FromImm(imm.As("get")); }
	}

	// empty_none
	public class empty_none {
		readonly Calraro.Imm imm;
		empty_none(Calraro.Imm imm) { this.imm = imm; }
		public static empty_none FromImm(Calraro.Imm imm) { return new empty_none(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			// Fields are checked in this order, and the first failing field ends the check. The
			// key strings mix casing, for example "State", "statistic_row" and "coordinate" for
			// Coordinate. They must match the getters, setters and Mk exactly.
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
		/// The setter writes one key into the dictionary returned by AsDict and wraps the result in
		/// a new empty_none. The other keys pass through as they are.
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
		/// Every argument's ToImm is called, so a null argument throws NullReferenceException
		/// before any wrapper is built. The keys written here are the same strings the getters
		/// read.
		/// </summary>
		public static empty_none Mk(Statistic_row statistic_row, State State, CommandResult CommandResult, schedule schedule, schedule_var schedule_var, Command Command, entity entity, Coordinate coordinate, rss_entity rss_entity, DownloadFile DownloadFile, ExtCommand ExtCommand, material material) { var d = new System.Collections.Generic.Dictionary<string, Calraro.Imm>(); d["statistic_row"] = statistic_row.ToImm(); d["State"] = State.ToImm(); d["CommandResult"] = CommandResult.ToImm(); d["schedule"] = schedule.ToImm(); d["schedule_var"] = schedule_var.ToImm(); d["Command"] = Command.ToImm(); d["entity"] = entity.ToImm(); d["coordinate"] = coordinate.ToImm(); d["rss_entity"] = rss_entity.ToImm(); d["DownloadFile"] = DownloadFile.ToImm(); d["ExtCommand"] = ExtCommand.ToImm(); d["material"] = material.ToImm(); return new empty_none(new Calraro.Imm(d)); }
	}

	// PointMonth
	public class PointMonth : System.Collections.IEnumerable {
		readonly Calraro.Imm imm;
		PointMonth(Calraro.Imm imm) { this.imm = imm; }
		public static PointMonth FromImm(Calraro.Imm imm) { return new PointMonth(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		/// <summary>
		/// The value must be an array, or this throws PTDTypeErrorException. Each element is then
		/// passed to Point.Ensure in order, and the first failure stops the walk.
		/// </summary>
		public static void Ensure2(Calraro.Imm imm) { if (!imm.IsArray()) { throw new Calraro.PTDTypeErrorException(); } foreach (var el in imm.AsArray()) { Point.Ensure(el); } }
		public override string ToString() { return imm.ToString(); }
		public Point this[int index] { get { return Point.FromImm(imm[index]); } }
		public static PointMonth Mk(Point[] arr) { var a = new Calraro.Imm[arr.Length]; for (var i = 0; i < arr.Length; ++i) a[i] = arr[i].ToImm(); return new PointMonth(new Calraro.Imm(a)); }
		/// <summary>
		/// The replaced slot is written into the array from AsMutableArray, and a new wrapper is
		/// built over it; the index must lie within the current length.
		/// </summary>
		public PointMonth SetAt(int index, Point el) { var a = imm.AsMutableArray(); a[index] = el.ToImm(); return FromImm(new Calraro.Imm(a)); }
		/// <summary>
		/// Allocates Count + 1 slots, copies the current elements in order and puts the new one
		/// last, so 2 elements become 3 with el at index 2.
		/// </summary>
		public PointMonth Append(Point el) { var l = imm.AsArray(); var a = new Calraro.Imm[l.Count + 1]; l.CopyTo(a, 0); a[l.Count] = el.ToImm(); return FromImm(new Calraro.Imm(a)); }
		/// <summary>
		/// Builds an array one shorter with the element at index dropped; for 3 elements and index
		/// 1 the result holds the old elements 0 and 2. On an empty list the new length is -1, and
		/// creating the array throws before any copying. An index at or past Length fails while
		/// copying, because the first loop writes past the end of the shorter array.
		/// </summary>
		public PointMonth RemoveAt(int index) { var l = imm.AsArray(); var a = new Calraro.Imm[l.Count - 1]; int j; for (j = 0; j < index; j++) { a[j] = l[j]; } for (j = index + 1; j < l.Count; j++) { a[j - 1] = l[j]; } return FromImm(new Calraro.Imm(a)); }
		public int Length { get { return imm.Length; } }
		public System.Collections.IEnumerator GetEnumerator() { return new ArrayEnumerator(this); }
		class ArrayEnumerator : System.Collections.IEnumerator {
			PointMonth t;
			int position = -1;
			public ArrayEnumerator(PointMonth t) { this.t = t; }
			/// <summary>
			/// Length is read on every step from the wrapped value, so the loop ends after the last
			/// element. Reading Current before the first MoveNext uses position -1.
			/// </summary>
			public bool MoveNext() { if (position < t.imm.Length - 1) { position++; return true; } else { return false; } }
			/// <summary>
			/// Puts the cursor back before the first element, so the next MoveNext returns index 0.
			/// </summary>
			public void Reset() { position = -1; }
			public object Current { get { return Point.FromImm(t.imm[position]); } }
		}
	}

	// play_next_schedules
	public class play_next_schedules : System.Collections.IEnumerable {
		readonly Calraro.Imm imm;
		play_next_schedules(Calraro.Imm imm) { this.imm = imm; }
		public static play_next_schedules FromImm(Calraro.Imm imm) { return new play_next_schedules(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		/// <summary>
		/// The value must be an array, or this throws PTDTypeErrorException. Each element is then
		/// passed to schedule.Ensure in order, and the first failure stops the walk.
		/// </summary>
		public static void Ensure2(Calraro.Imm imm) { if (!imm.IsArray()) { throw new Calraro.PTDTypeErrorException(); } foreach (var el in imm.AsArray()) { schedule.Ensure(el); } }
		public override string ToString() { return imm.ToString(); }
		public schedule this[int index] { get { return schedule.FromImm(imm[index]); } }
		public static play_next_schedules Mk(schedule[] arr) { var a = new Calraro.Imm[arr.Length]; for (var i = 0; i < arr.Length; ++i) a[i] = arr[i].ToImm(); return new play_next_schedules(new Calraro.Imm(a)); }
		public play_next_schedules SetAt(int index, schedule el) { var a = imm.AsMutableArray(); a[index] = el.ToImm(); return FromImm(new Calraro.Imm(a)); }
		public play_next_schedules Append(schedule el) { var l = imm.AsArray(); var a = new Calraro.Imm[l.Count + 1]; l.CopyTo(a, 0); a[l.Count] = el.ToImm(); return FromImm(new Calraro.Imm(a)); }
		/// <summary>
		/// Builds an array one shorter with the element at index dropped; for 3 elements and index
		/// 1 the result holds the old elements 0 and 2. On an empty list the new length is -1, and
		/// creating the array throws before any copying. An index at or past Length fails while
		/// copying, because the first loop writes past the end of the shorter array.
		/// </summary>
		public play_next_schedules RemoveAt(int index) { var l = imm.AsArray(); var a = new Calraro.Imm[l.Count - 1]; int j; for (j = 0; j < index; j++) { a[j] = l[j]; } for (j = index + 1; j < l.Count; j++) { a[j - 1] = l[j]; } return FromImm(new Calraro.Imm(a)); }
		public int Length { get { return imm.Length; } }
		public System.Collections.IEnumerator GetEnumerator() { return new ArrayEnumerator(this); }
		class ArrayEnumerator : System.Collections.IEnumerator {
			play_next_schedules t;
			int position = -1;
			public ArrayEnumerator(play_next_schedules t) { this.t = t; }
			/// <summary>
			/// Length is read on every step from the wrapped value, so the loop ends after the last
			/// element. Reading Current before the first MoveNext uses position -1.
			/// </summary>
			public bool MoveNext() { if (position < t.imm.Length - 1) { position++; return true; } else { return false; } }
			/// <summary>
			/// Puts the cursor back before the first element, so the next MoveNext returns index 0.
			/// </summary>
			public void Reset() { position = -1; }
			public object Current { get { return schedule.FromImm(t.imm[position]); } }
		}
	}

	// schedule
	public class schedule {
		readonly Calraro.Imm imm;
		schedule(Calraro.Imm imm) { this.imm = imm; }
		public static schedule FromImm(Calraro.Imm imm) { return new schedule(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			schedule_audio.Ensure(imm["audio"]);
			schedule_index.Ensure(imm["index"]);
			OptionalTime.Ensure(imm["time"]);
			// The day is kept as a plain string and is checked only as PTDString, with no rule on
			// its content.
			PTDString.Ensure(imm["day"]);
			ld.Ensure(imm["pl"]);
			schedule_rss.Ensure(imm["rss"]);
		}
		public override string ToString() { return imm.ToString(); }
		public schedule_audio GetAudio() { return schedule_audio.FromImm(imm["audio"]); }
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
		/// Every argument's ToImm is called, so a null argument throws NullReferenceException. The
		/// keys written here are the ones Ensure2 and the getters read.
		/// </summary>
		public static schedule Mk(schedule_audio audio, schedule_index index, OptionalTime time, PTDString day, ld pl, schedule_rss rss) { var d = new System.Collections.Generic.Dictionary<string, Calraro.Imm>(); d["audio"] = audio.ToImm(); d["index"] = index.ToImm(); d["time"] = time.ToImm(); d["day"] = day.ToImm(); d["pl"] = pl.ToImm(); d["rss"] = rss.ToImm(); return new schedule(new Calraro.Imm(d)); }
	}

	// rss_entity
	public class rss_entity {
		readonly Calraro.Imm imm;
		rss_entity(Calraro.Imm imm) { this.imm = imm; }
		public static rss_entity FromImm(Calraro.Imm imm) { return new rss_entity(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			// The tags are tested with separate ifs, not else-if, so a value carrying both tags is
			// checked against both shapes. A value with neither tag throws PTDTypeErrorException.
			var validated = false;
			if (imm.Is("black")) { validated = true; PTDDouble.Ensure(imm.As("black")); }
			if (imm.Is("content")) { validated = true; rss_entitycontent.Ensure(imm.As("content")); }
			if (!validated) { throw new Calraro.PTDTypeErrorException(); }
		}
		public override string ToString() { return imm.ToString(); }
		public bool IsBlack() { return imm.Is("black"); }
		/// <summary>
		/// Wraps the number under the "black" tag. IsContent is false for the result unless the tag
		/// test also accepts "content".
		/// </summary>
		public static rss_entity MkBlack(PTDDouble var) { return new rss_entity(Calraro.Imm.Variant("black", var.ToImm())); }
		public PTDDouble AsBlack() { return PTDDouble.FromImm(imm.As("black")); }
		public bool IsContent() { return imm.Is("content"); }
		public static rss_entity MkContent(rss_entitycontent var) { return new rss_entity(Calraro.Imm.Variant("content", var.ToImm())); }
		public rss_entitycontent AsContent() { return rss_entitycontent.FromImm(imm.As("content")); }
	}
}
namespace Calraro.PTD
{
	// PTDInt
	public class PTDInt {
		readonly Imm imm;
		PTDInt(Imm imm) { this.imm = imm; }
		public static PTDInt FromImm(Imm imm) { return new PTDInt(imm); }
		public Imm ToImm() { return imm; }
		public static void Ensure(Imm imm) { }
		/// <summary>
		/// Only an integer value passes. Anything else throws PTDTypeErrorException.
		/// </summary>
		public static void Ensure2(Imm imm) { if (!imm.IsInt()) { throw new PTDTypeErrorException(); } }
		public override string ToString() { return imm.ToString(); }
		/// <summary>
		/// Lets a plain int be passed where a PTDInt is expected, so MkGet(5) builds a get variant
		/// holding 5.
		/// </summary>
		public static implicit operator PTDInt(int value) { return FromImm(new Imm(value)); }
		/// <summary>
		/// The conversion calls AsInt on the wrapped value, and converting a null PTDInt throws
		/// NullReferenceException.
		/// </summary>
		public static implicit operator int(PTDInt ptd) { return ptd.imm.AsInt(); }
		public static PTDInt Mk(int e) { return new PTDInt(new Imm(e)); }
	}
}
namespace TALVERIO
{
	// play
	public class play {
		readonly Calraro.Imm imm;
		play(Calraro.Imm imm) { this.imm = imm; }
		public static play FromImm(Calraro.Imm imm) { return new play(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			// "index" and "rssIndex" share the ScheduleIndex shape. The key "curent" is spelled
			// this way in every accessor and in Mk, so renaming it in one place would break
			// lookups made from the others.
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
		/// Every argument's ToImm is called, so a null argument throws NullReferenceException. The
		/// key "curent" here must stay in step with GetCurent and SetCurent.
		/// </summary>
		public static play Mk(ScheduleIndex index, entity curent, play_files files, play_next_schedules next_schedules, ScheduleIndex rssIndex, schedule_var schedule, play_cache cache) { var d = new System.Collections.Generic.Dictionary<string, Calraro.Imm>(); d["index"] = index.ToImm(); d["curent"] = curent.ToImm(); d["files"] = files.ToImm(); d["next_schedules"] = next_schedules.ToImm(); d["rssIndex"] = rssIndex.ToImm(); d["schedule"] = schedule.ToImm(); d["cache"] = cache.ToImm(); return new play(new Calraro.Imm(d)); }
	}

	// ExtCommandpiperss
	public class ExtCommandpiperss {
		readonly Calraro.Imm imm;
		ExtCommandpiperss(Calraro.Imm imm) { this.imm = imm; }
		public static ExtCommandpiperss FromImm(Calraro.Imm imm) { return new ExtCommandpiperss(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			PTDBool.Ensure(imm["now"]);
			// "data" is checked only as a string, while "now" must pass the PTDBool check.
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
		/// Every argument's ToImm is called, so a null argument throws NullReferenceException. The
		/// four keys match those read by Ensure2 and the getters.
		/// </summary>
		public static ExtCommandpiperss Mk(PTDBool now, PTDString data, rss_entity rss_entity, material material) { var d = new System.Collections.Generic.Dictionary<string, Calraro.Imm>(); d["now"] = now.ToImm(); d["data"] = data.ToImm(); d["rss_entity"] = rss_entity.ToImm(); d["material"] = material.ToImm(); return new ExtCommandpiperss(new Calraro.Imm(d)); }
	}

	// ExtCommandloadsave
	public class ExtCommandloadsave {
		readonly Calraro.Imm imm;
		ExtCommandloadsave(Calraro.Imm imm) { this.imm = imm; }
		public static ExtCommandloadsave FromImm(Calraro.Imm imm) { return new ExtCommandloadsave(imm); }
		public Calraro.Imm ToImm() { return imm; }
		public static void Ensure(Calraro.Imm imm) { }
		public static void Ensure2(Calraro.Imm imm) {
			// Each of the three tags is tested on its own. A value matching none of save, load or
			// closing throws PTDTypeErrorException.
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
		/// <summary>
		/// The closing variant carries a whole State as its payload, which AsClosing reads back.
		/// </summary>
		public static ExtCommandloadsave MkClosing(State var) { return new ExtCommandloadsave(Calraro.Imm.Variant("closing", var.ToImm())); }
		public State AsClosing() { return State.FromImm(imm.As("closing")); }
	}
}
