/*
 * Wraps a WPF Rectangle as a box plot element, keeping a center and a width and height for the box
 * command apart from the shape. The bounds sit 5 pixels outside the rectangle on each side.
 * move_shape shifts the shape and the center together. Change_Scale fits the rectangle into the
 * rescaled bounds and then takes the center and sizes from it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace BPLOT_BUILDER.ConcreateElement
{
    class Rect : Element
    {
        private Point center { get; set; }
        private double w { get; set; }
        private double h { get; set; }
        private double pitch { get; set; }

        //center,w,h and pitch is actual value
        public Rect(double x, double y,double w,double h, double pitch, int dot_size, Rectangle r, bool a4):base(dot_size, a4)
        {
            center = new Point(x, y);
            this.w = w;
            this.h = h;
            this.pitch = pitch;
            // Sets dot_size again after the base constructor has already received it.
            this.dot_size = dot_size;
            this.add_shape(r);
            //elmの外接円のサイズを算出
            bounds.Width = r.Width + 10;
            bounds.Height = r.Height + 10;

            //Set positon
            Canvas.SetLeft(bounds, Canvas.GetLeft(r) - 5);
            Canvas.SetTop(bounds, Canvas.GetTop(r) - 5);
        }

        public override void move_shape(int x, int y)
        {
            this.shapes.ForEach((s) =>
            {
                var r = (Rectangle)s;
                Canvas.SetLeft(r, Canvas.GetLeft(r) + x);
                Canvas.SetTop(r, Canvas.GetTop(r) + y);
            });
            center = new Point(center.X + x,center.Y + y);
        }
        public override string get_bplot_str()
        {
            string str = "";
            str += $"dot {dot_size}\r\n";
            var cmX = PixcelToCmX(center.X);
            var cmY = PixcelToCmY(center.Y);
            var cmW = PixcelToCmW(w);
            var cmH = PixcelToCmH(h);
            str += FormattableString.Invariant($"box {cmX:f2} {cmY:f2} {cmW:f2} {cmH:f2} 2.2");
            return str;
        }

        public override int Change_Scale(int corner, Point p)
        {
            // Returns -1 before the base rescale, so the bounds stay unchanged when there is no
            // shape.
            if (this.shapes.Count == 0) return -1;

            int result = base.Change_Scale(corner, p);
            var r = this.shapes[0];
            // Clamps the size to at least 1 pixel; for example, bounds 8 wide give a rectangle 1
            // pixel wide.
            r.Width = (bounds.Width - 10) > 0 ? bounds.Width - 10 : 1;
            r.Height = (bounds.Height - 10) > 0 ? bounds.Height - 10 : 1;
            Canvas.SetLeft(r, Canvas.GetLeft(bounds) + 5);
            Canvas.SetTop(r, Canvas.GetTop(bounds) + 5);
            //命令の中心と大きさも四角に合わせる
            center = new Point(Canvas.GetLeft(r) + r.Width / 2, Canvas.GetTop(r) + r.Height / 2);
            // After a rescale, w and h are half the rectangle's size: a 60x40 rectangle gives w 30
            // and h 20, and get_bplot_str passes these to PixcelToCmW and PixcelToCmH.
            w = r.Width / 2;
            h = r.Height / 2;

            return result;
        }
    }
}
