/*
 * Gives each typed URN the same shape: a subclass supplies its namespace, writes its segments in
 * BuildInternal and reads them back in the same order in PopulateProperties. Build escapes and
 * joins the segments into the cached string that ToString, Equals and GetHashCode use. A subclass
 * must call Build after setting its properties, or that string stays null. Parse checks the urn
 * prefix and namespace, fills a fresh instance from the remaining segments and caches the
 * normalized input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TALRETRA.Lib.UrnHandling
{
    public interface INamespacedUrnBuilder
    {
        INamespacedUrnBuilder AppendSegment(string segment);
    }

    public interface ISegmentParser
    {
        /// <summary>
        /// The next segment, unescaped, or null when no segments are left.
        /// </summary>
        string GetSegment();
    }

    /// <summary>
    /// A URN of the form urn:{namespace}:{segment}:{segment}...; subclasses say which segments they
    /// hold and in which order.
    /// </summary>
    public abstract class Urn<T> where T : Urn<T>
    {
        private string _urn;

        protected Urn(string @namespace)
        {
            Namespace = @namespace;
        }

        public string Namespace { get; }

        protected abstract void BuildInternal(INamespacedUrnBuilder builder);

        protected abstract void PopulateProperties(ISegmentParser parser);

        protected void Build()
        {
            var builder = new Builder(Namespace);
            BuildInternal(builder);
            _urn = string.Join(":", UrnUtility.NormalizeSegments(builder.Segments.ToArray()));
        }

        public static T Parse(string urn)
        {
            var segments = urn.Split(':');
            // Needs a parameterless constructor, which may be private. The instance is created
            // first so that its Namespace is known for the check below.
            var result = (T)Activator.CreateInstance(typeof(T), nonPublic: true);
            // The prefix and namespace compare case-insensitively, so "URN:Abc:1" passes for
            // namespace "abc". A string with no colon splits into one part and fails.
            if (segments.Length < 2 || !string.Equals(segments[0], "urn", StringComparison.OrdinalIgnoreCase)
                || !string.Equals(UrnUtility.UnEscapeNamespace(segments[1]), result.Namespace, StringComparison.OrdinalIgnoreCase))
            {
                throw new FormatException("'" + urn + "' is not a URN in the '" + result.Namespace + "' namespace");
            }
            // Skip(2) drops "urn" and the namespace, leaving the subclass's segments in order.
            result.PopulateProperties(new Parser(segments.Skip(2)));
            result._urn = string.Join(":", UrnUtility.NormalizeSegments(segments));
            return result;
        }

        public override string ToString() => _urn;

        /// <summary>
        /// Compares the cached strings with ==, which is ordinal and case-sensitive.
        /// </summary>
        public override bool Equals(object obj) => obj is Urn<T> other && other._urn == _urn;

        public override int GetHashCode() => _urn?.GetHashCode() ?? 0;

        private class Builder : INamespacedUrnBuilder
        {
            public Builder(string @namespace)
            {
                Segments.Add("urn");
                Segments.Add(UrnUtility.EscapeNamespace(@namespace));
            }

            public List<string> Segments { get; } = new List<string>();

            public INamespacedUrnBuilder AppendSegment(string segment)
            {
                // A null segment is written as an empty one.
                Segments.Add(UrnUtility.EscapeSegment(segment ?? string.Empty));
                return this;
            }
        }

        private class Parser : ISegmentParser
        {
            private readonly Queue<string> _segments;

            public Parser(IEnumerable<string> segments)
            {
                _segments = new Queue<string>(segments);
            }

            /// <summary>
            /// Returns null once the segments run out, so a subclass that reads more segments than
            /// the input holds gets null rather than an exception.
            /// </summary>
            public string GetSegment() => _segments.Count == 0 ? null : UrnUtility.UnEscapeSegment(_segments.Dequeue());
        }
    }
}
