/*
 * Represents a straight line as a plot element and keeps its endpoints in two places: the WPF Line
 * shape and the start/end fields that get_bplot_str reads. The constructor sets the bounds to the
 * axis-aligned rectangle spanned by the endpoints. move_shape shifts both copies of the endpoints,
 * and is_contain hit-tests a point against the line with a 20-pixel tolerance. Change_Scale
 * redraws the line along a diagonal of the rescaled bounds and copies the new endpoints back into
 * the fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace BPLOT_BUILDER.ConcreateElement
{
    class Line_elm : Element
    {
        int __startX;
        int __startY;
        int __endX;
        int __endY;
        int __pitch;
        public int startX { get { return __startX; } }
        public int startY { get { return __startY; } }
        public int endX { get { return __endX; } }
        public int endY { get { return __endY; } }
        public int pitch { get { return __pitch; } }

        /// <summary>
        /// Example: start (10,40) and end (70,20) give bounds at left 10, top 20, width 60, height
        /// 20.
        /// </summary>
        public Line_elm(Line l, int dot_size, int startX, int startY, int endX, int endY, int pitch, bool a4):base(dot_size,a4)
        {
            add_shape(l);
            this.__startX = startX;
            this.__startY = startY;
            this.__endX = endX;
            this.__endY = endY;
            this.__pitch = pitch;

            //矩形の左上の座標を算出
            int left = (startX < endX) ? startX : endX;
            int top = (startY < endY) ? startY : endY;
            //矩形の大きさを算出
            int width = Math.Abs(startX - endX);
            int height = Math.Abs(startY - endY);
            var r = this.bounds;
            r.Width = width;
            r.Height = height;
            Canvas.SetLeft(r, left);
            Canvas.SetTop(r, top);
        }

        /// <summary>
        /// The endpoint fields are shifted inside the per-shape loop, together with the Line's own
        /// coordinates, so both copies move by the same offset.
        /// </summary>
        public override void move_shape(int x, int y)
        {
            this.shapes.ForEach((s) =>
            {
                var l = (Line)s;
                l.X1 += x;
                l.X2 += x;
                l.Y1 += y;
                l.Y2 += y;
                this.__startX += x;
                this.__startY += y;
                this.__endX += x;
                this.__endY += y;
            });
        }
        public override string get_bplot_str()
        {
            string str = "";
            str += $"dot {dot_size}\r\n";
            var scmX = PixcelToCmX(startX);
            var scmY = PixcelToCmY(startY);
            var ecmX = PixcelToCmX(endX);
            var ecmY = PixcelToCmY(endY);
            str += FormattableString.Invariant($"line {scmX:f2} {scmY:f2} {ecmX:f2} {ecmY:f2} 2.2");
            return str;
        }
        /// <summary>
        /// For a sloped line, the point must lie inside the bounding rectangle and within 20 pixels
        /// vertically of y = a*x + b. For example, start (0,0) and end (100,50) give a = 0.5 and b
        /// = 0, so (40,28) hits because |20 - 28| = 8. The vertical case returns earlier, so the
        /// slope division never divides by zero.
        /// </summary>
        public override bool is_contain(double x, double y)
        {
            //矩形の左上の座標
            int left = (startX < endX) ? startX : endX;
            int right = (startX > endX) ? startX : endX;
            int top = (startY < endY) ? startY : endY;
            int bottom = (startY > endY) ? startY : endY;

            //垂直・水平な線は矩形に幅がなく傾きも使えないので、線からの距離で確かめる
            if (left == right)
                return top <= y && y <= bottom && Math.Abs(x - left) < 20;
            if (top == bottom)
                return left <= x && x <= right && Math.Abs(y - top) < 20;

            //座標が矩形の外 
            if (x < left || right < x || y < top || bottom < y)
                return false;

            //傾き
            double a = (double)(startY - endY) / (startX - endX);
            //切片b
            double b = -startX * a + startY;
            //誤差の幅で一次関数この上か判定 
            if (Math.Abs(a * x + b - y) < 20)
                return true;

            else
                return false;
        }

        /// <summary>
        /// The endpoints snap to opposite corners of the rescaled bounds, so any offset of the line
        /// inside its bounds is lost. The fields are then truncated to int from the line's double
        /// coordinates.
        /// </summary>
        public override int Change_Scale(int corner, System.Windows.Point p)
        {
            // Unlike Circle, this returns -1 before the base rescale runs, so the bounds stay
            // unchanged.
            if (this.shapes.Count == 0) return -1;
            int result = base.Change_Scale(corner, p);
            var line = this.shapes[0] as Line;
            Point start, end;
            // Orders the endpoints by X so that start is always the left end, whichever end the
            // line was drawn from.
            if (line.X1 < line.X2)
            {
                start = new Point(line.X1, line.Y1);
                end = new Point(line.X2, line.Y2);
            }
            else
            {
                end = new Point(line.X1, line.Y1);
                start = new Point(line.X2, line.Y2);
            }
            //左下 - 右上
            if (start.Y > end.Y)
            {
                // The left end is lower on screen (larger Y), so the line rises and is redrawn
                // from the bottom-left corner of the bounds to the top-right corner.
                line.X1 = Canvas.GetLeft(bounds);
                line.Y1 = Canvas.GetTop(bounds) + bounds.Height;
                line.X2 = Canvas.GetLeft(bounds) + bounds.Width;
                line.Y2 = Canvas.GetTop(bounds);
            }
            //左上 - 右下
            else
            {
                // This branch also covers equal Y values; a horizontal line then runs along the
                // top edge with zero height.
                line.X1 = Canvas.GetLeft(bounds);
                line.Y1 = Canvas.GetTop(bounds);
                line.X2 = Canvas.GetLeft(bounds) + bounds.Width;
                line.Y2 = Canvas.GetTop(bounds) + bounds.Height;
            }
            //命令の座標も線に合わせる
            __startX = (int)line.X1; __startY = (int)line.Y1; __endX = (int)line.X2; __endY = (int)line.Y2;
            return result;
        }
    }
}
