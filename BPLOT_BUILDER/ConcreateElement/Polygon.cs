/*
 * Wraps a WPF Polygon as a regular-polygon plot element. Its square bounds enclose the
 * circumscribed circle plus a 5-pixel margin. The radius is the vertical distance from the center
 * to the first vertex, so vertex 0 needs to sit directly above or below the center. Change_Scale
 * regenerates every vertex evenly around the rescaled bounds, and move shifts the vertices first
 * and then the bounds.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace BPLOT_BUILDER.ConcreateElement
{
    class Polygon : Element
    {
        private System.Windows.Shapes.Polygon polygon;
        private int polySize { get; set; } = 3;
        public Polygon(double x, double y,int polySize, int dot_size, System.Windows.Shapes.Polygon p, bool a4):base(dot_size, a4)//x,y:core position
        {
            this.polySize = polySize;
            this.polygon = p;
            this.add_shape(p);

            //elmの外接円のサイズを算出
            double r = Math.Abs(polygon.Points[0].Y - y);
            bounds.Width = (r * 2) + 10;
            bounds.Height = (r * 2) + 10;

            //Set positon
            Canvas.SetLeft(bounds, x - r - 5);
            Canvas.SetTop(bounds, y - r - 5);
        }

        public override string get_bplot_str()
        {
            string str = "";
            str += $"dot {dot_size}\r\n";
            // The radius is measured again from vertex 0 and the base position, so it reflects the
            // latest rescale or move.
            str += FormattableString.Invariant($"polygon {polySize} {PixcelToCmX(position.X):f2} {PixcelToCmY(position.Y):f2} {PixcelToCmW(Math.Abs(polygon.Points[0].Y - position.Y)):f2} 2.2");
            return str;
        }

        public override int Change_Scale(int corner, Point p)
        {
            int result = base.Change_Scale(corner, p);

            var centerX = Canvas.GetLeft(bounds) + (bounds.Width / 2);
            var centerY = Canvas.GetTop(bounds) + (bounds.Height / 2);
            // Only the height sets the radius, so the bounds width has no effect if the bounds
            // stop being square.
            var radius = (bounds.Height / 2) - 5;//5はポリゴンの頂点に出ている丸のr

            double pointY = centerY - radius;
            double point0 = centerX;
            double rad = (Math.PI * 2 / polygon.Points.Count());

            for (int pointCount = 0; pointCount < polygon.Points.Count(); pointCount++)
            {
                // Vertex 0 starts at the top, (centerX, centerY - radius), and each index rotates
                // it by 2π/n. For n = 4, radius 40 and center (100,100), index 1 gives x = -40 +
                // 100 = 60 and y = -(0 + 0 - 100) = 100, which is (60,100).
                double x = ((pointY - centerY) * Math.Sin(rad * pointCount)) - ((point0 - centerX) * Math.Cos(rad * pointCount)) + centerX;
                double y = -(((centerY - pointY) * Math.Cos(rad * pointCount)) + ((point0 - centerX) * Math.Sin(rad * pointCount)) - centerY);
                polygon.Points[pointCount] = new Point(x, y);
            }
            return result;
        }

        /// <summary>
        /// This overrides move itself rather than move_shape, and it calls move_bounds so the
        /// bounds follow the vertices.
        /// </summary>
        public override void move(int x, int y)
        {
            for (int pointCount = 0; pointCount < polygon.Points.Count(); pointCount++)
            {
                Point p = new Point(polygon.Points[pointCount].X + x,polygon.Points[pointCount].Y + y);
                polygon.Points[pointCount] = p;
            }
            move_bounds(x, y);
        }
    }
}
