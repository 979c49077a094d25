/*
 * Stands for an ellipse command read from a bplot line. It keeps both radii, the angles and the
 * pitch as text, and appends moves and half the resize amounts as expressions. When the two
 * resulting radius texts match, it writes a circle line instead of an ellipse line.
 */
using System.Globalization;
using System.Windows;

namespace BPLOT_BUILDER.ConcreateFigure
{
    class Ellipse : Figure
    {
        // 楕円を書く時の命令の引数
        private string centerX { get; set; }
        private string centerY { get; set; }
        private string r0 { get; set; }
        private string r1 { get; set; }
        private string theta0 { get; set; }
        private string theta1 { get; set; }
        private string pitch { get; set; }

        /// <summary>
        /// An ellipse line needs eight tokens, command included, otherwise the index reads throw
        /// IndexOutOfRangeException.
        /// </summary>
        public Ellipse(string[] lines, int start, int end) : base(lines, start, end)
        {

            // results[0] = "ellipse 3 6 10 3 30 210 0.4"

            var strs = lines[0].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

            centerX = strs[1];
            centerY = strs[2];
            r0 = strs[3];
            r1 = strs[4];
            theta0 = strs[5];
            theta1 = strs[6];
            pitch = strs[7];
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

            // The vertical move is negated, matching the other figures: centerY "6" with MoveY 1
            // becomes "6+-1".
            if (this.MoveY != 0)
                values[1] = centerY + "+" + (-this.MoveY).ToString(CultureInfo.InvariantCulture);
            else
                values[1] = centerY;

            // r0 is the horizontal radius and grows by half the width change, so "10" with
            // ChangedSizeW 4 becomes "10+2".
            if (this.ChangedSizeW != 0)
                values[2] = r0 + "+" + (ChangedSizeW / 2).ToString(CultureInfo.InvariantCulture);
            else
                values[2] = r0;

            // r1 is the vertical radius and grows by half the height change.
            if (this.ChangedSizeH != 0)
                values[3] = r1 + "+" + (ChangedSizeH / 2).ToString(CultureInfo.InvariantCulture);
            else
                values[3] = r1;

            //縦幅、横幅がによって記法が異なる

            if (values[2].Equals(values[3]))//円
                ret += string.Format("circle {0} {1} {2} {3} {4} {5}\r\n", values[0], values[1], values[2], theta0, theta1, pitch);
            else//楕円
                ret += string.Format("ellipse {0} {1} {2} {3} {4} {5} {6}\r\n", values[0], values[1], values[2], values[3], theta0, theta1, pitch);


            return ret;
        }
    }
}
