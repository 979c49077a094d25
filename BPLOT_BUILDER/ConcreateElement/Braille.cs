/*
 * Holds one braille string placed on the canvas: its text, its top-left anchor point, an optional
 * fmt row and column, and the dot shapes drawn for it. The constructor and changeStr size the
 * bounds rectangle from the text length and place it 5 units up and left of the anchor. move,
 * moveFmt and removeShapes keep the base shapes, the anchor and every dot shape together.
 * get_bplot_str turns the anchor into centimetres and writes an optional fmt line followed by a
 * brl line.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Collections.Generic;

namespace BPLOT_BUILDER.ConcreateElement
{

    class Braille : Element
    {
        public string str { get; private set; }
        public Point position { get; private set; }
        public Shape[][] brailles { get; private set; }

        /// <summary>
        /// -1 means the string has no fmt position, because get_bplot_str writes the fmt line only
        /// when both fmtRow and fmtCol are above zero.
        /// </summary>
        public int fmtRow { get; private set; } = -1;
        public int fmtCol { get; private set; } = -1;

        /// <summary>
        /// These are spacing units in canvas coordinates, shared by the bounds sizing and by the
        /// fmt-to-canvas mapping in moveFmt.
        /// </summary>
        private static double WIDTH = 10, WIDTH2 = 4, HEIGHT = 14;

        //コンストラクタ
        public Braille(string str, int fmtRow, int fmtCol, double x, double y, Shape[][] brailles, bool a4)
         : base(1, a4)
        {

            this.str = str;
            this.fmtRow = fmtRow;
            this.fmtCol = fmtCol;
            // The anchor is the top-left of the text, and the bounds below sit 5 units outside it
            // on each side.
            this.position = new Point(x, y);
            this.brailles = brailles;

            //点字の文字列の系を計算する
            this.bounds.Width = (str.Length - 1) * WIDTH
                                  + str.Length * WIDTH2
                                  + 10;

            //高さは常に一定
            this.bounds.Height = HEIGHT + 10;

            //全体の外接矩形を置き直す
            Canvas.SetLeft(this.bounds, this.position.X - 5);
            // The width is (n-1)*10 + n*4 + 10 for n characters, so "abc" gives 20+12+10 = 42 and
            // a single character gives 14.
            Canvas.SetTop(this.bounds, this.position.Y - 5);


            this.bounds.Visibility = System.Windows.Visibility.Visible;
        }

        //点字を書き換える
        public void changeStr(string str, Shape[][] brailles)
        {
            //新しい文字列をセットする
            this.str = str;

            //図形もセットする
            this.brailles = brailles;

            //点字の文字列の系を計算する
            this.bounds.Width = (str.Length - 1) * WIDTH
                        + str.Length * WIDTH2
                        + 10;

            //高さは常に一定
            this.bounds.Height = HEIGHT + 10;

            //全体の外接矩形を置き直す
            Canvas.SetLeft(this.bounds, this.position.X - 5);
            // changeStr keeps the anchor, so only the width follows the new text length, and the
            // swapped-in shapes are used as given.
            Canvas.SetTop(this.bounds, this.position.Y - 5);


            this.bounds.Visibility = System.Windows.Visibility.Visible;
        }

        //点字の移動
        public override void move(int x, int y)
        {
            base.move(x, y);

            // The anchor moves by the same integer offset as the base shapes, so that
            // get_bplot_str reports the new place.
            this.position = new Point(this.position.X + x, this.position.Y + y);

            // The dot shapes are separate from the base shapes, so they are shifted here as well.
            BrailleUtil.moveBrailles(brailles, x, y);


        }

        //fmt上の(row,col)に移動させる
        public void moveFmt(int row, int col)
        {
            double x, y;
            if (a4)
            {
                // On A4 the row counts from 1, so row 1 maps to x = 4, and each row adds
                // 0.25/10*588 = 14.7 units.
                x = (row - 1) * (WIDTH / 40);
                y = col * (HEIGHT / 24);
                x = (4 + x / WIDTH * 588);
                // On A4 the y value is flipped, so col 0 maps to 66 + 710 = 776 and higher columns
                // move up the canvas.
                y = (66 + (1 - y / HEIGHT) * 710);
            }
            else
            {
                // Otherwise row 1 maps to x = 4 + 0.025*588 = 18.7, and col 0 maps to y = 66, with
                // y growing downward.
                x = row * (WIDTH / 40);
                y = col * (HEIGHT / 24);
                x = (4 + x / WIDTH * 588);
                y = (66 + y / HEIGHT * 710);
            }
            // The delta is taken from the old anchor, so it has to be worked out before the
            // position is overwritten below. base.move takes ints, so the base shapes get the
            // delta truncated toward zero, while the dot shapes get the exact double delta.
            base.move((int)(x - position.X), (int)(y - position.Y));
            BrailleUtil.moveBrailles(brailles, x - position.X, y - position.Y);
            this.position = new Point(x, y);
        }


        /// <summary>
        /// この要素自分自身の命令となるbplotの文字列を取得する。
        /// 要は、点字の文字列を取得する
        /// </summary>
        /// <returns>点字の文字列</returns>
        public override string get_bplot_str()
        {
            string ret = "";
            // The canvas anchor is converted to centimetres, and {0:f2} then rounds it to two
            // decimals, so 3.456 is written as 3.46.
            double cmX = PixcelToCmX(this.position.X);
            double cmY = PixcelToCmY(this.position.Y);

            //fmtでの移動
            if (fmtRow > 0 && fmtCol > 0)
                ret += string.Format("\r\nfmt {0} {1}\r\n", fmtRow, fmtCol);

            //cmX cmYは、四捨五入
            ret += string.Format(CultureInfo.InvariantCulture, "brl {0:f2} {1:f2} {2}\r\n", cmX, cmY, this.str);

            return ret;
        }

        /// <summary>
        /// Passes -1 for both fmt values, so no fmt line is ever written for strings built this
        /// way.
        /// </summary>
        public Braille(string str, double x, double y, Shape[][] brailles, bool a4) :
                              this(str, -1, -1, x, y, brailles, a4) { }




        //このインスタンスが持つシェイプを全てキャンバスから消す
        public override void removeShapes(Canvas canvas)
        {
            // The base shapes are removed first, and then every dot shape in the jagged array is
            // removed, row by row.
            base.removeShapes(canvas);

            foreach (var bs in brailles)
            {
                foreach (var b in bs)
                {
                    canvas.Children.Remove(b);
                }
            }


        }
    }
}
