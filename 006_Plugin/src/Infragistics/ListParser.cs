using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Infragistics
{
	/// <summary>
	/// A utility class that is used to handle the parsing of separated items into a List.
	/// </summary>
	internal class ListParser
	{
		#region nested data structures
		[Flags]
		private enum State
		{
			/// <summary>
			/// Expecting to start parsing a new list item.
			/// </summary>
			Initial = 1,

			/// <summary>
			/// A "\" was just encountered.
			/// </summary>
			Escape = 2,

			/// <summary>
			/// Just encountered an open quote character, member _quoteChar contains the corresponding close quote.
			/// </summary>
			QuoteOpened = 4,

			/// <summary>
			/// Just encountered a close quote character.
			/// </summary>
			QuoteClosed = 8,
		}
		#endregion// nested data structures

		private char[] _openQuoteChars;
		private char[] _closeQuoteChars;
		private char _escapeCharacter;
		private char _itemsSeparatorChar;

		// fast char search using Masks
		private Int64 _mask_allSpecialChars;
		private Int64 _mask_openQuoteChars;
		private Int64 _mask_closeQuoteChars;
		private Int64 _mask_specialCharsWithinQuotes;

		private char[] _allSpecialChars;
		private char[] _specialCharsWithinQuotes;

		#region constructors and helpers
		public ListParser(char[] openQuoteChars, char[] closeQuoteChars, char escapeCharacter, char itemsSeparatorChar)
		{
			if (openQuoteChars.Length == 0)
			{
				throw new System.ArgumentException("Open quote chars not specified.");
			}

			if (openQuoteChars.Length != closeQuoteChars.Length)
			{
				throw new System.ArgumentException("Open and close quote chars must match.");
			}

			_openQuoteChars = openQuoteChars;
			_closeQuoteChars = closeQuoteChars;
			_escapeCharacter = escapeCharacter;
			_itemsSeparatorChar = itemsSeparatorChar;

			_allSpecialChars = ListParser.Aggregate(openQuoteChars, closeQuoteChars, new char[] { escapeCharacter, itemsSeparatorChar });
			_specialCharsWithinQuotes = ListParser.Aggregate(openQuoteChars, closeQuoteChars, new char[] { escapeCharacter });
			_mask_allSpecialChars = ListParser.CalcMask(_allSpecialChars);
			_mask_specialCharsWithinQuotes = ListParser.CalcMask(_specialCharsWithinQuotes);
			_mask_openQuoteChars = ListParser.CalcMask(_openQuoteChars);
			_mask_closeQuoteChars = ListParser.CalcMask(_closeQuoteChars);
		}

		private void AddItemHelper(IList<string> itemList, StringBuilder sb, ref int lastEscapedIndexInSB, bool trimTrailingSpaces, bool skipEmptyItems)
		{
		    if (trimTrailingSpaces)
		        ListParser.TrimTrailingSpaces(sb, lastEscapedIndexInSB);

		    if (sb.Length > 0 || !skipEmptyItems)
		        itemList.Add(sb.ToString());

		    sb.Remove(0, sb.Length);
		    lastEscapedIndexInSB = -1;
		}

		private static T[] Aggregate<T>(params IEnumerable<T>[] collections)
		{
			return new CoreUtilities.AggregateEnumerable<T>(collections).ToArray();
		}

		private void Append_EncloseInQuotes(StringBuilder sb, string item)
		{
			sb.Append(this._openQuoteChars[0]);
			string escaped = this.EscapeString(item, true, false);
			sb.Append(escaped);
			sb.Append(this._closeQuoteChars[0]);
		}

		private static Int64 CalcMask(char[] arr)
		{
			Int64 mask = 1;
			for (int i = 0; i < arr.Length; i++)
			{
				Int64 newMask = mask * ((int)arr[i]);
				if (newMask > mask)
				{
					mask = newMask;
				}
				else
				{
					mask = 0; // a zero mask makes ContainsCharHelper rely on the array search alone
					break;
				}
			}
			return mask;
		}

		private static bool ContainsCharHelper(char[] arr, char c, Int64 mask)
		{
			return (0 == mask % (int)c) && (-1 != Array.IndexOf(arr, c)); // check the Mask first
		}

		private bool DoesCharNeedEscaping(char c, bool withinQuotes)
		{
			return withinQuotes ? DoesCharNeedEscapingWithinQuotes(c) : DoesCharNeedEscaping(c);
		}

		private bool DoesCharNeedEscaping(char c)
		{
			return ListParser.ContainsCharHelper(this._allSpecialChars, c, this._mask_allSpecialChars);
		}

		private bool DoesCharNeedEscapingWithinQuotes(char c)
		{
			return ListParser.ContainsCharHelper(this._specialCharsWithinQuotes, c, this._mask_specialCharsWithinQuotes);
		}

		private char GetCorrespondingCloseQuoteChar(char openQuote)
		{
			for (int i = 0; i < this._openQuoteChars.Length; ++i)
			{
				if (openQuote == this._openQuoteChars[i])
					return this._closeQuoteChars[i];
			}
			throw new System.ArgumentException("Specified character is not an open quote character.");
		}

		private bool IsCloseQuoteChar(char c)
		{
			return ListParser.ContainsCharHelper(this._closeQuoteChars, c, this._mask_closeQuoteChars);
		}

		private bool IsOpenQuoteChar(char c)
		{
			return ListParser.ContainsCharHelper(this._openQuoteChars, c, this._mask_openQuoteChars);
		}

		private static void TrimTrailingSpaces(StringBuilder sb, int lastEscapedCharIndex)
		{
			for (int i = sb.Length - 1; i >= 0 && i > lastEscapedCharIndex; --i)
			{
				if (!Char.IsWhiteSpace(sb[i]))
					break;

				sb.Remove(i, 1);
			}
		}
		#endregion// constructors and helpers

		#region static members
		internal static ListParser CreateDefault(char separatorChar = ',')
		{
			char[] quote_chars = { '\'', '"' };
			return new ListParser(quote_chars, quote_chars, '\\', separatorChar);
		}
		#endregion// static members

		#region public methods

		/// <summary>
		/// Provides a string representation of the specified collection of items.
		/// </summary>
		public void ConstructList(IEnumerable<string> items, bool separateEachItemBySpace, StringBuilder dest)
		{
			int i = 0;
			if (null != items)
				foreach (string item in items)
				{
					if (0 < i)
					{
						dest.Append(_itemsSeparatorChar);
						if (separateEachItemBySpace)
							dest.Append(' ');
					}
					dest.Append(EscapeString(item, false, true));
					++i;
				}
		}

		/// <summary>
		/// Provides a string representation of the specified collection of items.
		/// </summary>
		/// <returns>the normalized list of items</returns>
		public string ConstructList(IEnumerable<string> items, bool separateEachItemBySpace)
		{
			StringBuilder sb = new StringBuilder();
			this.ConstructList(items, separateEachItemBySpace, sb);
			return sb.ToString();
		}

		public string EscapeString(string text, bool withinQuotes, bool escapeLeadingAndTrailingWhiteSpace)
		{
			StringBuilder sb = null;
			int i = 0, loopEnd = text == null ? 0 : text.Length;
			for (; i < loopEnd; ++i)
			{
				char c = text[i];
				if (this.DoesCharNeedEscaping(c, withinQuotes) || (escapeLeadingAndTrailingWhiteSpace && (0 == i || text.Length - 1 == i) && !withinQuotes && char.IsWhiteSpace(c))
					)
				{
					if (null == sb)
						sb = new StringBuilder(text, 0, i, 2 * text.Length - i);
					sb.Append(_escapeCharacter).Append(c);
				}
				else if (null != sb)
				{
					sb.Append(text[i]);
				}
			}

			return null == sb ? text : sb.ToString();
		}

		internal int GetNextSeparator(string text, int startIndex)
		{
			bool isWithinQuote = false;  // we don't need to nest quotes
			char expectedCloseQuote = '\0';
			for (int i = startIndex, loopEnd = text.Length; i < loopEnd; i++)
			{
				char c = text[i];
				if (isWithinQuote)
				{
					if (c == expectedCloseQuote)
						isWithinQuote = false;
				}
				else if (this._itemsSeparatorChar == c)
					return i;
				else if (this.IsOpenQuoteChar(c))
				{
					expectedCloseQuote = this.GetCorrespondingCloseQuoteChar(c);
					isWithinQuote = true;
				}
			}
			return -1;
		}

		public string NormalizeEscapement(string text, bool withinQuotes)
		{
			return this.EscapeString(this.UnEscapeString(text), withinQuotes, true);
		}

		/// <summary>
		/// Parses the specified text. Adds the list of parsed substrings to the list sent to the method.
		/// </summary>
		public void ParseList(string text, bool skipEmptyItems, IList<string> dest)
		{
			if (null != text)
			{
				StringBuilder subStr = new StringBuilder();
				State st = State.Initial;
				char expected_close_quote_char = '\0';
				int iLastEscapedSubStrChar = -1;

				for (int i = 0, loopEnd = text.Length; i < loopEnd; ++i)
				{
					char c = text[i];
					if ((State.Escape & st) == State.Escape)
					{
						// this char is escaped
						iLastEscapedSubStrChar = subStr.Length; // this is needed to distinguish a char that has been escaped and is intended to be in the result, and a char that is just the padding around the result string
						subStr.Append(c);
						st ^= State.Escape;
					}
					else if (_escapeCharacter == c)
						st |= State.Escape;
					else if ((State.QuoteOpened & st) == State.QuoteOpened && c == expected_close_quote_char)
					{
						// we've just exited the quoted section
						AddItemHelper(dest, subStr, ref iLastEscapedSubStrChar, false, skipEmptyItems);
						st ^= State.QuoteOpened;
						st |= State.QuoteClosed;
					}
					else if ((State.QuoteOpened & st) != State.QuoteOpened && this.IsOpenQuoteChar(c))
					{
						expected_close_quote_char = this.GetCorrespondingCloseQuoteChar(c);
						st |= State.QuoteOpened;
						st &= ~State.QuoteClosed;
					}
					else if ((State.QuoteClosed & st) == State.QuoteClosed && this._itemsSeparatorChar == c)
					{
						st ^= State.QuoteClosed;
					}
					else if ((State.QuoteClosed & st) == State.QuoteClosed)
					{
						// swallow garbage
						st ^= State.QuoteClosed;
					}
					else if (!(State.Initial == st && Char.IsWhiteSpace(c) && 0 == subStr.Length))
					{
						if (State.Initial == st && this._itemsSeparatorChar == c)
						{
							// clear subStr cuz the item is empty (for example list could be: "   ,apples")
							AddItemHelper(dest, subStr, ref iLastEscapedSubStrChar, true, skipEmptyItems);
							st &= ~State.QuoteClosed;
						}
						else
						{
							subStr.Append(c);
						}
					}
				}

				if (0 < subStr.Length)
					AddItemHelper(dest, subStr, ref iLastEscapedSubStrChar, true, skipEmptyItems);
			}
		}

		/// <summary>
		/// Parses the specified list.
		/// </summary>
		public IList<string> ParseList(string text, bool skipEmptyItems)
		{
			var result = new List<string>();
			this.ParseList(text, skipEmptyItems, result);
			return result;
		}

		public string UnEscapeString(string text)
		{
			StringBuilder sb = null;
			int i = 0, loopEnd = text == null ? 0 : text.Length;
			for (; i < loopEnd; ++i)
			{
				char c = text[i];
				if (_escapeCharacter == c) // then must look at next char
				{
					if (null == sb)
						sb = new StringBuilder(text, 0, i, text.Length - 1);
					++i;
					if (i < text.Length)
						sb.Append(text[i]);
				}
				else if (null != sb)
				{
					sb.Append(text[i]);
				}
			}

			return null == sb ? text : sb.ToString();
		}
		#endregion// public methods
	}
}
