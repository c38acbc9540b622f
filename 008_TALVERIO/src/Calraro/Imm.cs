/*
 * Holds one dynamic value: an int, bool, double, DateTime, string, array of values, string-keyed
 * dictionary of values, byte array, arbitrary object, or a tagged variant whose payload is another
 * Imm or nothing. Values enter through constructors or implicit conversions. They leave through
 * typed accessors, which go through AsType and throw InvalidOperationException when the stored
 * kind differs. The wrapper types below each keep one Imm and build a new one on every change.
 */
using Calraro;
using Newtonsoft.Json;
using System.Linq;
using System;
using System.Collections.Generic;

namespace Calraro {
    [System.Serializable]
    public class Imm {
        /// <summary>
        /// Variant tag, which stays null for every plain value, so Is returns false and As throws
        /// for them.
        /// </summary>
        private readonly string type;
        /// <summary>
        /// Payload; for a variant it is the inner Imm, or null when the variant carries nothing.
        /// </summary>
        private readonly object obj;

        protected Imm() { }

        public Imm(int value) { obj = value; }
        public Imm(bool value) { obj = value; }
        public Imm(double value) { obj = value; }
        public Imm(DateTime value) { obj = value; }
        public Imm(string value) {
            obj = value;
            if (value == null) throw new ArgumentNullException("value");
        }
        /// <summary>
        /// Stores the caller's array itself rather than a copy, unlike the dictionary constructor
        /// below.
        /// </summary>
        public Imm(Imm[] value) {
            obj = value;
            if (value == null) throw new ArgumentNullException("value");
        }
        public Imm(IDictionary<string, Imm> value) {
            // Copies the entries, so later edits to the caller's dictionary do not reach this
            // value.
            obj = new Dictionary<string, Imm>(value);
        }
        public Imm(byte[] value) {
            obj = value;
            if (value == null) throw new ArgumentNullException("value");
        }
        public Imm(object value) {
            obj = value;
            if (value == null) throw new ArgumentNullException("value");
        }

        //[] warianty [] public
        public static Imm Variant(string type) {
            return new Imm(type, null);
        }

        /// <summary>
        /// Wraps a payload under a tag; the assertion rejects a null payload, because a tag without
        /// a payload is built by the one-argument overload.
        /// </summary>
        public static Imm Variant(string type, Imm variantValue) {
            System.Diagnostics.Trace.Assert(variantValue != null, "Variant with value==null");
            return new Imm(type, variantValue);
        }
        protected Imm(string type, Imm variantValue) {
            this.type = type;
            this.obj = variantValue;
        }


        //implicit konwercje

        public static implicit operator Imm(int value) { return new Imm(value); }
        public static implicit operator Imm(bool value) { return new Imm(value); }
        public static implicit operator Imm(double value) { return new Imm(value); }
        public static implicit operator Imm(DateTime value) { return new Imm(value); }
        public static implicit operator Imm(string value) { return new Imm(value); }

        public static implicit operator Imm(Imm[] value) { return new Imm(value); }
        public static implicit operator Imm(Dictionary<string, Imm> value) { return new Imm(value); }
        public static implicit operator Imm(byte[] value) { return new Imm(value); }

        /// <summary>
        /// These conversions call the As accessors, so a value of another kind throws
        /// InvalidOperationException at the assignment.
        /// </summary>
        public static implicit operator int(Imm imm) { return imm.AsInt(); }
        public static implicit operator bool(Imm imm) { return imm.AsBool(); }
        public static implicit operator double(Imm imm) { return imm.AsDouble(); }
        public static implicit operator DateTime(Imm imm) { return imm.AsDateTime(); }
        public static implicit operator string(Imm imm) { return imm.AsString(); }
        public static implicit operator byte[](Imm imm) { return imm.AsByteArray(); }


        //[] Jawne odwolania, rozpakowywania itd [] public
        public string Type { get { return this.type; } }
        public bool HasValue() { return this.obj != null; }

        /// <summary>
        /// Exact type test on the boxed payload: Imm(3).AsDouble() throws because a boxed int is
        /// not a double, and a null payload never matches any T.
        /// </summary>
        private T AsType<T>() {
            if (this.obj is T) {
                return (T)this.obj;
            } else {
                throw new System.InvalidOperationException();
            }
        }

        public int AsInt() { return AsType<int>(); }

        public bool AsBool() { return AsType<bool>(); }

        public double AsDouble() { return AsType<double>(); }

        public DateTime AsDateTime() { return AsType<DateTime>(); }

        public string AsString() { return AsType<string>(); }

