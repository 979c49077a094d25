/*
 * Stands for a brl command read from a bplot line. It keeps the raw x and y text and the joined
 * braille words, plus the dot shapes drawn for them. ChangeStr swaps in new text and shapes and
 * resizes the bounds. moveFmt maps a fmt row and column to canvas coordinates and moves there.
 * GetBplotStr writes the coordinates back with any move added as text. The figure reports that it
 * cannot be resized.
 */
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace BPLOT_BUILDER.ConcreateFigure
{
    class Braille : Figure
    {
        // 点字を書く時の命令の引数
        private string x;
        private string y;
        public string str { get; private set; }
        private static double WIDTH = 10, WIDTH2 = 4, HEIGHT = 14;

        //点字の図形
        public System.Windows.Shapes.Shape[][] brailles { get; set; } = new System.Windows.Shapes.Shape[0][];

        // brl 16 18.5 分かち書き

        public Braille(string[] lines, int start, int end) : base(lines, start, end)
        {

            // 分かち書き部分をすべて取り出す
            var strs = lines[0].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

            x = strs[1];
            y = strs[2];
            // Each word after the coordinates is followed by one space, so "brl 16 18.5 ab cd"
            // gives "ab cd ", with a trailing space. With no words, str stays null.
            for (int i = 3; i < strs.Count(); i++)
            {
                this.str += strs[i];
                this.str += " ";
            }
        }
        //点字は、形を変えられない
        public override bool canChangeSize()
        {
            return false;
        }
        //点字を書き換える
        public void ChangeStr(string str, System.Windows.Shapes.Shape[][] brailles)
        {
            this.str = str;
            this.brailles = brailles;

            //点字の文字列の系を計算する
            this.bounds.Width = (str.Length - 1) * WIDTH + str.Length * WIDTH2 + 10;

            //高さは常に一定
            this.bounds.Height = HEIGHT + 10;

            //全体の外接矩形を置き直す
            Canvas.SetLeft(this.bounds, this.position.X - 5);
            // The bounds sit 5 units up and left of the figure's position.
            Canvas.SetTop(this.bounds, this.position.Y - 5);


            bounds.Visibility = System.Windows.Visibility.Visible;
        }

        //点字の命令を生成する
        public override string GetBplotStr()
        {
            string[] values = new string[2];

            if (this.MoveX != 0)
                values[0] = x + "+" + MoveX.ToString(CultureInfo.InvariantCulture);
            else
                values[0] = x;

            // The vertical move is negated and added, so y "18.5" with MoveY 3 becomes "18.5+-3".
            if (this.MoveY != 0)//マイナスをつける
                values[1] = y + "+" + (-MoveY).ToString(CultureInfo.InvariantCulture);
            else
                values[1] = y;

            // str is written as stored, so a trailing space from the constructor stays before the
            // line break.
            string ret = string.Format("brl {0} {1} {2}\r\n", values[0], values[1], this.str);

            return ret;
        }

        //自分自身の図形を消す
        public override void removeShapes(Canvas canvas)
        {
            base.removeShapes(canvas);
            foreach (var bs in brailles)
            {
                foreach (var b in bs)
                {
                    canvas.Children.Remove(b);
                }
            }
        }

        //fmt上の(row,col)に移動させる
        public void moveFmt(int row, int col)
        {
            double x, y;
            if (a4)
            {
                // On A4 the row counts from 1 and y is flipped: row 1, col 0 maps to (4, 776).
                // Without A4 the same cell maps to (18.7, 66).
                x = (row - 1) * (WIDTH / 40);
                y = col * (HEIGHT / 24);
                x = (4 + x / WIDTH * 588);
                y = (66 + (1 - y / HEIGHT) * 710);
            }
            else
            {
                x = row * (WIDTH / 40);
                y = col * (HEIGHT / 24);
                x = (4 + x / WIDTH * 588);
                y = (66 + y / HEIGHT * 710);
            }
            // Both deltas are taken from the current position before move changes it.
            double dx = x - position.X, dy = y - position.Y;
            move((int)dx, (int)dy);
            // move receives the deltas truncated to ints, while the dot shapes are shifted by the
            // exact double values.
            BrailleUtil.moveBrailles(brailles, dx, dy);
        }
    }
}
