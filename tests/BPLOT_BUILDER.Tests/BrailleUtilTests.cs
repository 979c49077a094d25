using BPLOT_BUILDER;
using Xunit;

namespace BPLOT_BUILDER.Tests
{
    public class BrailleUtilTests
    {
        // かなで入力した点字はNABCCになり、表示のときにひらがなへ戻る
        [Theory]
        [InlineData("わたしは がっこうへ いきます。", "'O\\U \"*1[C& B<Z?4", "わたしは がっこうへ いきます。")]
        [InlineData("ガッコウ", "\"*1[C", "がっこう")]
        [InlineData("ｶﾞｯｺｳ", "\"*1[C", "がっこう")]
        [InlineData("きゃ", "@*", "きゃ")]
        [InlineData("ぱ", ",U", "ぱ")]
        [InlineData("ﾊﾟﾝ　ｦ", ",U0 9", "ぱん を")]
        [InlineData("ヴァう゛", "4U\"C", "う゛ぁう゛")]
        public void KanaToNABCC_and_back(string kana, string nabcc, string hiragana)
        {
            // The hiragana column differs from the input because katakana and halfwidth kana come
            // back as hiragana, and ヴ comes back as う゛.
            Assert.Equal(nabcc, BrailleUtil.KanaToNABCC(kana));
            Assert.Equal(hiragana, BrailleUtil.NABCCtoKana(nabcc));
        }

        // 前置の記号が次の文字と組にならないときは、一文字ずつ読む
        [Theory]
        [InlineData("'A", "わあ")]
        [InlineData("_N", "でゅ")]
        public void NABCCtoKana_prefixes(string nabcc, string kana)
        {
            Assert.Equal(kana, BrailleUtil.NABCCtoKana(nabcc));
        }
    }
}
