/*
 * Stands for a box command read from a bplot line. The five arguments are kept as the original
 * text, and on output any move or resize is appended as an arithmetic expression rather than
 * folded into a new number. A dot line comes first only when dot_size is between 0 and 2.
 */
using System.Globalization;
using System.Windows;

namespace BPLOT_BUILDER.ConcreateFigure
{
    class Box : Figure
    {
        // 四角を書く時の命令の引数
        private string x0 { get; set; }
        private string y0 { get; set; }
        private string width { get; set; }
        private string height { get; set; }
        private string pitch { get; set; }

        /// <summary>
        /// Splitting with RemoveEmptyEntries lets repeated spaces through, but a line with fewer
        /// than six tokens makes the index reads throw IndexOutOfRangeException.
        /// </summary>
        public Box(string[] lines, int start, int end) : base(lines, start, end)
        {

            // lines[0]="box 3 5 15 10 0.4"
            var strs = lines[0].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

            x0 = strs[1];
            y0 = strs[2];
            width = strs[3];
            height = strs[4];
            pitch = strs[5];
        }

        public override bool canChangeSize()
        {
            return true;
        }

        public override string GetBplotStr()
        {
            string[] values = new string[4];
            string ret = "";
            // Example: x0 "3" with MoveX 2 becomes "3+2".
            if (this.MoveX != 0)
                values[0] = string.Format(CultureInfo.InvariantCulture, "{0}+{1}", x0, MoveX);
            else
                values[0] = x0;

            // The y offset is subtracted, so y0 "5" with MoveY 1 becomes "5-1".
            if (this.MoveY != 0)
                values[1] = string.Format(CultureInfo.InvariantCulture, "{0}-{1}", y0, this.MoveY);
            else
                values[1] = y0;

            // Only half of the size change is added, so width "15" with ChangedSizeW 4 becomes
            // "15+2".
            if (this.ChangedSizeW != 0)
                values[2] = string.Format(CultureInfo.InvariantCulture, "{0}+{1}", width, ChangedSizeW / 2);
            else
                values[2] = width;
            if (this.ChangedSizeH != 0)
                values[3] = string.Format(CultureInfo.InvariantCulture, "{0}+{1}", height, ChangedSizeH / 2);
            else
                values[3] = height;

            // A dot_size outside 0..2 leaves out the dot line altogether.
            if (0 <= dot_size && dot_size <= 2)
            {
                ret += "dot " + this.dot_size + "\r\n";
            }

            return ret + string.Format("box {0} {1} {2} {3} {4}\r\n", values[0], values[1], values[2], values[3], pitch);
        }
    }
}
