/*
 * Percent-escapes, unescapes and normalizes URN text. Escape turns reserved characters, and any
 * other non-alphanumeric character below 256 outside an allowed set, into % plus two lowercase hex
 * digits. UnEscape reverses this for segments, while namespaces come back unchanged.
 * NormalizeSegments lowercases the first two segments whole and, in the rest, only the hex digits
 * after each %.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TALRETRA.Lib.UrnHandling
{
    public static class UrnUtility
    {
        public static string EscapeSegment(string segment)
        {
            // Segments allow a space where namespaces don't: "a b" stays as is here but becomes
            // "a%20b" via EscapeNamespace, and "a:b" becomes "a%3ab" in both.
            return Escape(segment, "%/?#:", "()+,-.=@;$_!*' ");
        }

        public static string UnEscapeSegment(string segment)
        {
            return UnEscape(segment);
        }

        public static string EscapeNamespace(string ns)
        {
            return Escape(ns, "%/?#:", "()+,-.=@;$_!*'");
        }

        public static string UnEscapeNamespace(string ns)
        {
            return ns;
        }

        /// <summary>
        /// Needs at least two elements; since this is an iterator, a shorter array throws only when
        /// enumeration reaches the missing index.
        /// </summary>
        public static IEnumerable<string> NormalizeSegments(string[] segments)
        {
            yield return segments[0].ToLowerInvariant();
            yield return segments[1].ToLowerInvariant();
            for (int i = 2; i < segments.Length; i++)
            {
                yield return NormalizeSegment(segments[i]);
            }
        }

        private static string Escape(string input, string reservedCharacters, string otherCharacters)
        {
            var output = new StringBuilder(input.Length * 2);
            foreach (var c in input)
            {
                if (reservedCharacters.Contains(c) ||
                    (c <= 0xff && !char.IsLetterOrDigit(c) && !otherCharacters.Contains(c)))
                {
                    // Two hex digits only fit characters below 256; higher code points are kept
                    // literally so that UnEscape can read them back.
                    output.AppendFormat("%{0:x2}", (int)c);
                }
                else
                {
                    output.Append(c);
                }
            }
            return output.ToString();
        }

        private static string UnEscape(string input)
        {
            var output = new StringBuilder(input.Length);
            for (int i = 0; i < input.Length; i++)
            {
                var c = input[i];
                if (c.Equals('%'))
                {
                    if (i + 2 < input.Length)
                    {
                        // Pre-incrementing twice leaves i on the second hex digit, so the loop's
                        // i++ moves past the escape; "%41" yields 'A'.
                        var chr = (char)int.Parse(new string(new[] { input[++i], input[++i] }), System.Globalization.NumberStyles.HexNumber);
                        output.Append(chr);
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid % escape sequence in URN");
                    }
                }
                else
                {
                    output.Append(c);
                }
            }
            return output.ToString();
        }

        public static string NormalizeSegment(string segment)
        {
            var sb = new StringBuilder(segment);
            for (var i = 0; i < sb.Length; i++)
            {
                if (sb[i] == '%')
                {
                    // The left index ++i is evaluated before the right sb[i], so each line
                    // lowercases the character just after the previous one: "%3A" becomes "%3a".
                    sb[++i] = char.ToLowerInvariant(sb[i]);
                    sb[++i] = char.ToLowerInvariant(sb[i]);
                }
            }
            return sb.ToString();
        }
    }
}
