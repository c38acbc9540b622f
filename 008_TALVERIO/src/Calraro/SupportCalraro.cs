/*
 * General helpers. DeepClone copies an object graph by serializing it to memory and reading it
 * back. StringWithCommas renders a sequence as text joined by a separator plus a space. The
 * Distinct overload accepts an equality lambda by wrapping it in ExpressionEqualityComparer, which
 * compiles the lambda once and calls it for each comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Calraro
{
    public static class ExtensionMethods
    {
        public static T DeepClone<T>(this T a)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, a);
                // Rewinds the stream so Deserialize reads back the bytes just written, starting
                // from the first one.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        public static string StringWithCommas<T>(this IEnumerable<T> collection)
        {
            return collection.StringWithCommas(',');
        }

        public static string StringWithCommas<T>(this IEnumerable<T> collection, char separator)
        {
            if (collection == null)
                return "";
            else 
                return collection.Select(x => x.ToString()).DefaultIfEmpty("").Aggregate((x, y) => x + separator + " " + y);
        }

        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> items, Expression<Func<T, T, bool>> equalityComparer)
        {
            var expressionComparer = new ExpressionEqualityComparer<T>(equalityComparer);
            return items.Distinct(expressionComparer);
        }
    }

    public class ExpressionEqualityComparer<T> : EqualityComparer<T>
    {
        private Func<T, T, bool> equals;
        public ExpressionEqualityComparer(Expression<Func<T, T, bool>> equals)
        {
            this.equals = equals.Compile();
        }

        public override bool Equals(T x, T y)
        {
            return this.equals(x, y);
        }

        public override int GetHashCode(T obj)
        {
            // Hashes the comparer, not obj, so every item gets the same hash and Distinct decides
            // equality purely through the compiled predicate.
            return base.GetHashCode();
        }
    }
}
