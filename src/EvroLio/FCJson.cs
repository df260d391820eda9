/*
 * A small JSON decoder. Objects decode to JsonHashtable (a Hashtable that also remembers the order
 * its keys were added), arrays to ArrayList, whole numbers to int (long when they do not fit),
 * numbers with a fraction or exponent to float, true/false to bool and null to null. Malformed
 * text decodes to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace EvroLio.Utils
{
    /// <summary>
    /// A Hashtable whose keys and values can also be read in the order they were first added.
    /// </summary>
    public class JsonHashtable : Hashtable
    {
        /// <summary>
        /// Holds each key once, in the order it was first added. The indexer and Add append to it,
        /// and Remove and Clear keep it in step with the table, so ValueList can walk it.
        /// </summary>
        private readonly List<object> m_Order = new List<object>();

        public override object this[object key]
        {
            get { return base[key]; }
            // Only an unseen key is appended. Setting an existing key replaces its value but keeps
            // its place: setting a, then b, then a again leaves the order a, b.
            set
            {
                if (!ContainsKey(key))
                {
                    m_Order.Add(key);
                }
                base[key] = value;
            }
        }

        public override void Add(object key, object value)
        {
            // The base call comes first because it throws on a duplicate key, so the order list
            // grows only when the key was really added.
            base.Add(key, value);
            m_Order.Add(key);
        }

        public override void Remove(object key)
        {
            base.Remove(key);
            m_Order.Remove(key);
        }

        public override void Clear()
        {
            base.Clear();
            m_Order.Clear();
        }

        /// <summary>The values in key order (for a decoded object, the order of the file).</summary>
        public List<object> ValueList
        {
            get
            {
                // Builds a fresh list on each read by looking up every ordered key, so changing
                // the returned list leaves the table as it is.
                List<object> values = new List<object>(m_Order.Count);
                foreach (object key in m_Order)
                {
                    values.Add(base[key]);
                }
                return values;
            }
        }
    }

    public static class FCJson
    {
        /// <summary>Decodes JSON text; returns null when the text is not valid JSON.</summary>
        public static object jsonDecode(string json)
        {
            if (json == null)
            {
                return null;
            }
            Parser parser = new Parser(json);
            try
            {
                // One value, then only whitespace, may follow: "1 2" parses 1, stops short of the
                // end and returns null. A JSON null literal also returns null, so it can't be told
                // apart from bad text.
                object value = parser.ParseValue();
                parser.SkipWhite();
                return parser.AtEnd ? value : null;
            }
            catch (FormatException)
            {
                // Every syntax error the parser raises is a FormatException, which is turned into
                // a null result here.
                return null;
            }
        }

        private sealed class Parser
        {
            private readonly string m_Text;
            /// <summary>
            /// Index of the next unread character. Each parse method leaves it just past what it
            /// consumed.
            /// </summary>
            private int m_Pos;

            public Parser(string text)
            {
                m_Text = text;
                // A byte order mark at the start is not part of the value.
                if (m_Text.Length > 0 && m_Text[0] == '\uFEFF')
                {
                    m_Pos = 1;
                }
            }

            public bool AtEnd
            {
                get { return m_Pos >= m_Text.Length; }
            }

            public void SkipWhite()
            {
                // char.IsWhiteSpace accepts more characters than the four whitespace characters
                // that JSON allows.
                while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos]))
                {
                    m_Pos++;
                }
            }

            /// <summary>
            /// Skips whitespace and returns the next significant character without consuming it. If
            /// the text runs out, it throws instead.
            /// </summary>
            private char Peek()
            {
                SkipWhite();
                if (AtEnd)
                {
                    throw new FormatException("Unexpected end of JSON text");
                }
                return m_Text[m_Pos];
            }

            private void Expect(char c)
            {
                if (Peek() != c)
                {
                    throw new FormatException("Expected '" + c + "' at " + m_Pos);
                }
                // The position moves only when the expected character matched.
                m_Pos++;
            }

            public object ParseValue()
            {
                char c = Peek();
                if (c == '{')
                {
                    return ParseObject();
                }
                if (c == '[')
                {
                    return ParseArray();
                }
                if (c == '"')
                {
                    return ParseString();
                }
                // Only '-' or a digit starts a number; a leading '+' or '.' falls through to the
                // error below.
                if (c == '-' || (c >= '0' && c <= '9'))
                {
                    return ParseNumber();
                }
                if (Word("true"))
                {
                    return true;
                }
                if (Word("false"))
                {
                    return false;
                }
                if (Word("null"))
                {
                    return null;
                }
                throw new FormatException("Unexpected character '" + c + "' at " + m_Pos);
            }

            private bool Word(string word)
            {
                // Compares ordinally at the current position and consumes the word on a match. In
                // "trueX", true matches and the X is left for the caller's separator or end check
                // to reject.
                if (string.CompareOrdinal(m_Text, m_Pos, word, 0, word.Length) != 0)
                {
                    return false;
                }
                m_Pos += word.Length;
                return true;
            }

            private JsonHashtable ParseObject()
            {
                JsonHashtable table = new JsonHashtable();
                Expect('{');
                // An empty object returns at once, before the key loop.
                if (Peek() == '}')
                {
                    m_Pos++;
                    return table;
                }
                while (true)
                {
                    // Keys must be strings. This also rejects a trailing comma such as {"a":1,},
                    // where the '}' arrives in place of a key.
                    if (Peek() != '"')
                    {
                        throw new FormatException("Expected a key at " + m_Pos);
                    }
                    string key = ParseString();
                    Expect(':');
                    // A repeated key keeps its first place and takes the later value.
                    table[key] = ParseValue();
                    char c = Peek();
                    // The separator is consumed before it is checked, which is why the messages
                    // below report m_Pos - 1.
                    m_Pos++;
                    if (c == '}')
                    {
                        return table;
                    }
                    if (c != ',')
                    {
                        throw new FormatException("Expected ',' or '}' at " + (m_Pos - 1));
                    }
                }
            }

            private ArrayList ParseArray()
            {
                ArrayList list = new ArrayList();
                Expect('[');
                if (Peek() == ']')
                {
                    m_Pos++;
                    return list;
                }
                while (true)
                {
                    // A trailing comma such as [1,] fails here, because ParseValue meets ']' and
                    // throws.
                    list.Add(ParseValue());
                    char c = Peek();
                    m_Pos++;
                    if (c == ']')
                    {
                        return list;
                    }
                    if (c != ',')
                    {
                        throw new FormatException("Expected ',' or ']' at " + (m_Pos - 1));
                    }
                }
            }

            private string ParseString()
            {
                Expect('"');
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    if (AtEnd)
                    {
                        throw new FormatException("Unterminated string");
                    }
                    // Characters other than the quote and the backslash, control characters
                    // included, are copied as they are.
                    char c = m_Text[m_Pos++];
                    if (c == '"')
                    {
                        return sb.ToString();
                    }
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (AtEnd)
                    {
                        throw new FormatException("Unterminated escape");
                    }
                    char e = m_Text[m_Pos++];
                    switch (e)
                    {
                        case '"': sb.Append('"'); break;
                        case '\\': sb.Append('\\'); break;
                        case '/': sb.Append('/'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            int code;
                            if (m_Pos + 4 > m_Text.Length || !int.TryParse(m_Text.Substring(m_Pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            {
                                throw new FormatException("Bad \\u escape at " + m_Pos);
                            }
                            sb.Append((char)code);
                            m_Pos += 4;
                            break;
                        default:
                            throw new FormatException("Bad escape '\\" + e + "'");
                    }
                }
            }

            private object ParseNumber()
            {
                int start = m_Pos;
                bool isFloat = false;
                // Greedily collects any run of digits, signs, '.', 'e' and 'E', leaving validity
                // to TryParse. For example, "1-2" is collected whole and then rejected.
                while (m_Pos < m_Text.Length)
                {
                    char c = m_Text[m_Pos];
                    if (c == '.' || c == 'e' || c == 'E')
                    {
                        isFloat = true;
                    }
                    else if (!(c == '-' || c == '+' || (c >= '0' && c <= '9')))
                    {
                        break;
                    }
                    m_Pos++;
                }
                string s = m_Text.Substring(start, m_Pos - start);
                if (!isFloat)
                {
                    int i;
                    // Integer text tries int first. "2147483648" overflows int and comes back as a
                    // long, and digit strings too long for long fall through to float. Leading
                    // zeros are accepted, so "01" gives 1.
                    if (int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i))
                    {
                        return i;
                    }
                    long l;
                    if (long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
                    {
                        return l;
                    }
                }
                float f;
                // A fraction or exponent gives a float with about seven significant digits:
                // "12.5e3" gives 12500f, and "0.1" gives the nearest float to it.
                if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    return f;
                }
                throw new FormatException("Bad number '" + s + "'");
            }
        }
    }
}
