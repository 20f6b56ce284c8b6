// Stands in for the server's WIQL query engine: filters and orders the work items of the server folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation.WorkItemTracking.Common
{
    /// <summary>
    /// SELECT ... FROM WorkItems [WHERE conditions] [ORDER BY fields]; the selected fields are not needed, all are loaded.
    /// </summary>
    internal class Wiql
    {
        private static readonly Regex TokenPattern = new Regex(@"\s*(?:\[(?<f>[^\]]+)\]|'(?<s>(?:[^']|'')*)'|@(?<v>\w+)|(?<o><>|<=|>=|[=<>()])|(?<w>[^\s\[\]'()<>=]+))");

        private readonly List<KeyValuePair<string, string>> tokens = new List<KeyValuePair<string, string>>();
        private readonly IDictionary context;
        private int next;

        private Wiql(string where, IDictionary context)
        {
            this.context = context;
            foreach (Match m in TokenPattern.Matches(where))
            {
                string kind = new[] { "f", "s", "v", "o", "w" }.First(g => m.Groups[g].Success);
                tokens.Add(new KeyValuePair<string, string>(kind, kind == "s" ? m.Groups[kind].Value.Replace("''", "'") : m.Groups[kind].Value));
            }
        }

        /// <summary>
        /// Only the WHERE and ORDER BY parts are read, and the SELECT list is ignored, so every
        /// field stays loaded. Real WIQL also has operators such as IN, UNDER and EVER and clauses
        /// such as ASOF, none of which this parser accepts.
        /// </summary>
        public static List<WorkItem> Run(string wiql, IDictionary context, IEnumerable<WorkItem> items)
        {
            Match order = Regex.Match(wiql, @"\border\s+by\b", RegexOptions.IgnoreCase);
            string head = order.Success ? wiql.Substring(0, order.Index) : wiql;
            Match where = Regex.Match(head, @"\bwhere\b", RegexOptions.IgnoreCase);
            if (where.Success)
            {
                Func<WorkItem, bool> condition = new Wiql(head.Substring(where.Index + where.Length), context).Or();
                items = items.Where(condition);
            }
            if (order.Success)
            {
                IOrderedEnumerable<WorkItem> sorted = null;
                // Only bracketed sort fields match this pattern, so a bare name such as ORDER BY
                // System.Id is skipped without error, while real WIQL accepts unbracketed field
                // names.
                foreach (Match key in Regex.Matches(wiql.Substring(order.Index + order.Length), @"\[(?<f>[^\]]+)\]\s*(?<d>desc)?", RegexOptions.IgnoreCase))
                {
                    string field = key.Groups["f"].Value;
                    Func<WorkItem, object> value = w => ValueOf(w, field);
                    bool descending = key.Groups["d"].Success;
                    sorted = sorted == null
                        ? (descending ? items.OrderByDescending(value, Comparer.Instance) : items.OrderBy(value, Comparer.Instance))
                        : (descending ? sorted.ThenByDescending(value, Comparer.Instance) : sorted.ThenBy(value, Comparer.Instance));
                }
                items = sorted ?? items;
            }
            return items.ToList();
        }

        private static object ValueOf(WorkItem item, string field)
        {
            Field f = item.Fields.Find(field);
            return f == null ? null : f.Value;
        }

        private bool IsWord(string word)
        {
            return next < tokens.Count && string.Equals(tokens[next].Value, word, StringComparison.OrdinalIgnoreCase);
        }

        private KeyValuePair<string, string> Take()
        {
            if (next >= tokens.Count)
            {
                throw new ArgumentException("Incomplete WIQL condition.");
            }
            return tokens[next++];
        }

        private Func<WorkItem, bool> Or()
        {
            Func<WorkItem, bool> left = And();
            while (IsWord("or"))
            {
                next++;
                Func<WorkItem, bool> a = left, b = And();
                left = w => a(w) || b(w);
            }
            return left;
        }

        private Func<WorkItem, bool> And()
        {
            Func<WorkItem, bool> left = Condition();
            while (IsWord("and"))
            {
                next++;
                Func<WorkItem, bool> a = left, b = Condition();
                left = w => a(w) && b(w);
            }
            return left;
        }

        private Func<WorkItem, bool> Condition()
        {
            if (IsWord("("))
            {
                next++;
                Func<WorkItem, bool> inner = Or();
                Take();
                return inner;
            }
            string field = Take().Value;
            string op = Take().Value.ToLowerInvariant();
            KeyValuePair<string, string> token = Take();
            string literal = token.Key == "v" ? Variable(token.Value) : token.Value;
            return w => Test(ValueOf(w, field), op, literal);
        }

        private string Variable(string name)
        {
            if (context != null)
            {
                foreach (DictionaryEntry entry in context)
                {
                    if (string.Equals(Convert.ToString(entry.Key), name, StringComparison.OrdinalIgnoreCase))
                    {
                        return Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
                    }
                }
            }
            throw new ArgumentException("No value for @" + name + " in the query context.");
        }

        private static bool Test(object value, string op, string literal)
        {
            if (op == "contains")
            {
                return value != null && Convert.ToString(value, CultureInfo.InvariantCulture).IndexOf(literal, StringComparison.OrdinalIgnoreCase) >= 0;
            }
            int c;
            if (value is int && int.TryParse(literal, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
            {
                c = ((int)value).CompareTo(number);
            }
            else if (value is DateTime && DateTime.TryParse(literal, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                c = ((DateTime)value).CompareTo(date);
            }
            else
            {
                c = string.Compare(Convert.ToString(value, CultureInfo.InvariantCulture) ?? "", literal, StringComparison.OrdinalIgnoreCase);
            }
            switch (op)
            {
                case "=": return c == 0;
                case "<>": return c != 0;
                case "<": return c < 0;
                case ">": return c > 0;
                case "<=": return c <= 0;
                case ">=": return c >= 0;
                default: throw new ArgumentException("Unknown WIQL operator: " + op);
            }
        }

        private class Comparer : IComparer<object>
        {
            public static readonly Comparer Instance = new Comparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                {
                    return (x == null ? 0 : 1) - (y == null ? 0 : 1);
                }
                return x is string ? string.Compare((string)x, (string)y, StringComparison.OrdinalIgnoreCase) : ((IComparable)x).CompareTo(y);
            }
        }
    }
}
