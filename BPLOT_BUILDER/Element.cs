/*
 * Abstract base for an editable element drawn on a WPF Canvas. Each element owns a selection
 * rectangle (`bounds`) and a list of shapes, and both move and resize together. The rectangle's
 * visibility doubles as the selection state: `selected`, `draw_bounds` and `hide_bounds` all
 * toggle it. Resizing starts by picking a corner (1 top-left, 2 top-right, 3 bottom-right, 4
 * bottom-left) with `get_in_corner`, then goes through one of the `Change_Scale` overloads.
 * Subclasses produce their text through `get_bplot_str` and can convert canvas pixels to
 * centimetres with the `PixcelToCm*` helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BPLOT_BUILDER
{
    abstract class Element
    {
        /// <summary>
        /// Chooses the paper dimensions returned by WIDTH and HEIGHT; it is set once by the
        /// constructor.
        /// </summary>
        protected bool a4;

        public abstract string get_bplot_str();

        public int dot_size { get; set; }

        //一応pointをプロパティ化
        protected Point position => new Point(Canvas.GetLeft(bounds) + bounds.Width / 2, Canvas.GetTop(bounds) + bounds.Height / 2);

        /// <summary>
        /// Returns 20.7 when a4 is set and 16.56 otherwise; the PixcelToCm helpers below use 20.7
        /// and 25.06 directly and ignore this value.
        /// </summary>
        protected double WIDTH
        {
            get
            {
                if (a4)
                    return 20.7;
                else
                    return 16.56;
            }
        }

        protected double HEIGHT
        {
            get
            {
                if (a4)
                    return 25.06;
                else
                    return 22.96;
            }
        }

        /// <summary>
        /// The selection frame; its Canvas position and size are the element's geometry for hit
        /// testing, moving and resizing, and it starts hidden with a 2-pixel aqua stroke.
        /// </summary>
        public Rectangle bounds { get; private set; }

        public bool deleted { get; set; }

        public List<Shape> shapes { get; protected set; } = new List<Shape>();

        /// <summary>
        /// Builds the frame but does not add it to any canvas; the caller must add bounds and the
        /// shapes to the canvas for them to appear.
        /// </summary>
        public Element(int dot_size, bool a4)
        {
            this.dot_size = dot_size;
            this.a4 = a4;

            bounds = new Rectangle();
            bounds.Stroke = Brushes.Aqua;
            bounds.StrokeThickness = 2;
            bounds.Visibility = Visibility.Hidden;
        }

        public void add_shape(Shape s)
        {
            // The protected setter lets a subclass replace shapes with null, so the list is
            // recreated before adding.
            if (shapes == null)
                shapes = new List<Shape>();
            shapes.Add(s);
        }

        public void add_shapes(Shape[] s)
        {
            if (shapes == null)
                shapes = new List<Shape>();
            shapes.AddRange(s);
        }

        public virtual bool is_contain(double x, double y)
        {
            // Strict comparisons, so a point exactly on the frame's edge counts as outside.
            return x > Canvas.GetLeft(bounds) && x < Canvas.GetLeft(bounds) + bounds.Width
                && y > Canvas.GetTop(bounds) && y < Canvas.GetTop(bounds) + bounds.Height;
        }

        public void draw_bounds()
        {
            bounds.Visibility = Visibility.Visible;
        }

        public void hide_bounds()
        {
            bounds.Visibility = Visibility.Hidden;
        }

        public virtual void move_bounds(int x, int y)
        {
            // Shifts the frame by a relative offset in pixels from its current Canvas position.
            double left, top;

            left = x + Canvas.GetLeft(bounds);
            top = y + Canvas.GetTop(bounds);

            Canvas.SetLeft(bounds, left);
            Canvas.SetTop(bounds, top);
        }

        public virtual void move_shape(int x, int y)
        {
            // Each shape is shifted by the same offset as the frame, which keeps them aligned.
            shapes.ForEach(s =>
            {
                double left, top;

                left = x + Canvas.GetLeft(s);
                top = y + Canvas.GetTop(s);

                Canvas.SetLeft(s, left);
                Canvas.SetTop(s, top);
            });
        }

        public virtual void move(int x, int y)
        {
            // Both steps are virtual, so a subclass can change how the frame or the shapes follow
            // a drag.
            move_bounds(x, y);
            move_shape(x, y);
        }

        public bool selected
        {
            get
            {
                // Selection has no separate field: a visible frame means selected, so calling
                // draw_bounds or hide_bounds also changes this value.
                return bounds.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                    bounds.Visibility = Visibility.Visible;
                else
                    bounds.Visibility = Visibility.Hidden;
            }
        }

        protected double PixcelToCmX(double pixcel)
        {
            // Maps a canvas x to centimetres with 4 px mapping to 0 and 588 px spanning 20.7 cm;
            // for example 298 becomes 294 / 588 * 20.7 = 10.35.
            return (pixcel - 4) / 588 * 20.7;
        }

        protected double PixcelToCmY(double pixcel)
        {
            // Flips the axis so larger canvas y gives smaller centimetres: 66 px maps to 25.06 and
            // 776 px maps to 0.
            return (710 - (pixcel - 66)) / 710 * 25.06;
        }

        protected double PixcelToCmW(double pixcel)
        {
            // Width and height conversions use the same scales but no offset, since they measure
            // lengths and not positions.
            return pixcel / 588 * 20.7;
        }

        protected double PixcelToCmH(double pixcel)
        {
            return pixcel / 710 * 25.06;
        }

        //点が四隅のどれかの近くにあるかを判定
        public virtual int get_in_corner(double x, double y)
        {
            // Only a selected element exposes corners; the tests run in order with a 10-pixel
            // tolerance, so on a frame narrower than 10 px the lower-numbered corner wins.
            if (!selected)
                return -1;

            if (Math.Abs(x - Canvas.GetLeft(bounds)) < 10 && Math.Abs(y - Canvas.GetTop(bounds)) < 10)
                return 1;
            if (Math.Abs(x - (Canvas.GetLeft(bounds) + bounds.Width)) < 10 && Math.Abs(y - Canvas.GetTop(bounds)) < 10)
                return 2;
            if (Math.Abs(x - (Canvas.GetLeft(bounds) + bounds.Width)) < 10 && Math.Abs(y - (Canvas.GetTop(bounds) + bounds.Height)) < 10)
                return 3;
            if (Math.Abs(x - (Canvas.GetLeft(bounds))) < 10 && Math.Abs(y - (Canvas.GetTop(bounds) + bounds.Height)) < 10)
                return 4;

            return -1;
        }

        //対角点をもとに、第4象限ベースの縦横に
        //変形可能な矩形を作る
        public virtual int Change_Scale(int corner, Point p)
        {
            Point diagonal;
            diagonal = new Point();

            // Finds the corner opposite the one being dragged; it stays fixed while the dragged
            // corner follows p.
            switch (corner)
            {
                case 1:
                    diagonal.X = Canvas.GetLeft(bounds) + bounds.Width;
                    diagonal.Y = Canvas.GetTop(bounds) + bounds.Height;
                    break;
                case 2:
                    diagonal.X = Canvas.GetLeft(bounds);
                    diagonal.Y = Canvas.GetTop(bounds) + bounds.Height;
                    break;
                case 3:
                    diagonal.X = Canvas.GetLeft(bounds);
                    diagonal.Y = Canvas.GetTop(bounds);
                    break;
                case 4:
                    diagonal.X = Canvas.GetLeft(bounds) + bounds.Width;
                    diagonal.Y = Canvas.GetTop(bounds);
                    break;
            }

            // If the drag crosses the fixed corner, the method recurses with the corner on the
            // other side and returns that number, so the caller can keep tracking it; for a frame
            // at (100,100) of size 50x40 dragged by corner 3 to (80,120), the x test switches to
            // corner 1 and the frame becomes left 80, top 120, 70 wide and 20 high.
            if (corner == 1)
            {
                if (p.Y >= diagonal.Y)
                    return Change_Scale(4, p);
                if (p.X >= diagonal.X)
                    return Change_Scale(2, p);
            }
            if (corner == 2)
            {
                if (p.Y >= diagonal.Y)
                    return Change_Scale(3, p);
                if (p.X <= diagonal.X)
                    return Change_Scale(1, p);
            }
            if (corner == 3)
            {
                if (p.Y <= diagonal.Y)
                    return Change_Scale(2, p);
                if (p.X <= diagonal.X)
                    return Change_Scale(1, p);
            }
            if (corner == 4)
            {
                if (p.Y <= diagonal.Y)
                    return Change_Scale(1, p);
                if (p.X >= diagonal.X)
                    return Change_Scale(3, p);
            }

            double now_width, now_height;

            now_width = Math.Abs(diagonal.X - p.X);
            now_height = Math.Abs(diagonal.Y - p.Y);
            // A zero height is raised to 1 px so the frame never collapses vertically.
            if (now_height == 0)
                now_height = 1;

            Canvas.SetLeft(bounds, diagonal.X < p.X ? diagonal.X : p.X);
            Canvas.SetTop(bounds, diagonal.Y > p.Y ? p.Y : diagonal.Y);

            bounds.Width = now_width;
            bounds.Height = now_height;

            return corner;
        }

        public virtual void Change_Scale(int corner, double x, double y)
        {
            // A downward drag on corner 2 is handled as corner 3 with y negated, so the frame's
            // height shrinks by y while its top stays in place.
            if (corner == 2 && y > 0)
            {
                corner = 3;
                y = -y;
            }
            switch (corner)
            {
                case 1:
                    Canvas.SetLeft(bounds, Canvas.GetLeft(bounds) + x);
                    bounds.Width += -x;
                    Canvas.SetTop(bounds, Canvas.GetTop(bounds) + y);
                    bounds.Height += -y;
                    // Shapes get the same absolute changes to position and size as the frame
                    // instead of being scaled in proportion.
                    shapes.ForEach(s =>
                    {
                        Canvas.SetLeft(s, Canvas.GetLeft(s) + x);
                        s.Width += -x;
                        Canvas.SetTop(s, Canvas.GetTop(s) + y);
                        s.Height += -y;
                    });
                    break;
                case 2:
                    bounds.Width += x;
                    Canvas.SetTop(bounds, Canvas.GetTop(bounds) + y);
                    // Abs keeps the height non-negative when the top is dragged below the bottom
                    // edge.
                    bounds.Height = Math.Abs(bounds.Height - y);
                    shapes.ForEach(s =>
                    {
                        s.Width += x;
                        Canvas.SetTop(s, Canvas.GetTop(s) + y);
                        s.Height = Math.Abs(s.Height - y);
                    });

                    break;
                case 3:
                    bounds.Width += x;
                    bounds.Height += y;
                    shapes.ForEach(s =>
                    {
                        s.Width += x;
                        s.Height += y;
                    });
                    break;
                case 4:
                    Canvas.SetLeft(bounds, Canvas.GetLeft(bounds) + x);
                    bounds.Width += -x;
                    bounds.Height += y;
                    shapes.ForEach(s =>
                    {
                        Canvas.SetLeft(s, Canvas.GetLeft(s) + x);
                        s.Width += -x;
                        s.Height += y;
                    });
                    break;
            }
        }

        public virtual void removeShapes(Canvas canvas)
        {
            // Detaches the frame and every shape from the given canvas; the element's own lists
            // are left unchanged.
            canvas.Children.Remove(bounds);
            shapes.ForEach(s => canvas.Children.Remove(s));
        }

        public static double ToRoundDown(double dValue, int iDigits)
        {
            // Truncates toward zero at iDigits decimals: 1.239 with 2 gives 1.23 and -1.239 gives
            // -1.23.
            double dCoef = Math.Pow(10, iDigits);
            return dValue > 0 ? Math.Floor(dValue * dCoef) / dCoef :
                                       Math.Ceiling(dValue * dCoef) / dCoef;
        }
    }
}
