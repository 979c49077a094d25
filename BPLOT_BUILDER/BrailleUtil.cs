/*
 * Converts between Japanese kana and a text form in which each ASCII character stands for one
 * six-dot Braille cell, and builds WPF ellipses that draw those cells on a Canvas. KanaToNABCC and
 * NABCCtoKana scan left to right. They try a two-unit key first (a prefix cell and its follower,
 * or a kana and a following small kana), fall back to one unit, and drop whatever the tables lack.
 * For drawing, GetBrailles calls GetBraille per character, which takes fresh dots from
 * GetShapeArray and hides those BRAILLE_DIC marks off. All spacing comes from millimetres via
 * MMtoPIXCEL, and shapes are positioned but never added to a panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

using Microsoft.International.Converters;

namespace BPLOT_BUILDER {

    /// <summary>
    /// Static helpers only; the one piece of shared data is the read-only BRAILLE_DIC table.
    /// </summary>
    class BrailleUtil {

        /// <summary>
        /// Reads cell text into hiragana. The text is uppercased first, so lowercase letters read
        /// as their uppercase cells. When the current character is one of the prefix cells tested
        /// below and is not the last character, the pair is looked up first and both characters are
        /// consumed on a hit; otherwise the character is read alone. Example: "\"*A" gives が for
        /// the pair and then あ, so "があ". Characters with no entry add nothing.
        /// </summary>
        public static string NABCCtoKana(string s) {
            string r = s.ToUpper();
            string str = "";
            char[] cs = r.ToCharArray();
            for (int i = 0; i < (cs.Length); i++) {
                string a = "";
                if (i < (cs.Length - 1)) {
                    // Pairs are tried only for these leading characters: "5" followed by "*" gives
                    // くぁ, but "5A" has no pair entry and falls through, giving ？ and then あ.
                    if (cs[i] == '"' || cs[i] == '\'' || cs[i] == '@' || cs[i] == '^' || cs[i] == '.' || cs[i] == '5' || cs[i] == '4' || cs[i] == ',' || cs[i] == '_') {
                        a = String.Format("{0}{1}", cs[i], cs[i + 1]);
                        string kana = NABCCchartoKana(a);
                        if (kana != "") {
                            // i is advanced here and again by the loop, so the second character of
                            // the pair is skipped.
                            str += kana; i++;
                            continue;
                        }
                    }
                }
                // A prefix with no matching pair, or the final character, is read on its own; e.g.
                // a trailing "4" gives 。.
                a = String.Format("{0}", cs[i]);
                str += NABCCchartoKana(a);
            }
            return str;
        }

        /// <summary>
        /// Maps one cell, or a two-cell pair, to kana. The key is uppercased first, and unknown
        /// keys return the empty string, which callers treat as no match. Single cells give plain
        /// kana, punctuation and the long-vowel mark; pairs give voiced and semi-voiced kana and
        /// kana joined with a small kana.
        /// </summary>
        public static string NABCCchartoKana(string s) {
            switch (s.ToUpper()) {
                case "A": return "あ";
                case "B": return "い";
                case "C": return "う";
                case "F": return "え";
                case "I": return "お";

                case "*": return "か";
                case "<": return "き";
                case "%": return "く";
                case "$": return "け";
                case "[": return "こ";

                case ":": return "さ";
                case "\\": return "し";
                case "?": return "す";
                case "]": return "せ";
                case "W": return "そ";

                case "O": return "た";
                case "R": return "ち";
                case "N": return "つ";
                case "Q": return "て";
                case "T": return "と";

                case "K": return "な";
                case "L": return "に";
                case "M": return "ぬ";
                case "P": return "ね";
                case "S": return "の";

                case "U": return "は";
                case "V": return "ひ";
                case "X": return "ふ";
                case "&": return "へ";
                case "!": return "ほ";

                case "Z": return "ま";
                case "(": return "み";
                case "Y": return "む";
                case "=": return "め";
                case ")": return "も";

                case "/": return "や";
                case "+": return "ゆ";
                case ">": return "よ";

                case "E": return "ら";
                case "H": return "り";
                case "D": return "る";
                case "G": return "れ";
                case "J": return "ろ";

                case "'": return "わ";
                case "9": return "を";
                case "0": return "ん";
                case "3": return "ー";
                case "1": return "っ";

                case "\"*": return "が";
                case "\"<": return "ぎ";
                case "\"%": return "ぐ";
                case "\"$": return "げ";
                case "\"[": return "ご";

                case "\":": return "ざ";
                case "\"\\": return "じ";
                case "\"?": return "ず";
                case "\"]": return "ぜ";
                case "\"W": return "ぞ";

                case "\"O": return "だ";
                case "\"R": return "ぢ";
                case "\"N": return "づ";
                case "\"Q": return "で";
                case "\"T": return "ど";

                case "\"U": return "ば";
                case "\"V": return "び";
                case "\"X": return "ぶ";
                case "\"&": return "べ";
                case "\"!": return "ぼ";

                case ",U": return "ぱ";
                case ",V": return "ぴ";
                case ",X": return "ぷ";
                case ",&": return "ぺ";
                case ",!": return "ぽ";

                case "@*": return "きゃ";
                case "@%": return "きゅ";
                case "@[": return "きょ";

                case "@:": return "しゃ";
                case "@?": return "しゅ";
                case "@W": return "しょ";

                case "@O": return "ちゃ";
                case "@N": return "ちゅ";
                case "@T": return "ちょ";

                case "@K": return "にゃ";
                case "@M": return "にゅ";
                case "@S": return "にょ";

                case "@U": return "ひゃ";
                case "@X": return "ひゅ";
                case "@!": return "ひょ";

                case "@Z": return "みゃ";
                case "@Y": return "みゅ";
                case "@)": return "みょ";

                case "@E": return "りゃ";
                case "@D": return "りゅ";
                case "@J": return "りょ";

                case "^*": return "ぎゃ";
                case "^%": return "ぎゅ";
                case "^[": return "ぎょ";

                case "^:": return "じゃ";
                case "^?": return "じゅ";
                case "^W": return "じょ";

                case "^O": return "ぢゃ";
                case "^N": return "ぢゅ";
                case "^T": return "ぢょ";

                case "^U": return "びゃ";
                case "^X": return "びゅ";
                case "^!": return "びょ";

                case ".U": return "ぴゃ";
                case ".X": return "ぴゅ";
                case ".!": return "ぴょ";

                case "5B": return "うぃ";
                case "5F": return "うぇ";
                case "5I": return "うぉ";

                case "5*": return "くぁ";
                case "5<": return "くぃ";
                case "5$": return "くぇ";
                case "5[": return "くぉ";

                case "4*": return "ぐぁ";

                case "5O": return "つぁ";
                case "5R": return "つぃ";
                case "5Q": return "つぇ";
                case "5T": return "つぉ";

                case "5U": return "ふぁ";
                case "5V": return "ふぃ";
                case "5&": return "ふぇ";
                case "5!": return "ふぉ";

                case "4U": return "う゛ぁ";
                case "4V": return "う゛ぃ";
                case "4&": return "う゛ぇ";
                case "4!": return "う゛ぉ";

                case "@R": return "てぃ";
                case "^R": return "でぃ";
                case "5N": return "とぅ";
                case "4N": return "どぅ";
                case ".N": return "てゅ";
                case "_N": return "でゅ";
                case ".+": return "ふゅ";
                case "_+": return "う゛ゅ";

                case "\"C": return "う゛";

                case "@F": return "いぇ";
                case "@]": return "しぇ";
                case "^]": return "じぇ";
                case "@Q": return "ちぇ";

                case "4": return "。";
                case ";": return "、";
                case "5": return "？";
                case "6": return "！";
                case "33": return "＝";
                // The full-width space reaches this case unchanged, because ToUpper leaves it as
                // is, and it comes out as a blank cell like the ASCII space.
                case " ": case "　": return " ";

                // The empty result lets NABCCtoKana fall back from a pair to a single cell and
                // drop characters it cannot read.
                default: return "";
            }
        }

        /// <summary>
        /// Writes kana text as cell text. Input is normalized to hiragana from both half-width and
        /// full-width katakana, and ゔ is split into う plus ゛ so it matches the table keys. Each
        /// step reads one unit, either a single kana or the two-character う゛. It first tries that
        /// unit joined with a following small kana, then the unit alone. Example: "きゃく" gives "@*"
        /// for きゃ and "%" for く, so "@*%". Characters without an entry, such as kanji or Latin
        /// letters, add nothing.
        /// </summary>
        public static string KanaToNABCC(string s) {
            //ゔは表に合わせてう゛にする
            string r = KanaConverter.KatakanaToHiragana(KanaConverter.HalfwidthKatakanaToHiragana(s)).Replace("ゔ", "う゛");
            string str = "";
            char[] cs = r.ToCharArray();
            for (int i = 0; i < (cs.Length); i++) {
                //別の文字の濁点(う゛)は前の文字と一組にする
                int n = (cs[i] == 'う' && i + 1 < cs.Length && cs[i + 1] == '゛') ? 2 : 1;
                if (i + n < cs.Length) {
                    // A small kana right after the unit triggers a combined lookup; e.g. う゛ぁ gives
                    // 4U.
                    if (cs[i + n] == 'ぁ' || cs[i + n] == 'ぃ' || cs[i + n] == 'ぅ' || cs[i + n] == 'ぇ' || cs[i + n] == 'ぉ'
                        || cs[i + n] == 'ゃ' || cs[i + n] == 'ゅ' || cs[i + n] == 'ょ' || cs[i + n] == 'ゎ') {
                        //組が表になければ一文字ずつ読む
                        string nabcc = KanaCharToNABCC(new string(cs, i, n + 1));
                        if (nabcc != "") {
                            // Consumes the unit and the small kana. With the loop's own increment,
                            // i lands just after the pair; for う゛ぁ, i goes from 0 to 3.
                            str += nabcc; i += n;
                            continue;
                        }
                    }
                }
                // Reached when there is no pair entry, e.g. for きぁ: き becomes "<" here, and the
                // lone ぁ has no entry, so it adds nothing on the next pass. The i += n - 1 skips
                // the ゛ of う゛.
                str += KanaCharToNABCC(new string(cs, i, n)); i += n - 1;
            }
            return str;
        }

        /// <summary>
        /// Looks up one kana unit of one to three characters, as built by KanaToNABCC, after
        /// normalizing it to hiragana. It returns one or two cell characters, or the empty string
        /// when there is no entry. The results for ど, うぃ, うぇ and うぉ contain lowercase letters.
        /// GetBrailles and NABCCtoKana uppercase their input, so these draw and read back as the
        /// uppercase cells.
        /// </summary>
        public static string KanaCharToNABCC(string s) {
            string str = KanaConverter.HalfwidthKatakanaToHiragana(s);
            switch (KanaConverter.KatakanaToHiragana(str)) {
                case "あ": return "A";
                case "い": return "B";
                case "う": return "C";
                case "え": return "F";
                case "お": return "I";

                case "か": return "*";
                case "き": return "<";
                case "く": return "%";
                case "け": return "$";
                case "こ": return "[";

                case "さ": return ":";
                case "し": return "\\";
                case "す": return "?";
                case "せ": return "]";
                case "そ": return "W";

                case "た": return "O";
                case "ち": return "R";
                case "つ": return "N";
                case "て": return "Q";
                case "と": return "T";

                case "な": return "K";
                case "に": return "L";
                case "ぬ": return "M";
                case "ね": return "P";
                case "の": return "S";

                case "は": return "U";
                case "ひ": return "V";
                case "ふ": return "X";
                case "へ": return "&";
                case "ほ": return "!";

                case "ま": return "Z";
                case "み": return "(";
                case "む": return "Y";
                case "め": return "=";
                case "も": return ")";

                case "や": return "/";
                case "ゆ": return "+";
                case "よ": return ">";

                case "ら": return "E";
                case "り": return "H";
                case "る": return "D";
                case "れ": return "G";
                case "ろ": return "J";

                case "わ": return "'";
                case "を": return "9";
                case "ん": return "0";
                case "ー": return "3";
                case "っ": return "1";

                case "が": return "\"*";
                case "ぎ": return "\"<";
                case "ぐ": return "\"%";
                case "げ": return "\"$";
                case "ご": return "\"[";

                case "ざ": return "\":";
                case "じ": return "\"\\";
                case "ず": return "\"?";
                case "ぜ": return "\"]";
                case "ぞ": return "\"W";

                case "だ": return "\"O";
                case "ぢ": return "\"R";
                case "づ": return "\"N";
                case "で": return "\"Q";
                case "ど": return "\"t";

                case "ば": return "\"U";
                case "び": return "\"V";
                case "ぶ": return "\"X";
                case "べ": return "\"&";
                case "ぼ": return "\"!";

                case "ぱ": return ",U";
                case "ぴ": return ",V";
                case "ぷ": return ",X";
                case "ぺ": return ",&";
                case "ぽ": return ",!";

                case "きゃ": return "@*";
                case "きゅ": return "@%";
                case "きょ": return "@[";

                case "しゃ": return "@:";
                case "しゅ": return "@?";
                case "しょ": return "@W";

                case "ちゃ": return "@O";
                case "ちゅ": return "@N";
                case "ちょ": return "@T";

                case "にゃ": return "@K";
                case "にゅ": return "@M";
                case "にょ": return "@S";

                case "ひゃ": return "@U";
                case "ひゅ": return "@X";
                case "ひょ": return "@!";

                case "みゃ": return "@Z";
                case "みゅ": return "@Y";
                case "みょ": return "@)";

                case "りゃ": return "@E";
                case "りゅ": return "@D";
                case "りょ": return "@J";

                case "ぎゃ": return "^*";
                case "ぎゅ": return "^%";
                case "ぎょ": return "^[";

                case "じゃ": return "^:";
                case "じゅ": return "^?";
                case "じょ": return "^W";

                case "ぢゃ": return "^O";
                case "ぢゅ": return "^N";
                case "ぢょ": return "^T";

                case "びゃ": return "^U";
                case "びゅ": return "^X";
                case "びょ": return "^!";

                case "ぴゃ": return ".U";
                case "ぴゅ": return ".X";
                case "ぴょ": return ".!";

                case "うぃ": return "5b";
                case "うぇ": return "5f";
                case "うぉ": return "5i";

                case "くぁ": return "5*";
                case "くぃ": return "5<";
                case "くぇ": return "5$";
                case "くぉ": return "5[";

                case "ぐぁ": return "4*";

                case "つぁ": return "5O";
                case "つぃ": return "5R";
                case "つぇ": return "5Q";
                case "つぉ": return "5T";

                case "ふぁ": return "5U";
                case "ふぃ": return "5V";
                case "ふぇ": return "5&";
                case "ふぉ": return "5!";

                // These keys begin with the two-character う゛ that KanaToNABCC produces from ゔ.
                case "う゛ぁ": return "4U";
                case "う゛ぃ": return "4V";
                case "う゛ぇ": return "4&";
                case "う゛ぉ": return "4!";

                case "てぃ": return "@R";
                case "でぃ": return "^R";
                case "とぅ": return "5N";
                case "どぅ": return "4N";
                case "てゅ": return ".N";
                case "でゅ": return "_N";
                case "ふゅ": return ".+";
                case "う゛ゅ": return "_+";

                // Reached when う゛ has no small kana after it, because KanaToNABCC passes both
                // characters as one unit.
                case "う゛": return "\"C";

                case "いぇ": return "@F";
                case "しぇ": return "@]";
                case "じぇ": return "^]";
                case "ちぇ": return "@Q";

                case "。": return "4";
                case "、": return ";";
                case "？": return "5";
                case "！": return "6";
                case "＝": return "33";
                case "＋": return "5";
                case " ": case "　": return " ";

                default: return "";
            }
        }


        /// <summary>
        /// Converts millimetres to Canvas units by a fixed linear factor: 2 mm gives about 5.68 and
        /// 5 mm about 14.20. All dot and cell spacing in this class goes through here.
        /// </summary>
        public static double MMtoPIXCEL(double mm) {
            return 2.8405797101449277 * mm;
        }

        /// <summary>
        /// Builds the six dots for one cell. Characters missing from BRAILLE_DIC, including
        /// lowercase letters, draw as a blank cell. Each call makes new ellipses, and off dots are
        /// set Hidden rather than removed, so the array holds six shapes at their dot positions.
        /// </summary>
        public static Shape[] GetBraille(char c) {
            if (!BRAILLE_DIC.ContainsKey(c)) {
                c = ' ';
            }
            bool[] dots = BRAILLE_DIC[c];
            Shape[] shapes = GetShapeArray();
            // Index i matches both the flag order in BRAILLE_DIC and the position set by
            // GetShapeArray.
            for (int i = 0; i < 6; i++) {
                if (!dots[i]) {
                    shapes[i].Visibility = System.Windows.Visibility.Hidden;
                }
            }
            return shapes;
        }

        /// <summary>
        /// Lays out a row of cells for str, with x and y as the pixel position of the first cell's
        /// top-left dot. Cell j is shifted right by 5 mm times j before the whole row is offset;
        /// e.g. the third cell (j = 2) starts 10 mm, about 28.41 units, to the right. Returns one
        /// six-shape array per character, or an empty array for an empty string. The shapes are not
        /// added to any Canvas.
        /// </summary>
        public static Shape[][] GetBrailles(string str, double x, double y) {
            // Uppercasing lets lowercase input, including the lowercase results of
            // KanaCharToNABCC, match BRAILLE_DIC keys.
            str = str.ToUpper();
            Shape[][] shapes = new Shape[str.Length][];
            for (int j = 0; j < (str.Length); j++) {
                Shape[] sh = GetBraille(str[j]);
                shapes[j] = sh;
                // Cell 0 already sits at the origin, so only later cells get the column shift.
                if (j != 0) {
                    foreach (Shape s in sh) {
                        Canvas.SetLeft(s, Canvas.GetLeft(s) + (MMtoPIXCEL(5 * j)));
                    }
                }
            }
            // The x, y offset is applied in a second pass, after column spacing, to every cell
            // including the first.
            foreach (Shape[] shs in shapes) {
                foreach (Shape s in shs) {
                    Canvas.SetLeft(s, Canvas.GetLeft(s) + x);
                    Canvas.SetTop(s, Canvas.GetTop(s) + y);
                }
            }
            return shapes;
        }

        /// <summary>
        /// Shifts one cell by a pixel offset from its current position. It relies on Left and Top
        /// having been set, as GetShapeArray does, because an unset Canvas position reads as NaN
        /// and adding to it stays NaN.
        /// </summary>
        public static void moveBraille(Shape[] shapes, double PixcelX, double PixcelY) {
            foreach (Shape s in shapes) {
                Canvas.SetLeft(s, Canvas.GetLeft(s) + PixcelX);
                Canvas.SetTop(s, Canvas.GetTop(s) + PixcelY);
            }
        }

        /// <summary>
        /// Applies the same pixel offset to every cell, e.g. to move a whole row built by
        /// GetBrailles.
        /// </summary>
        public static void moveBrailles(Shape[][] shapes, double PixcelX, double PixcelY) {
            foreach (Shape[] shs in shapes) {
                moveBraille(shs, PixcelX, PixcelY);
            }
        }

        /// <summary>
        /// Dot pattern for each cell character as six flags: indexes 0 to 2 are the left column
        /// from top to bottom, and 3 to 5 the right column, matching GetShapeArray. For example,
        /// 'A' lights only the top-left dot and '=' lights all six. Keys are uppercase letters,
        /// digits and symbols only, and GetBraille treats any other character as the blank ' '
        /// entry. The arrays are shared by all callers and only read.
        /// </summary>
        public static readonly Dictionary<char, bool[]> BRAILLE_DIC = new Dictionary<char, bool[]>() {
            { ' ', new bool[] { false, false, false, false, false, false } },
            { 'A', new bool[] { true, false, false, false, false, false }   },
            { 'B', new bool[] { true , true, false, false, false, false }   },
            { 'C', new bool[] { true, false, false, true, false, false }    },
            { 'D', new bool[] { true, false, false, true, true, false }     },
            { 'E', new bool[] { true, false, false, false, true, false }    },
            { 'F', new bool[] { true , true, false, true, false, false }    },
            { 'G', new bool[] { true , true, false, true, true, false }     },
            { 'H', new bool[] { true , true, false, false, true, false }    },
            { 'I', new bool[] { false, true, false, true, false, false }    },
            { 'J', new bool[] { false, true, false, true, true, false }     },
            { 'K', new bool[] { true, false, true, false, false, false }    },
            { 'L', new bool[] { true , true, true, false, false, false }    },
            { 'M', new bool[] { true, false, true, true, false, false }     },
            { 'N', new bool[] { true, false, true, true, true, false }      },
            { 'O', new bool[] { true, false, true, false, true, false }     },
            { 'P', new bool[] { true , true, true, true, false, false }     },
            { 'Q', new bool[] { true , true, true, true, true, false }      },
            { 'R', new bool[] { true , true, true, false, true, false }     },
            { 'S', new bool[] { false, true, true, true, false, false }     },
            { 'T', new bool[] { false, true, true, true, true, false }      },
            { 'U', new bool[] { true, false, true, false, false, true }     },
            { 'V', new bool[] { true , true, true, false, false, true }     },
            { 'X', new bool[] { true, false, true, true, false, true }      },
            { 'Y', new bool[] { true, false, true, true, true, true }       },
            { 'Z', new bool[] { true, false, true, false, true, true }      },
            { '&', new bool[] { true , true, true, true, false, true}       },
            { '=', new bool[] { true , true, true, true, true, true }       },
            { '(', new bool[] { true , true, true, false, true, true }      },
            { '!', new bool[] { false, true, true, true, false, true }      },
            { ')', new bool[] { false, true, true, true, true, true }       },
            { '*', new bool[] { true, false, false, false, false, true }    },
            { '<', new bool[] { true , true, false, false, false, true }    },
            { '%', new bool[] { true , false, false, true, false, true }    },
            { '?', new bool[] { true , false, false, true, true, true }     },
            { ':', new bool[] { true, false, false, false, true, true }     },
            { '$', new bool[] { true , true, false, true, false, true }     },
            { ']', new bool[] { true , true, false, true, true, true }      },
            { '\\', new bool[] { true , true, false, false, true, true }    },
            { '[', new bool[] { false, true, false, true, false, true }     },
            { 'W', new bool[] { false, true , false, true, true, true }     },
            { '1', new bool[] { false, true, false, false, false, false }   },
            { '2', new bool[] { false, true , true, false, false, false }   },
            { '3', new bool[] { false, true, false, false, true, false }    },
            { '4', new bool[] { false, true, false, false, true, true }     },
            { '5', new bool[] { false, true, false, false, false, true }    },
            { '6', new bool[] { false, true, true, false, true, false }     },
            { '7', new bool[] { false, true , true, false, true, true }     },
            { '8', new bool[] { false, true , true,  false, false, true }   },
            { '9', new bool[] { false, false , true, false, true, false }   },
            { '0', new bool[] { false, false, true, false, true, true }     },
            { '/', new bool[] { false, false, true, true, false, false }    },
            { '+', new bool[] { false, false, true, true, false, true }     },
            { '#', new bool[] { false, false, true, true,  true, true}      },
            { '>', new bool[] { false, false, true, true, true, false}      },
            { '-', new bool[] { false, false, true, false, false, true}     },
            { '\'', new bool[] { false, false, true, false, false, false }   },
            { '@', new bool[] { false, false, false, true, false, false }    },
            { '^', new bool[] { false, false, false, true, true, false }     },
            { '_', new bool[] { false, false, false, true, true, true }      },
            { '.', new bool[] { false, false, false, true, false, true }     },
            { '"', new bool[] { false, false, false, false, true, false }    },
            { ';', new bool[] { false, false, false, false, true, true }     },
            { ',', new bool[] { false, false, false, false, false, true }    },
        };

        /// <summary>
        /// Creates six new white ellipses placed for one cell at the origin. The columns are 0 and
        /// 2 mm apart, and the rows sit at 0, 2 and 4 mm (0, about 5.68 and about 11.36 units).
        /// Index order runs down the left column, then down the right. The size of 3 is in Canvas
        /// units, not millimetres.
        /// </summary>
        public static Shape[] GetShapeArray() {
            var els = new Ellipse[6];
            for (int i = 0; i < 6; i++) {
                els[i] = new Ellipse();
            }
            foreach (Ellipse e in els) {
                e.Width = 3;
                e.Height = 3;
                e.Fill = Brushes.White;
            }
            for (int i = 0; i < 6; i++) {
                if (i == 0 || i == 1 || i == 2) {
                    Canvas.SetLeft(els[i], MMtoPIXCEL(0));
                }
                if (i == 3 || i == 4 || i == 5) {
                    Canvas.SetLeft(els[i], MMtoPIXCEL(2));
                }
                if (i == 0 || i == 3) {
                    Canvas.SetTop(els[i], MMtoPIXCEL(0));
                }
                if (i == 1 || i == 4) {
                    Canvas.SetTop(els[i], MMtoPIXCEL(2));
                }
                if (i == 2 || i == 5) {
                    Canvas.SetTop(els[i], MMtoPIXCEL(4));
                }
            }
            return els;
        }
    }
}
