/*
 * Helpers that parse strings into numbers and enum members, trim file extensions, read enum
 * descriptions, copy objects, and run simple list searches. The searches loop over the source in
 * order and stop at the first match where they can. ListCompare pairs with ContainsEx or Distinct
 * to compare items by a test instead of by reference or Equals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// Helpers on strings, enums and collections.
/// </summary>
public static class CSharpExtensions
{
    /// <summary>
    /// Equality by a given test, for Distinct. Every item hashes alike, so the test alone decides.
    /// </summary>
    public class ListCompare<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> mEquals;

        public ListCompare(Func<T, T, bool> equals)
        {
            mEquals = equals;
        }

        public bool Equals(T x, T y)
        {
            return mEquals(x, y);
        }

        /// <summary>
        /// With one hash for all items, a hash set or Distinct falls back to calling the test
        /// against every earlier item, so the work grows with the square of the count.
        /// </summary>
        public int GetHashCode(T obj)
        {
            return 0;
        }
    }

    /// <summary>
    /// The number in the string, or 0.
    /// </summary>
    public static int ToInt(this string value)
    {
        int result;
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        // The float parse is the fallback for decimals: "12.7" fails the integer parse and the
        // cast cuts it to 12, and "-3.9" gives -3. Text that neither parse accepts, including
        // null, gives 0.
        double number;
        return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (int)number : 0;
    }

    /// <summary>
    /// The member named by the string, or by the number it holds.
    /// </summary>
    public static T ToEnum<T>(this string value) where T : struct
    {
        T result;
        // Matching ignores case, and a numeric string such as "3" gives the member with value 3
        // even when none is declared. Failure gives default(T), the member with value zero.
        return Enum.TryParse(value, true, out result) ? result : default(T);
    }

    public static T ToEnum<T>(this int value) where T : struct
    {
        // Enum.ToObject does not check the value against the declared members.
        return (T)Enum.ToObject(typeof(T), value);
    }

    /// <summary>
    /// The path without its file extension.
    /// </summary>
    public static string RemoveSuffix(this string path)
    {
        int dot = path.LastIndexOf('.');
        // A dot only counts when it comes after the last slash: "a/b.png" gives "a/b", while
        // "a/b.c/d" is left as it is. With no dot, -1 is never greater, so the path is returned
        // unchanged.
        return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
    }

    /// <summary>
    /// The member's [Description] text, or its name.
    /// </summary>
    public static string GetDescription(this Enum value)
    {
        // For a combined flags value, ToString gives "A, B", which names no field, so the plain
        // name is returned.
        FieldInfo field = value.GetType().GetField(value.ToString());
        DescriptionAttribute attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
        return attribute != null ? attribute.Description : value.ToString();
    }

    public static StringBuilder DeepClone(this StringBuilder builder)
    {
        return new StringBuilder(builder.ToString());
    }

    /// <summary>
    /// A copy with its own reward list.
    /// </summary>
    public static RechargeCommodityDataVo DeepClone(this RechargeCommodityDataVo source)
    {
        // MemberwiseClone is protected, so it is reached through reflection. It copies the fields
        // shallowly.
        MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        RechargeCommodityDataVo copy = (RechargeCommodityDataVo)clone.Invoke(source, null);
        // Only the list is new, and the CRUnit objects in it are shared with the source.
        // source.CRUnits must not be null, or the List constructor throws.
        copy.CRUnits = new List<CRUnit>(source.CRUnits);
        return copy;
    }

    public static T FindEx<T>(this IEnumerable<T> source, Func<T, bool> match)
    {
        foreach (T item in source)
        {
            if (match(item))
            {
                return item;
            }
        }
        // On no match, the result is null for reference types and zero for value types, which
        // cannot be told apart from a matching zero.
        return default(T);
    }

    public static List<T> WhereEx<T>(this IList<T> source, Func<T, int, bool> match)
    {
        List<T> result = new List<T>();
        for (int i = 0; i < source.Count; i++)
        {
            if (match(source[i], i))
            {
                result.Add(source[i]);
            }
        }
        return result;
    }

    public static bool ContainsEx<T>(this IEnumerable<T> source, T value, IEqualityComparer<T> comparer)
    {
        foreach (T item in source)
        {
            if (comparer.Equals(item, value))
            {
                return true;
            }
        }
        return false;
    }

    public static bool AnyEx<T>(this IEnumerable<T> source, Func<T, bool> match)
    {
        foreach (T item in source)
        {
            if (match(item))
            {
                return true;
            }
        }
        return false;
    }

    public static int CountEx<T>(this IEnumerable<T> source, Func<T, bool> match)
    {
        int count = 0;
        foreach (T item in source)
        {
            if (match(item))
            {
                count++;
            }
        }
        return count;
    }

    public static T FirstEx<T>(this IEnumerable<T> source, Func<T, bool> match)
    {
        // Unlike LINQ First, this returns the default value instead of throwing when nothing
        // matches.
        return source.FindEx(match);
    }

    public static void AddOrReplace<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        // The indexer adds a new key or overwrites an existing one, where Add would throw on a
        // duplicate.
        dict[key] = value;
    }

    /// <summary>
    /// The config rows that match, in table order.
    /// </summary>
    public static List<T> ConfigListWith<T>(this Dictionary<int, T> datas, Func<T, bool> match)
    {
        return ConfigListWith(datas.Values, match);
    }

    public static List<T> ConfigListWith<T>(this IEnumerable<T> configs, Func<T, bool> match)
    {
        List<T> result = new List<T>();
        foreach (T config in configs)
        {
            if (match(config))
            {
                result.Add(config);
            }
        }
        return result;
    }
}
