/*
 * Wraps a WPF Ellipse as a plot element. The constructor makes the bounds 5 pixels larger than the
 * ellipse on every side, and Change_Scale fits the ellipse back inside the rescaled bounds with
 * the same 5-pixel margin. get_bplot_str takes the center and radii from the bounds, not from the
 * ellipse, and emits a dot line followed by a circle or ellipse command.
 */
using System;
using System.Windows.Controls;

namespace BPLOT_BUILDER.ConcreateElement
{
    class Circle : Element
    {
        /// <summary>
        /// The center comes from the bounds, so it stays correct after move or rescale; for
        /// example, bounds at left 95 with width 110 give centerX 150.
        /// </summary>
        private double centerX { get { return Canvas.GetLeft(this.bounds) + (this.bounds.Width / 2); } }
        private double centerY { get { return Canvas.GetTop(this.bounds) + (this.bounds.Height / 2); } }
        /// <summary>
        /// The diameter is the bounds minus the two 5-pixel margins, which matches the ellipse size
        /// that Change_Scale sets.
        /// </summary>
        private double diameterW { get { return this.bounds.Width - 10; } }
        private double diameterH { get { return this.bounds.Height - 10; } }
        private int pitch { get; set; }
        public Circle(int pitch, int dot_size, System.Windows.Shapes.Ellipse s, bool a4): base(dot_size, a4)
        {
            this.pitch = pitch;
            add_shape(s);
            bounds.Width = s.Width + 10;
            bounds.Height = s.Height + 10;
            Canvas.SetLeft(bounds, Canvas.GetLeft(s) - 5);
            Canvas.SetTop(bounds, Canvas.GetTop(s) - 5);
        }

        public override void move_shape(int x, int y)
        {
            this.shapes.ForEach((s) =>
            {
                var e = (System.Windows.Shapes.Ellipse)s;
                Canvas.SetLeft(e, Canvas.GetLeft(e) + x);
                Canvas.SetTop(e, Canvas.GetTop(e) + y);
            });
        }

        public override int Change_Scale(int corner, System.Windows.Point p)
        {
            int result = base.Change_Scale(corner, p);
            // The base call runs before this check, so the bounds are already rescaled even when
            // -1 is returned.
            if (this.shapes.Count == 0 || this.shapes[0] as System.Windows.Shapes.Ellipse == null) return -1;
            var e = this.shapes[0] as System.Windows.Shapes.Ellipse;
            e.Width = diameterW;
            e.Height = diameterH;
            Canvas.SetLeft(e, Canvas.GetLeft(bounds) + 5);
            Canvas.SetTop(e, Canvas.GetTop(bounds) + 5);
            return result;
        }
        public override string get_bplot_str()
        {
            string str = "";
            str += $"dot {dot_size}\r\n";
            var cmX = PixcelToCmX(centerX);
            var cmY = PixcelToCmY(centerY);
            var cmW = PixcelToCmW(diameterW / 2);
            var cmH = PixcelToCmH(diameterH / 2);
            // Exact equality picks the command: a 100x100 ellipse becomes a circle with a 50-pixel
            // radius, while 100x60 becomes an ellipse with radii 50 and 30. Invariant formatting
            // keeps a '.' decimal separator in any culture.
            if (diameterW == diameterH)
                str += FormattableString.Invariant($"circle {cmX:f2} {cmY:f2} {cmW:f2} 0 360 2.2");
            else
                str += FormattableString.Invariant($"ellipse {cmX:f2} {cmY:f2} {cmW:f2} {cmH:f2} 0 360 2.2");
            return str;
        }
    }
}
