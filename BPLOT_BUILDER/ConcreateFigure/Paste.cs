/*
 * Stands for a paste command that places an image file. The file name comes first on the line,
 * followed by x, y and the two scales. The figure can move only when x and y are plain numbers,
 * and on output the move is appended to them as an expression while the scales are written back
 * unchanged.
 */
using System.Globalization;
using System.Windows;

namespace BPLOT_BUILDER.ConcreateFigure
{
    class Paste : Figure
    {
        // paste命令の引数。画像について調べるとき用
        public string x { get; set; }
        public string y { get; set; }
        public string scaleX { get; set; }
        public string scaleY { get; set; }
        public string fileName { get; set; }

        public Paste(string[] lines, int start, int end) : base(lines, start, end)
        {

            // The token order is paste, file, x, y, scaleX, scaleY, so fewer than six tokens make
            // the reads below throw.
            var strs = lines[0].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

            this.x = strs[2];
            this.y = strs[3];
            this.scaleX = strs[4];
            this.scaleY = strs[5];
            this.fileName = strs[1];
        }
        // gazo.bplotは移動のみ可能
        public override bool canMove()
        {
            double tmp;
            // xとyが数字に変換できなかったらfalseを返す
            if (double.TryParse(this.x, out tmp) == false)
                return false;
            if (double.TryParse(this.y, out tmp) == false)
                return false;
            return true;
        }
        // gazo.bplotは縮尺は変化させられないので、ここでの変形は移動のみ
        public override string GetBplotStr()
        {
            string ret = "";
            if (0 <= dot_size && dot_size <= 2)
            {
                ret += "dot " + this.dot_size + "\r\n";
            }

            string[] values = new string[4];

            if (this.MoveX != 0)
                values[0] = x + "+" + MoveX.ToString(CultureInfo.InvariantCulture);
            else
                values[0] = x;

            // The vertical move is negated, so y "4" with MoveY 1 becomes "4+-1".
            if (this.MoveY != 0) //マイナスをつける
                values[1] = y + "+" + (-MoveY).ToString(CultureInfo.InvariantCulture);
            else
                values[1] = y;

            // The file name goes back in front of the coordinates, in the same order it was read.
            ret += string.Format("paste {0} {1} {2} {3} {4}\r\n", this.fileName, values[0], values[1], this.scaleX, this.scaleY);

            return ret;
        }
    }
}
