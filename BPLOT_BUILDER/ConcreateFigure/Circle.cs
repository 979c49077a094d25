/*
 * Stands for a circle command read from a bplot line. The arguments are kept as text, and any move
 * or resize is appended as an expression. Both radii start from the single r. A resize grows the
 * horizontal and vertical radius by half the width and height change, and the two radius texts
 * then decide whether a circle or an ellipse line is written.
 */
using System.Globalization;
using System.Windows;

namespace BPLOT_BUILDER.ConcreateFigure
{
    class Circle : Figure
    {
        // 円を記述する時の命令の引数
        private string centerX { get; set; }
        private string centerY { get; set; }
        private string r { get; set; }
        private string theta0 { get; set; }
        private string theta1 { get; set; }
        private string pitch { get; set; }
        // circle x y r theta0  theta1  pitch

        public Circle(string[] lines, int start, int end) : base(lines, start, end)
        {

            // A circle line needs seven tokens, command included, otherwise the index reads throw
            // IndexOutOfRangeException.
            var strs = lines[0].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

            centerX = strs[1];
            centerY = strs[2];
            r = strs[3];
            theta0 = strs[4];
            theta1 = strs[5];
            pitch = strs[6];
        }

        public override bool canChangeSize()
        {
            return true;
        }

        public override string GetBplotStr()
        {
            string ret = "";
            if (0 <= dot_size && dot_size <= 2)
            {
                ret += "dot " + this.dot_size + "\r\n";
            }

            string[] values = new string[4];

            if (this.MoveX != 0)
                values[0] = centerX + "+" + MoveX.ToString(CultureInfo.InvariantCulture);
            else
                values[0] = centerX;

            // The vertical move is negated before it is appended, so centerY "6" with MoveY 2
            // becomes "6+-2".
            if (this.MoveY != 0)
                values[1] = centerY + "+" + (-this.MoveY).ToString(CultureInfo.InvariantCulture);
            else
                values[1] = centerY;

            if (this.ChangedSizeW != 0)
                values[2] = r + "+" + (ChangedSizeW / 2).ToString(CultureInfo.InvariantCulture);
            else
                values[2] = r;

            // The vertical radius also starts from r, so without a height change it equals r.
            if (this.ChangedSizeH != 0)
                values[3] = r + "+" + (ChangedSizeH / 2).ToString(CultureInfo.InvariantCulture);
            else
                values[3] = r;

            //縦幅、横幅がによって記法が異なる

            if (values[2].Equals(values[3]))//円
                ret += string.Format("circle {0} {1} {2} {3} {4} {5}\n", values[0], values[1], values[2], theta0, theta1, pitch);
            else//楕円
                ret += string.Format("ellipse {0} {1} {2} {3} {4} {5} {6}\n", values[0], values[1], values[2], values[3], theta0, theta1, pitch);

            return ret;
        }
    }
}
