/*
 * Parses version strings made of a category, optional spaces, "V" and two to four dot-separated
 * numbers, and compares them. Setting Text splits the string into Category and a four-slot token
 * array. The comparison operators work on these parsed parts, while hashing uses the raw text and
 * Equals falls back to the base implementation. Versions whose categories or token counts differ
 * are never greater or smaller than each other, and == treats them as unequal.
 */
using System;
using System.Text.RegularExpressions;

using Conv = SelreFen.Conversion.TextConverter;

namespace SelreFen.Application.Core
{
	public class iVersion
	{
		private string _Text = string.Empty, _category = string.Empty;
		private int[]  _token = null;

        /// <summary>
        /// Parses to category "XXX" with major and minor 0.
        /// </summary>
        public static iVersion Default = new iVersion("XXX V00.00");


		public iVersion() { Text = string.Empty; }
		public iVersion(string text) { Text = text; }
		/// <summary>
		/// Takes the parts directly. Text stays empty, so ToString gives "N/A", and the token array
		/// is used as given, with any length.
		/// </summary>
		public iVersion(string category, int[] token) 
		{
			Category = category; _token = token;
		}

		public string Text
		{
			get { return _Text; } 
			set
			{
				// Each assignment first resets the parsed parts, so a null, empty or non-matching
				// text leaves an empty category and a zero-length token array. Two such texts then
				// compare equal under ==.
				_Text = value;

				_category = "";
				_token = new int[0];

				if (string.IsNullOrEmpty(value)) return;

				// The category is the leading run of non-space characters before "V", matched
				// case-insensitively. Example: "ABC V1.2.3" gives category "ABC" and number groups
				// "1", "2" and "3", with group 5 unmatched.
				Match m = Regex.Match(_Text, @"(?<1>^\S*)\s*V(?<2>\d+)\.(?<3>\d+)(\.(?<4>\d+))?(\.(?<5>\d+))?", RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

				if (m.Success)
				{
					_category = m.Groups[1].Value;
					_token = new int[4];

					for (int i = 0; i < _token.Length; i++)
					{
						// Groups 2 to 5 fill slots 0 to 3. An optional group that did not match
						// has an empty Value, and its slot is written only when the integer check
						// accepts that value.
						if (i < (m.Groups.Count - 2) && Conv.IsInteger(m.Groups[i + 2].Value))
							_token[i] = int.Parse(m.Groups[i + 2].Value);
					}
				}
			}
		} 

		public string Category
		{
			get { return _category; }
			private set { _category = value;}
		}
		public int[] Token
		{
			get { return _token; }
        }

		public int Major
		{
			get
			{
				// -1 marks a missing part, for example when an unparsed text left a zero-length
				// token array.
				if (_token != null && _token.Length > 0) return _token[0];
				return -1;
			}
		}

		public int Minor
		{
			get
			{
				if (_token != null && _token.Length > 1) return _token[1];
				return -1;
			}
		}

		public int Build
		{
			get
			{
				if (_token != null && _token.Length > 2) return _token[2];
				return -1;
			} 
		}

		public int Revision
		{
			get
			{
				if (_token != null && _token.Length > 3) return _token[3];
				return -1;
			}
		}

        public override string ToString()
        {
            // An empty text reads as "N/A", and VersionHelper stores that string as a hardware
            // version.
            return string.IsNullOrEmpty(_Text)? "N/A" : this.Text;
        }

        public override int GetHashCode()
        {
            return this.Text.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

		/// <summary>
		/// Shallow copy: the clone shares the token array with the original, so writing into an
		/// element of Token affects both, while setting Text on either gives that one a new array.
		/// </summary>
		public iVersion Clone() { return (iVersion)this.MemberwiseClone(); }

		public static bool operator == (iVersion v1, iVersion v2)
		{
			// Uses object.Equals so the null test does not call this operator again. Two nulls are
			// equal; a single null is not.
			if (Equals(v1, null) || Equals(v2, null)) return Equals(v1, v2);

			if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
			{
				for (int i = 0; i < v1.Token.Length; i++)
				{
					if (v1.Token[i] != v2.Token[i]) return false;
				}
			}
			else return false;
			return true;
		}

		public static bool operator != (iVersion v1, iVersion v2)
		{
			if (Equals(v1, null) || Equals(v2, null)) return !Equals(v1, v2);

			if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
			{
				for (int i = 0; i < v1.Token.Length; i++)
				{
					if (v1.Token[i] != v2.Token[i]) return true;
				}
			}
			else return true;

			return false;
		}

		public static bool operator > (iVersion v1, iVersion v2)
		{
			if (Equals(v1, null) || Equals(v2, null)) return false;

			// Compares slot by slot and stops at the first difference. Example: V1.2 against V1.1
			// is greater at slot 1, while V1.2 against V2.0 is decided at slot 0 and is false.
			if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
			{
				for (int i = 0; i < v1.Token.Length; i++)
				{
					if (v1.Token[i] > v2.Token[i]) return true;
					if (v1.Token[i] == v2.Token[i]) continue;
					break;
				}
			}
			return false;
		}

		public static bool operator < (iVersion v1, iVersion v2)
		{
			// Mirror of >, so a null operand, a category mismatch or a token-count mismatch makes
			// both < and > false.
			if (Equals(v1, null) || Equals(v2, null)) return false;

			if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
			{
				for (int i = 0; i < v1.Token.Length; i++)
				{
					if (v1.Token[i] < v2.Token[i]) return true;
					if (v1.Token[i] == v2.Token[i]) continue;
					break;
				}
			}
			return false;
		} 
	} 
}
