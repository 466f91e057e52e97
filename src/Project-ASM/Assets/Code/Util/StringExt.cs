/*
 * Extension methods for hashing, Base64, padding, number formatting, casing, word wrapping, hex
 * entities and colours, and for turning the game's short text tags into Unity rich-text colour
 * markup. Wrap walks the text line by line and asks BreakLine where to split any line longer than
 * the width.
 */
using UnityEngine;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System;
public static class StringExt {
    /// <summary>
    /// Hashes the UTF-8 bytes and writes each of the 16 hash bytes as two lowercase hex digits, so
    /// byte 0x0a becomes 0a and the result is 32 characters long.
    /// </summary>
    public static string MD5(this string strToEncrypt) {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for(int i = 0; i < hashBytes.Length; i++) {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    public static string EncodeTo64(this string toEncode) {
        byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
        string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
        return returnValue;
    }

    /// <summary>
    /// Throws FormatException when the input is not valid Base64.
    /// </summary>
    public static string DecodeFrom64(this string encodedData) {
        byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
        string returnValue = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
        return returnValue;
    }

    /// <summary>
    /// Prepends zeros until the length reaches count, so "7" with 3 gives "007"; strings already
    /// that long come back unchanged.
    /// </summary>
    public static string ZeroPadLeft(this string target, int count) {
        while(target.Length < count) {
            target = "0" + target;
        }
        return target;
    }

    /// <summary>
    /// Groups thousands with the current culture's separator, so 1234567 becomes 1,234,567 in an
    /// English culture; the float overload also rounds to a whole number, so 1234.6 gives 1,235.
    /// </summary>
    public static string ThousandSeperate (this int target) {
        return string.Format("{0:#,0}", target);
    }

    public static string ThousandSeperate(this float target) {
        return string.Format("{0:#,0}", target);
    }

    /// <summary>
    /// Null stays null and an empty string comes back empty; only the first character changes, as
    /// in hello becoming Hello.
    /// </summary>
    public static string ToFirstUpper(this string str) {
        if(str == null)
            return (null);
        if(str.Length > 1)
            return char.ToUpper(str[0]) + str.Substring(1);
        return str.ToUpper();
    }


    /// <summary>
    /// Explodes a PascalCaseName into "Pascal Case Name"
    /// </summary>
    /// <param name="pascalCaseString"></param>
    /// <returns></returns>
    public static string Wordify(this string pascalCaseString) {
        // Inserts a space before each capitalised word, before each run of capitals or digits that
        // ends at a capitalised word or at the end, and before each digit run, but never at the
        // start: PascalCaseName gives Pascal Case Name and Level2 gives Level 2.
        pascalCaseString = Regex.Replace(pascalCaseString, "(?<a>(?<!^)((?:[A-Z][a-z])|(?:(?<!^[A-Z]+)[A-Z0-9]+(?:(?=[A-Z][a-z])|$))|(?:[0-9]+)))", " ${a}");
        if (pascalCaseString.Length > 1)
            pascalCaseString = pascalCaseString.Substring(0, 1).ToUpper() + pascalCaseString.Substring(1);
        // Underscores become spaces only after the first letter is raised, so my_value gives My
        // value.
        pascalCaseString = pascalCaseString.Replace ("_", " ");
        return pascalCaseString;
    }

    /// <summary>
    /// Each input line becomes one or more output lines of at most width characters, split at
    /// whitespace where possible; hello world with width 7 gives hello, a newline, then world.
    /// </summary>
    public static string Wrap(this string text, int width) {
		int pos, next;
		StringBuilder sb = new StringBuilder();

		// Parameter validation
		if(width < 1)
			return text;

		// Parse each line of text
		for(pos = 0; pos < text.Length; pos = next) {
			int eol = text.IndexOf("\n", pos);
			// The last line has no newline, so its end is the string length.
			if(eol == -1)
				next = eol = text.Length;
			else
				next = eol + 1;

			// Copy this line of text, breaking into smaller lines as needed
			if(eol > pos) {
				do {
					int len = eol - pos;
					if(len > width)
						len = BreakLine(text, pos, width);
					sb.Append(text, pos, len);
					sb.Append("\n");

					// Trim whitespace following break
					pos += len;
					// Whitespace after a break is skipped so the next output line starts on a
					// word.
					while(pos < eol && Char.IsWhiteSpace(text[pos]))
						pos++;
				} while(eol > pos);
			} else sb.Append("\n"); // Empty line
		}
		string returnVal = sb.ToString();
		// Removes the newline appended after the final chunk, which also drops a trailing newline
		// from the input: a followed by a newline gives a.
		if(returnVal.EndsWith ("\n")) {
			return returnVal.Substring (0, returnVal.Length - 1);
		}
		return returnVal;
	}

    public static string DecodeHtmlChars(this string aText) {
        // Splitting on the entity prefix leaves each hex code at the start of every part after the
        // first; &#x41; becomes A.
        string[] parts = aText.Split(new string[] { "&#x" }, StringSplitOptions.None);
        for(int i = 1; i < parts.Length; i++) {
            int end = parts[i].IndexOf(';');
            // A part with no ';' or with non-hex digits keeps its text but loses the &#x prefix,
            // because the parts are joined with no separator.
            if(end < 0)
                continue;
            string hexCode = parts[i].Substring(0, end);
            try {
                int charCode = Convert.ToInt32(hexCode, 16);
                parts[i] = ((char)charCode) + parts[i].Substring(end + 1);
            } catch {
            }
        }
        return string.Join("", parts);
    }


    /// <summary>
    /// Locates position to break the given line so as to avoid
    /// breaking words.
    /// </summary>
    /// <param name="text">String that contains line of text</param>
    /// <param name="pos">Index where line of text starts</param>
    /// <param name="max">Maximum line length</param>
    /// <returns>The modified line length</returns>
    private static int BreakLine(string text, int pos, int max) {
		// Find last whitespace in line
		int i = max;
		// Starts at pos + max, which lies inside the text because Wrap calls this only for lines
		// longer than max, and scans back to the last whitespace run. If the only whitespace there
		// is at the line start, the result is 0 and Wrap emits an empty line first.
		while(i >= 0 && !Char.IsWhiteSpace(text[pos + i]))
			i--;

		// If no whitespace found, break at maximum length
		if(i < 0)
			return max;

		// Find start of whitespace
		while(i >= 0 && Char.IsWhiteSpace(text[pos + i]))
			i--;

		// Return length of text before whitespace
		return i + 1;
	}

    /// <summary>
    /// Reads the first six characters as RRGGBB with no leading #, dividing each pair by 256, so ff
    /// gives about 0.996; alpha is 1.
    /// </summary>
    public static Color ToColor(this string hex) {
        float r = (int.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 256.0f);
        float g = (int.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 256.0f);
        float b = (int.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 256.0f);
        return new Color(r, g, b);
    }

    #region Custom Tags
    /// <summary>
    /// Spaces become underscores and letters are lowered, so Oak Tree gives oak_tree.
    /// </summary>
    public static string ToFilename (this string txt) {
        return txt.Replace (' ', '_').ToLower();
    }
    /// <summary>
    /// Each short tag is swapped for a colour tag; &lt;it&gt; also opens a link, and &lt;en&gt;
    /// expands to the coloured word Energy with no closing tag.
    /// </summary>
    public static string ParseGameText (this string txt) {
        txt = txt.Replace("<cat>", "<color=#ff9900>");
        txt = txt.Replace("</cat>", "</color>");
        txt = txt.Replace("<bd>", "<color=#00e571>");
        txt = txt.Replace("</bd>", "</color>");
        txt = txt.Replace("<lr>", "<color=#30f591>");
        txt = txt.Replace("</lr>", "</color>");
        txt = txt.Replace("<it>", "<color=#00eaff><link=\"test\">");
        txt = txt.Replace("</it>", "<link></color>");
        txt = txt.Replace("<nr>", "<color=#ff75f4>");
        txt = txt.Replace("</nr>", "</color>");
        txt = txt.Replace("<res>", "<color=#ff75f4>");
        txt = txt.Replace("</res>", "</color>");
        txt = txt.Replace("<dev>", "<color=#ff6666>");
        txt = txt.Replace("</dev>", "</color>");
        txt = txt.Replace("<misc>", "<color=#cccccc>");
        txt = txt.Replace("</misc>", "</color>");
        txt = txt.Replace("<hotkey>", "<color=#00fff6>");
        txt = txt.Replace("</hotkey>", "</color>");
        txt = txt.Replace("<en>", "<color=#ffee00>Energy</color>");
        txt = txt.Replace("<pr>", "<color=#FF009C>");
        txt = txt.Replace("</pr>", "</color>");
        txt = txt.Replace("<fl>", "<color=#4eb7e0>");
        txt = txt.Replace("</fl>", "</color>");
        return txt;
    }

    /// <summary>
    /// These colours match the tags in ParseGameText: items use the &lt;it&gt; colour, categories
    /// use &lt;cat&gt;, natural resources, animals and research use &lt;nr&gt;, and building names
    /// use &lt;bd&gt;.
    /// </summary>
    public static string ToItemName (this string txt) {
        txt = "<color=#00eaff>" + txt + "</color>";
        return txt;
    }

    public static string ToItemCategoryName (this string txt) {
        txt = "<color=#ff9900>" + txt + "</color>";
        return txt;
    }

    public static string ToNaturalResource (this string txt) {
        txt = "<color=#ff75f4>" + txt + "</color>";
        return txt;
    }

    public static string ToAnimal (this string txt) {
        txt = "<color=#ff75f4>" + txt + "</color>";
        return txt;
    }

    public static string ToTechResearch (this string txt) {
        txt = "<color=#ff75f4>" + txt + "</color>";
        return txt;
    }

    public static string ToMiscCategory (this string txt) {
        txt = "<color=#cccccc>" + txt + "</color>";
        return txt;
    }

    public static string ToBuildingInstance (this string txt) {
        txt = "<color=#04daa5>" + txt + "</color>";
        return txt;
    }

    public static string ToBuildingName (this string txt) {
        txt = "<color=#00e571>" + txt + "</color>";
        return txt;
    }

    public static string ToHotkey (this string txt) {
        txt = "<color=#00fff6><b>" + txt + "</b></color>";
        return txt;
    }

    public static string ToHotmouse(this string txt) {
        txt = "<color=#99ccff><b>" + txt + "</b></color>";
        return txt;
    }

    /// <summary>
    /// Appends a coloured dollar sign after the amount.
    /// </summary>
    public static string ToCashMoney (this string txt) {
        txt += "<color=#ffcc00>$</color>";
        return txt;
    }
    /// <summary>
    /// When the cost can't be afforded the amount turns red, while the dollar sign keeps its usual
    /// colour.
    /// </summary>
    public static string ToCashMoney (this string txt, bool canAfford) {
        if (canAfford) {
            txt += "<color=#ffcc00>$</color>";
        } else {
            txt = "<color=#ff0000>" + txt + "</color><color=#ffcc00>$</color>";
        }
        return txt;
    }

    #endregion
}