        /// <summary>
        /// Parses the stored string by enum member name, so "Red" gives T.Red. A non-string payload
        /// throws InvalidOperationException first, and an unknown name throws from Enum.Parse.
        /// </summary>
        public T AsEnum<T>() { return (T)System.Enum.Parse(typeof(T), AsString()); }

        public Imm this[int index] {
            get {
                var val = AsType<Imm[]>();
                return val[index];
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Imm> AsArray() {
            // Read-only view over the stored array itself, so callers can read elements but cannot
            // assign them through it.
            return Array.AsReadOnly(AsType<Imm[]>());
        }

        /// <summary>
        /// Copies the elements into a fresh array, so the wrapper types can edit the copy and wrap
        /// it as a new value without changing this one.
        /// </summary>
        public Imm[] AsMutableArray() {
            var tmp = AsArray();
            var array = new Imm[tmp.Count];
            tmp.CopyTo(array, 0);
            return array;
        }

        public Dictionary<string, Imm> AsDict() {
            // Returns a copy; writing to it leaves this value unchanged, which the wrapper setters
            // rely on.
            return new Dictionary<string, Imm>(AsType<Dictionary<string, Imm>>());
        }

        public Imm this[string index] {
            get {
                var val = AsType<Dictionary<string, Imm>>();
                return val[index];
            }
        }

        /// <summary>
        /// Lets foreach run directly over a dictionary value, yielding key/payload pairs from the
        /// stored dictionary, not a copy.
        /// </summary>
        public Dictionary<string, Imm>.Enumerator GetEnumerator() {
            return AsType<Dictionary<string, Imm>>().GetEnumerator();
        }

        public byte[] AsByteArray() { return AsType<byte[]>(); }

        public object AsObject() { return this.obj; }

        //[] As - variant check [] public
        public Imm As(string type) {
            // A matching tag returns the payload, or null for a tag without one. Any other tag,
            // including none, is printed to the console and throws InvalidOperationException.
            if (this.type != null && this.type == type) {
                if (this.obj == null) {
                    return null;
                } else {
                    return AsType<Imm>();
                }
            } else {
                Console.WriteLine("nie poprawny wariany: " + this.type + " a wolano:" + type);
                throw new InvalidOperationException();
            }
        }

        //[] Is - variant check [] public
        public bool Is(string type) {
            return this.type != null && this.type == type;
        }

        //[] ContainsKey [] public
        public bool ContainsKey(string key) {
            return AsType<Dictionary<string, Imm>>().ContainsKey(key);
        }

        //[] formatting [] public override
        public override string ToString() {
            //[] noliteral
            if (this.obj is int) { return AsType<int>().ToString(); }
            if (this.obj is bool) { return AsType<bool>().ToString(); }
            if (this.obj is double) { return AsType<double>().ToString(); }
            if (this.obj is DateTime) { return AsType<DateTime>().ToString(); }
            if (this.obj is string) { return AsType<string>().ToString(); }
            // Arrays print at most 25 elements, so an array of 30 elements shows the first 25
            // followed by " ... }".
            if (this.obj is Imm[]) {
                var arr = AsType<Imm[]>();
                if (arr.Count() <= 25) {
                    return "{" + ExtensionMethods.StringWithCommas(arr) + "}";
                } else {
                    return "{" + ExtensionMethods.StringWithCommas(arr.Take(25)) + " ... }";
                }
            }
            if (this.obj is Dictionary<string, Imm>) {
                return "{" + ExtensionMethods.StringWithCommas(AsType<Dictionary<string, Imm>>().Select(item => string.Format("{0}={1}", item.Key, item.Value))) + "}";
            }
            if (this.obj is byte[]) { return AsType<byte[]>().ToString(); }

            //[] literal
            if (this.type != null) {
                // Variants land here because their Imm payload matches none of the checks above;
                // tag "a" with no payload prints "[a] ".
                return string.Format("[{0}] {1}", this.type, this.obj == null ? "" : AsType<Imm>().ToString());
            }

            if (this.obj != null) {
                return this.obj.ToString();
            }
            // Reached only when both tag and payload are null, as with the protected parameterless
            // constructor or Variant(null).
            System.Diagnostics.Trace.Assert(false);
            return base.ToString();
        }

        //[] Type Checking [] public

        public int Length { get { return AsType<Imm[]>().Length; } }

        public bool IsInt() { return this.obj is int; }

        public bool IsDouble() { return this.obj is double; }

        public bool IsBool() { return this.obj is bool; }

        public bool IsDateTime() { return this.obj is DateTime; }

        public bool IsString() { return this.obj is string; }

        public bool IsArray() { return this.obj is Imm[]; }

        public bool IsDictionary() { return this.obj is Dictionary<string, Imm>; }

        public bool IsByteArray() { return this.obj is byte[]; }

        public bool IsObject() { return true; }
    }
}
