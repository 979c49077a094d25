/*
 * Represents a single plotted dot. It keeps the raw canvas position, a square bounds of dot_size+4
 * whose top-left is at that position, and the ellipse shape it is drawn with. move shifts the base
 * shapes and the stored point by the same offset, and get_bplot_str writes a dot line followed by
 * a plot line in centimetres.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace BPLOT_BUILDER.ConcreateElement
{
    class Dot : Element
    {
        public Point point { get; private set; } = new Point(0, 0);
        //コンストラクタ
        public Dot(double x,double y, int dot_size, Ellipse s, bool a4)  : base(dot_size,a4)
        {
            //点 位置情報を記録するため、cmToPixしない
            point = new Point(x, y);
            //点は外界矩形が持たない
            this.bounds.Width = dot_size + 4;
            // Example: dot size 2 gives a 6 by 6 bounds square.
            this.bounds.Height = dot_size + 4;
            Canvas.SetLeft(this.bounds, x);
            Canvas.SetTop(this.bounds, y);

            //外界矩形の成分に円記号をつける
            this.add_shape(s);
        }
        //点の移動。命令の位置も動かす
        public override void move(int x, int y)
        {
            base.move(x, y);
            // The point is updated here so that the plot line reflects the drag, while the base
            // class moves the drawn shapes.
            point = new Point(point.X + x, point.Y + y);
        }
        // 点の命令文字列は、 dot 命令と plot 命令の二つ
        public override string get_bplot_str()
        {
            // Example: dot size 1 at 1.5 cm, 2 cm gives "dot 1\r\nplot 1.50 2.00\r\n".
            return string.Format(CultureInfo.InvariantCulture, "dot {0}\r\nplot {1:f2} {2:f2}\r\n", dot_size, PixcelToCmX(this.point.X), PixcelToCmY(this.point.Y));
        }
    }
}
