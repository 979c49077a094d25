// Visual Studio International Pack の Microsoft.International.Converters.KanaConverter の代替。
// BrailleUtil が呼ぶ二つのメソッドだけを持つ。
using System.Text;

namespace Microsoft.International.Converters {

    public static class KanaConverter {

        // ｦ(U+FF66)～ﾝ(U+FF9D)に対応するひらがな
        private const string HALFWIDTH = "をぁぃぅぇぉゃゅょっーあいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわん";

        // 全角カタカナをひらがなにする。それ以外の文字はそのまま
        public static string KatakanaToHiragana(string s) {
            var sb = new StringBuilder(s.Length);
            foreach (char c in s) {
                sb.Append(c >= 'ァ' && c <= 'ヶ' ? (char)(c - 0x60) : c);
            }
            return sb.ToString();
        }

        // 半角カタカナをひらがなにする。ﾞとﾟは前のかなと合わせる。それ以外の文字はそのまま
        public static string HalfwidthKatakanaToHiragana(string s) {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++) {
                char c = s[i];
                if (c < 'ｦ' || c > 'ﾝ') {
                    sb.Append(c);
                    continue;
                }
                char h = HALFWIDTH[c - 'ｦ'];
                char next = i + 1 < s.Length ? s[i + 1] : '\0';
                if (next == 'ﾞ' && "かきくけこさしすせそたちつてとはひふへほ".IndexOf(h) >= 0) {
                    h++; i++;
                } else if (next == 'ﾞ' && h == 'う') {
                    h = 'ゔ'; i++;
                } else if (next == 'ﾟ' && "はひふへほ".IndexOf(h) >= 0) {
                    h += (char)2; i++;
                }
                sb.Append(h);
            }
            return sb.ToString();
        }
    }
}
