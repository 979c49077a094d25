/*
 * Represents a run of BPLOT lines (StartLine to EndLine) shown on a Canvas as dot ellipses inside
 * a red selection frame. GetInstance chooses a subclass by testing the first line against keyword
 * patterns; the constructor only keeps the lines, and callers add dots with add_point and show
 * them with draw. set_bounds fits the frame around the dots and copies it into prevBounds, which
 * serves as the baseline. move and ChangeScale change the dots and the frame but not the baseline.
 * GetBplotStr turns the frame's displacement from the baseline into BPLOT units, using the range
 * given by SetWindow, and wraps the original lines between two opposite origin commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BPLOT_BUILDER
{
    class Figure
    {
        private int _dot_size;
        public int dot_size
        {
            get { return _dot_size; }
            set
            {
                // Values outside 0 to 2 are ignored and the old size is kept; each accepted value
                // gives an ellipse diameter of value + 1 pixels.
                if (value >= 0 && value <= 2)
                {
                    _dot_size = value;
                    // For Braille the value is stored but the existing dots keep their size.
                    if (this is ConcreateFigure.Braille)
                        return;
                    ellipses.ForEach(e => {e.Width = value+1;e.Height = value+1;});

                }
            }
        }

        /// <summary>
        /// A deleted figure no longer answers to is_contain.
        /// </summary>
        public bool deleted = false;

        #region BPLOT.USRから引き写したところ

        /// <summary>
        /// プロッタの座標扱いの左端．ウィンドウ機能を使っていないときは絶対に0
        /// </summary>
        private float LeftX;
        /// <summary>
        /// プロッタの座標扱いの右端
        /// </summary>
        private float RightX;
        /// <summary>
        /// プロッタの座標扱いの下端．ウィンドウ機能を使っていないときは絶対に0
        /// </summary>
        private float BottomY;
        /// <summary>
        /// プロッタの座標扱いの上端
        /// </summary>
        private float TopY;

        #endregion

        public bool changed
        {
            get
            {
                // Always reports no change.
                return false;
            }
        }

        /// <summary>
        /// 実際のプロッタの座標でのスケール横幅
        /// </summary>
        protected static readonly double WIDTH = 588;

        /// <summary>
        /// 実際のプロッタの座標でのスケール縦幅
        /// </summary>
        protected static readonly double HEIGHT = 710;

        /// <summary>
        /// 座標軸情報を除いた，これに先立って行われていた
        /// BPLOTの記述をそのまま入れたもの
        /// </summary>
        protected string[] bplot_lines { get; set; }

        /// <summary>
        /// BPLOTのデータを読み取っている際のスタートライン
        /// </summary>
        public int StartLine { get; private set; }

        /// <summary>
        /// BPLOTのデータを読み取っている際のエンドライン
        /// </summary>
        public int EndLine { get; private set; }

        /// <summary>
        /// 先頭の行を元に，然るべきインスタンスを生成する
        /// </summary>
        public static Figure GetInstance(string[] lines, int start, int end)
        {
            // Only the first line decides the type, and the first matching pattern wins; a known
            // keyword needs whitespace-led groups of printable ASCII repeated exactly six times
            // for circle, seven for ellipse, five for box, three for braille and five for paste,
            // and anything else becomes a plain Figure.
            string line = lines[0];
            if (Regex.IsMatch(line, @"^(\s*(cir|circle))(\s+[\x20-\x7F]+){6}$\s*"))
            {
                return new ConcreateFigure.Circle(lines, start, end);
            }
            else if (Regex.IsMatch(line, @"^(\s*(ell|ellipse))(\s+[\x20-\x7F]+){7}$\s*"))
            {
                return new ConcreateFigure.Ellipse(lines, start, end);
            }
            else if (Regex.IsMatch(line, @"^(\s*(box))(\s+[\x20-\x7F]+){5}$\s*"))
            {
                return new ConcreateFigure.Box(lines, start, end);
            }
            else if (Regex.IsMatch(line, @"^(\s*(brl|braille))(\s+[\x20-\x7F]+){3}$\s*"))
            {
                return new ConcreateFigure.Braille(lines, start, end);
            }
            else if (Regex.IsMatch(line, @"^(\s*(paste))(\s+[\x20-\x7F]+){5}$\s*"))
            {
                return new ConcreateFigure.Paste(lines, start, end);
            }
            else
            {
                return new Figure(lines, start, end);
            }
        }

        public bool a4 { get; set; } = true;

        /// <summary>
        /// bounds follows the user's edits, while prevBounds keeps the geometry from the last
        /// set_bounds call as the reference for the Move and ChangedSize values.
        /// </summary>
        public Rectangle bounds { get; private set; } = new Rectangle();
        public Rectangle prevBounds { get; private set; } = new Rectangle();
        public List<Ellipse> ellipses { get; private set; } = new List<Ellipse>();

        protected Figure(string[] lines, int start, int end)
        {
            // Only stores the source lines and range and hides the frame; no dots exist until
            // add_point is called.
            this.StartLine = start;
            this.EndLine = end;
            this.bplot_lines = lines;
            Hide_bounds();
        }

        /// <summary>
        /// By default a figure can be moved but not resized; subclasses can override either answer.
        /// </summary>
        public virtual bool canChangeSize() { return false; }

        public virtual bool canMove() { return true; }

        protected double MoveX { get {
                // Takes the horizontal distance between the centres of bounds and prevBounds and
                // scales it from the 588-pixel canvas width to the BPLOT window width, truncated
                // to 2 decimals; a 58.8 px shift with a window from 0 to 100 gives 10.00, and
                // unset Canvas positions (NaN) give 0.
                double val = ToRoundDown(((Canvas.GetLeft(bounds) + bounds.Width / 2) - (Canvas.GetLeft(prevBounds) + prevBounds.Width / 2)) / WIDTH * BPLOT_WIDTH, 2);
                if (double.IsNaN(val))
                    return 0;
                else
                    return val;
            } }
        protected double MoveY { get {
                // Positive when the frame moved down the canvas, scaled from 710 pixels to the
                // window height.
                double val = ToRoundDown(((Canvas.GetTop(bounds) + bounds.Height / 2)- (Canvas.GetTop(prevBounds) + prevBounds.Height / 2)) / HEIGHT * BPLOT_HEIGHT, 2);
                if (double.IsNaN(val))
                    return 0;
                else
                    return val;
            } }
        protected double ChangedSizeW { get {
                // Size differences in BPLOT units, with the same scaling, truncation and NaN-to-0
                // rule as MoveX and MoveY.
                double val = ToRoundDown((bounds.Width-prevBounds.Width) / WIDTH * BPLOT_WIDTH, 2);
                if (double.IsNaN(val))
                    return 0;
                else
                    return val;
            } }
        protected double ChangedSizeH { get {
                double val = ToRoundDown((bounds.Height - prevBounds.Height) / HEIGHT * BPLOT_HEIGHT, 2);
                if (double.IsNaN(val))
                    return 0;
                else
                    return val;
            } }

        private Point GetPoint(Ellipse e)
        {
            // Centre of a dot, used for hit testing.
            return new Point(Canvas.GetLeft(e) + e.Width/2, Canvas.GetTop(e) + e.Height/2);
        }

        /// <summary>
        /// Both are 0 until SetWindow is called, which makes every Move and ChangedSize value 0.
        /// </summary>
        protected double BPLOT_WIDTH { get { return RightX - LeftX; } }

        protected double BPLOT_HEIGHT { get { return TopY - BottomY; } }

        /// <summary>
        /// Sets the BPLOT coordinate range that canvas distances are scaled into; it must be called
        /// before GetBplotStr for a move to be written out.
        /// </summary>
        public void SetWindow(float leftX, float rightX, float bottomY, float topY)
        {
            this.LeftX = leftX;
            this.RightX = rightX;
            this.BottomY = bottomY;
            this.TopY = topY;
        }

        public void add_point(double x,double y,int dotSize)
        {
            Ellipse ellipse = new Ellipse();
            // The offset is half of dotSize but the diameter is dotSize + 1, so the centre ends up
            // half a pixel right of and below (x, y).
            Canvas.SetLeft(ellipse, x - dotSize/2.0);
            Canvas.SetTop(ellipse, y - dotSize/2.0);
            ellipse.Width = dotSize+1;
            ellipse.Height= dotSize+1;
            ellipse.Fill = Brushes.White;
            // Because the setter runs here, an in-range dotSize also resizes every dot already
            // added (except for Braille).
            dot_size = dotSize;
            ellipses.Add(ellipse);
        }

        public void set_bounds()
        {
            // With no dots the frame is hidden and prevBounds keeps its old values.
            if(ellipses.Count() == 0)
            {
                bounds.Visibility = Visibility.Hidden;
                return;
            }
            double leftmin = ellipses.Select(e => Canvas.GetLeft(e)).Min();
            double topmin = ellipses.Select(e => Canvas.GetTop(e)).Min();
            double rightmax = ellipses.Select(e => Canvas.GetLeft(e) + e.Width).Max();
            double bottommax = ellipses.Select(e => Canvas.GetTop(e) + e.Height).Max();

            // Adds a 5-pixel margin on every side of the dots' box.
            bounds.Width = rightmax - leftmin + 10;
            bounds.Height = bottommax - topmin + 10;
            Canvas.SetLeft(bounds, leftmin - 5);
            Canvas.SetTop(bounds, topmin - 5);
            bounds.StrokeThickness = 1;
            bounds.Stroke = Brushes.Red;

            // Resets the baseline, so calling draw again after a move makes MoveX and MoveY 0;
            // GetBplotStr must run before the next redraw to capture the move.
            prevBounds.Width = bounds.Width;
            prevBounds.Height = bounds.Height;
            Canvas.SetLeft(prevBounds, Canvas.GetLeft(bounds));
            Canvas.SetTop(prevBounds, Canvas.GetTop(bounds));
        }

        public Point position { get
            {
                double left, top;
                left = Canvas.GetLeft(bounds);
                top = Canvas.GetTop(bounds);
                // Undoes the 5-pixel margin, giving the top-left of the dots' box.
                return new Point(left + 5, top + 5);
            }
        }

        public void draw(Canvas canvas)
        {
            // Only dots not already on the canvas are added, so draw can be called repeatedly
            // without adding duplicates.
            ellipses.Where(e => !canvas.Children.Contains(e)).ToList().ForEach(e =>
            {
                canvas.Children.Add(e);
            });
            set_bounds();
            if (!canvas.Children.Contains(bounds))
                canvas.Children.Add(bounds);
        }

        public bool is_contain(double x,double y)
        {
            // A hit is any point closer than 20 pixels to some dot centre; for example a dot at
            // (100,100) catches (112,112), which is about 16.97 px away.
            return !deleted && ellipses.Count() > 0 && ellipses.Any(e => Math.Sqrt(Math.Pow(GetPoint(e).X - x, 2) + Math.Pow(GetPoint(e).Y - y, 2)) < 20);

        }

        //点が四隅のどれかにある場合は1~4、なければ-1を返す
        public int get_in_corner(double x, double y)
        {
            
            // Uses the same corner numbering and 10-pixel tolerance as Element.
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

        public void move(int x, int y)
        {
            //boundsの余白5pxを除いた点の範囲で確かめる
            if (Canvas.GetLeft(bounds) + 5 + x < 4 || Canvas.GetTop(bounds) + 5 + y < 66)
                return;
            // The whole move is rejected, not clamped, if the dots would leave the area from x 4
            // to 592 and y 66 to 776; for example a frame at left 10 (dots at 15) moved by x = -12
            // would put the dots at 3 and is ignored.
            if (Canvas.GetLeft(bounds) + x + bounds.Width - 5 > WIDTH + 4 || Canvas.GetTop(bounds) + y + bounds.Height - 5 > HEIGHT + 66)
                return;

            // Moves the dots and the frame but not prevBounds, so the distance from the baseline
            // builds up.
            ellipses.ForEach(e =>
            {

                Canvas.SetLeft(e, Canvas.GetLeft(e) + x);
                Canvas.SetTop(e, Canvas.GetTop(e) + y);
            });
            Canvas.SetLeft(bounds, Canvas.GetLeft(bounds) + x);
            Canvas.SetTop(bounds, Canvas.GetTop(bounds) + y);
        }

        public void ChangeScale(int corner, int x, int y)
        {
            // Keeps the corner opposite the dragged one fixed as origin and computes each axis'
            // scale as new size over old size; for corner 3 with width 100 and x = 50, scaleX is
            // 1.5.
            double now_width, now_height;
            now_width = bounds.Width;
            now_height = bounds.Height;

            Point origin;
            double scaleX, scaleY;
            switch (corner)
            {
                case 2:
                    scaleX = (x + now_width) / now_width;
                    scaleY = (-y + now_height) / now_height;
                    origin = new Point(Canvas.GetLeft(bounds), Canvas.GetTop(bounds) + bounds.Height);
                    Canvas.SetTop(bounds, Canvas.GetTop(bounds) + y);
                    bounds.Height += -y;
                    bounds.Width += x;
                    break;
                case 3:
                    scaleX = (x + now_width) / now_width;
                    scaleY = (y + now_height) / now_height;
                    origin = new Point(Canvas.GetLeft(bounds), Canvas.GetTop(bounds));
                    bounds.Width += x;
                    bounds.Height += y;
                    break;
                case 4:
                    scaleX = (-x + now_width) / now_width;
                    scaleY = (y + now_height) / now_height;
                    origin = new Point(Canvas.GetLeft(bounds) + bounds.Width, Canvas.GetTop(bounds));
                    Canvas.SetLeft(bounds, Canvas.GetLeft(bounds) + x);
                    bounds.Width += -x;
                    bounds.Height += y;
                    break;
                case 1:
                    scaleX = (-x + now_width) / now_width;
                    scaleY = (-y + now_height) / now_height;
                    origin = new Point(Canvas.GetLeft(bounds) + bounds.Width, Canvas.GetTop(bounds) + bounds.Height);
                    Canvas.SetLeft(bounds, Canvas.GetLeft(bounds) + x);
                    Canvas.SetTop(bounds, Canvas.GetTop(bounds) + y);
                    bounds.Width += -x;
                    bounds.Height += -y;
                    break;
                default:
                    // An unknown corner such as -1 from get_in_corner leaves everything unchanged.
                    return;
            }

            // Only dot positions are scaled about the origin (a dot's left edge 20 px from it
            // moves to 30 px at 1.5), and the dot sizes stay the same.
            ellipses.ForEach(e =>
            {

                double left, top;
                left = origin.X + (Canvas.GetLeft(e) - origin.X) * scaleX;
                top = origin.Y + (Canvas.GetTop(e) - origin.Y) * scaleY;

                Canvas.SetLeft(e, left);
                Canvas.SetTop(e, top);
            });


        }

        public bool selected
        {
            get
            {
                // As in Element, selection is simply the frame being visible.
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

        public void Hide_bounds()
        {
            bounds.Visibility = Visibility.Hidden;
        }

        public virtual string GetBplotStr()
        {
            string ret = "";
            // dot SIZEを最初に設定する
            if (0 <= dot_size && dot_size <= 2)
            {
                ret += ("dot " + dot_size+"\r\n");
            }

            double moveX = this.MoveX;
            double moveY = this.MoveY;
            if (moveX != 0 || moveY != 0)
            {
                // Shifts the origin by the displacement before the original lines; y is negated
                // because canvas y grows downward, so a move of 1.5 right and 2.25 down writes
                // "origin 1.5000 -2.2500 1 1".
                ret += String.Format(CultureInfo.InvariantCulture, "\r\norigin {0:f4} {1:f4} 1 1\r\n", moveX, -moveY);
            }

            foreach (var line in bplot_lines)
            {
                ret += line + "\r\n";
            }
            // The opposite shift afterwards restores the origin, so any lines that follow are not
            // affected.
            if (moveX != 0 || moveY != 0)
            {
                ret +=  String.Format(CultureInfo.InvariantCulture, "\r\norigin {0:f4} {1:f4} 1 1\r\n", -moveX, moveY);
            }

            return ret;
        }

        public virtual void removeShapes(Canvas canvas)
        {
            // Removes the frame and dots from the canvas; prevBounds is never added to it, so it
            // needs no removal.
            canvas.Children.Remove(bounds);
            ellipses.ForEach(e => canvas.Children.Remove(e));
        }


        public static double ToRoundDown(double dValue, int iDigits)
        {
            // Same truncation toward zero as in Element: 2.349 with 2 digits gives 2.34.
            double dCoef = Math.Pow(10, iDigits);
            return dValue > 0 ? Math.Floor(dValue * dCoef) / dCoef :
                                       Math.Ceiling(dValue * dCoef) / dCoef;
        }
    }
}
