// Replacement for the ArabicSupport library: shapes Arabic letters into their Unicode presentation
// forms (Arabic Presentation Forms-B) and reverses the text for a left-to-right label.
using System;
using System.Text;

namespace ArabicSupport {
  public class ArabicFixer {
    // Number of presentation forms of each letter U+0621..U+064A (isolated, final, initial, medial).
    // The forms follow one another from U+FE80, so a letter's isolated form is U+FE80 plus the counts
    // before it. 0: no presentation form (U+063B..U+063F and tatweel U+0640), kept and joins both sides.
    const string Counts = "122224242444442222444444440000004444444224";

    public static string Fix(string str) {
      if (string.IsNullOrEmpty(str)) return str;
      StringBuilder sb = new StringBuilder(str.Length);
      int skip = -1; // the alef taken into a lam-alef ligature
      for (int i = 0; i < str.Length; i++) {
        if (i == skip) continue;
        int count = Count(str[i]);
        if (count <= 0) {
          sb.Append(str[i]);
          continue;
        }
        int prev = Neighbour(str, i, -1), next = Neighbour(str, i, 1);
        int form = count > 1 && JoinsNext(str, prev) ? 1 : 0; // final
        int ligature = str[i] == '\u0644' && next >= 0 ? LamAlef(str[next]) : 0;
        if (ligature != 0) {
          sb.Append((char)(ligature + form));
          skip = next;
          continue;
        }
        if (count == 4 && JoinsPrev(str, next)) form += 2; // initial, or medial
        sb.Append((char)(Isolated(str[i]) + form));
      }
      char[] chars = sb.ToString().ToCharArray();
      Array.Reverse(chars);
      return new string(chars);
    }

    // Form count of an Arabic letter, or -1 for any other character.
    static int Count(char c) {
      return c >= '\u0621' && c <= '\u064A' ? Counts[c - 0x0621] - '0' : -1;
    }

    static int Isolated(char c) {
      int code = 0xFE80;
      for (int i = 0; i < c - 0x0621; i++) code += Counts[i] - '0';
      return code;
    }

    // Index of the nearest character before (step -1) or after (step 1) i that is not a haraka; -1 if none.
    static int Neighbour(string s, int i, int step) {
      for (i += step; i >= 0 && i < s.Length; i += step) {
        if (s[i] < '\u064B' || s[i] > '\u0652') return i;
      }
      return -1;
    }

    // Whether the character at i joins the letter after it (dual-joining letters and tatweel).
    static bool JoinsNext(string s, int i) {
      return i >= 0 && (Count(s[i]) == 4 || Count(s[i]) == 0);
    }

    // Whether the character at i joins the letter before it (every letter but hamza).
    static bool JoinsPrev(string s, int i) {
      return i >= 0 && (Count(s[i]) >= 2 || Count(s[i]) == 0);
    }

    // Isolated lam-alef ligature for lam followed by this alef, or 0.
    static int LamAlef(char c) {
      switch (c) {
        case '\u0622': return 0xFEF5;
        case '\u0623': return 0xFEF7;
        case '\u0625': return 0xFEF9;
        case '\u0627': return 0xFEFB;
        default: return 0;
      }
    }
  }
}
