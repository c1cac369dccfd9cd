/*
 * Adds string helpers that cut text around markers, strip punctuation, hex-encode bytes and list
 * match positions. Each char overload converts its marker to a string and forwards to the string
 * version. When the marker is missing, the Before and After variants return the whole input, while
 * SubstringBetween returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;


    public static class StringExtensions
    {
		private static char[] hex = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
        /// <summary>
        /// char.IsPunctuation covers only Unicode punctuation categories, so symbols such as '$' or
        /// '+' are kept.
        /// </summary>
        public static string StripPunctuation(this string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s) {
                if (!char.IsPunctuation(c))
                    sb.Append(c);
            }
            return sb.ToString();
        }
		
        // SUBSTRING BETWEEN
        public static string SubstringBetween(this string value, string firstMarker, string secondMarker)
        {
            // Pairs the first firstMarker with the last secondMarker, so "a[b]c]" with '[' and ']'
            // yields "b]c".
            int firstMarkerIndex = value.IndexOf(firstMarker);
            int secondMarkerIndex = value.LastIndexOf(secondMarker);

            if (firstMarkerIndex == -1 || secondMarkerIndex == -1)
            {
                return string.Empty;
            }

            int startIndex = firstMarkerIndex + firstMarker.Length;
            // Returns empty when nothing lies between the markers, as in "[]", or when the last
            // secondMarker comes before the end of firstMarker.
            if (startIndex >= secondMarkerIndex)
            {
                return string.Empty;
            }

            return value.Substring(startIndex, secondMarkerIndex - startIndex);

        }
        public static string SubstringBetween(this string value, char firstMarker, char secondMarker)
        {
            return SubstringBetween(value, firstMarker.ToString(), secondMarker.ToString());
        }
        public static string SubstringBetween(this string value, string firstMarker, char secondMarker)
        {
            return SubstringBetween(value, firstMarker, secondMarker.ToString());
        }
        public static string SubstringBetween(this string value, char firstMarker, string secondMarker)
        {
            return SubstringBetween(value, firstMarker.ToString(), secondMarker);
        }

        // SUBSTRING BEFORE
        public static string SubstringBefore(this string value, string marker)
        {
            int markerIndex = value.IndexOf(marker);
            if (markerIndex == -1)
            {
                return value;
            }
            
            return value.Substring(0, markerIndex);
        }
        public static string SubstringBefore(this string value, char marker)
        {
            return SubstringBefore(value, marker.ToString());
        }

        // SUBSTRING BEFORE LAST
        public static string SubstringBeforeLast(this string value, string marker)
        {
            int markerIndex = value.LastIndexOf(marker);
            if (markerIndex == -1)
            {
                return value;
            }

            return value.Substring(0, markerIndex);
        }
        public static string SubstringBeforeLast(this string value, char marker)
        {
            return SubstringBeforeLast(value, marker.ToString());
        }

        // SUBSTRING AFTER
        public static string SubstringAfter(this string value, string marker)
        {
            int markerIndex = value.IndexOf(marker);
            if (markerIndex == -1)
            {
                return value;
            }

            int startIndex = markerIndex + marker.Length;
            // A marker that ends the string yields an empty result.
            if (startIndex >= (value.Length))
            {
                return string.Empty;
            }

            return value.Substring(startIndex);
        }
        public static string SubstringAfter(this string value, char marker)
        {
            return SubstringAfter(value, marker.ToString());
        }

        // SUBSTRING AFTER LAST
        public static string SubstringAfterLast(this string value, string marker)
        {
            // Only this method checks its arguments before searching; it reports a null argument
            // as a NullReferenceException carrying the argument's name.
            if (value == null)
            {
                throw new NullReferenceException("value");
            }

            if (marker == null)
            {
                throw new NullReferenceException("marker");
            }

            int markerIndex = value.LastIndexOf(marker);
            if (markerIndex == -1)
            {
                return value;
            }

            int startIndex = markerIndex + marker.Length;
            if (startIndex >= (value.Length))
            {
                return string.Empty;
            }

            return value.Substring(startIndex);
        }
        public static string SubstringAfterLast(this string value, char marker)
        {
            return SubstringAfterLast(value, marker.ToString());
        }

		/// <summary>
		/// Not an extension method: encodes the first size bytes as two uppercase hex digits each,
		/// high nibble first, so 0xA7 becomes "A7". size must not exceed bytes.Length.
		/// </summary>
		public static string ByteArrayToHexEncodedString(byte[] bytes, int size)
		{
			string theString = string.Empty;
			for (int i = 0; i < size; i++) {
				theString += hex[(bytes[i] & 0xF0) >> 4];
				theString += hex[(bytes[i] & 0xF)];
			}
			
			return theString;
		}
        
        /// <summary>
        /// Lazy iterator: the empty-value check only runs once enumeration starts. After each match
        /// the search resumes past it, so matches never overlap: "aaaa" with "aa" yields 0 and 2.
        /// </summary>
        public static IEnumerable<Int32> AllIndexesOf(this string str, string value)
        {
            if (String.IsNullOrEmpty(value))
                throw new ArgumentException("the string to find may not be empty", "value");
            int index = 0;
            for (; ; )
            {
                index = str.IndexOf(value, index);
                if (index == -1)
                    yield break;
                yield return index;
                index += value.Length;
            }
        }
    }
