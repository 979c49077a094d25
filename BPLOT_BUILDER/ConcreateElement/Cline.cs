/*
 * Wraps one polyline as an editable element. The constructor computes the bounding box of its
 * points with 5 units of padding on each side and registers the polyline with the base class. move
 * shifts the bounds and rewrites every point. Change_Scale rescales the points around the new
 * origin, using one factor for both axes. get_bplot_str writes a dot line, a cline line, one
 * centimetre pair per point and a closing "9999 0".
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace BPLOT_BUILDER.ConcreateElement
{
    class Cline : Element
    {
        /// <summary>
        /// The same Polyline instance stays on the canvas, so the point edits made in move and
        /// Change_Scale show up at once.
        /// </summary>
        private Polyline polyline;
        public Cline(int dot_size, Polyline polyline, bool a4)
        : base(dot_size, a4)
        {
            //min と max を計算する
            var minX = (from p in polyline.Points
                        select p.X).Min();

            // Min and Max throw InvalidOperationException when the polyline has no points, so at
            // least one point is required.
            var minY = (from p in polyline.Points
                        select p.Y).Min();

            var maxX = (from p in polyline.Points
                        select p.X).Max();

            var maxY = (from p in polyline.Points
                        select p.Y).Max();

            //外接矩形を計算する
            //左も上も5ずつ大きくする
            this.bounds.Width = maxX - minX + 10;
            // Example: the points (10,20) and (50,40) give a width of 40+10 = 50 and a height of
            // 20+10 = 30, placed at left 5, top 15.
            this.bounds.Height = maxY - minY + 10;

            //外接矩形を配置する
            //左上の座標は外接矩形から計算して求める
            Canvas.SetLeft(this.bounds, minX - 5);
            Canvas.SetTop(this.bounds, minY - 5);

            this.polyline = polyline;
            add_shape(polyline);
        }

        //移動させるメソッド
        public override void move(int x, int y)
        {
            //自分自身が持つ全てのシェイプはbounds(外界矩形)が持つ図形を参照している
            //参照を介して自身のboundsの図形が移動するので、
            //自身のboundsの図形が持つシェイプは自動的に移動する
            base.move_bounds(x, y);

            //polylineの全ての点を移動する
            for (int i = 0; i < polyline.Points.Count; i++)
            {
                // Point is a struct, so each point is replaced with a new Point, and the
                // replacement is written back through the indexer.
                polyline.Points[i] = new Point(polyline.Points[i].X + x,
                                                       polyline.Points[i].Y + y);
            }
        }

        //自身が持つ全てのshapeを、pivotを中心にx,y方向に大きさを変える
        //ゴムひもの親(=Element)から呼ばれる 
        public override int Change_Scale(int corner, Point p)
        {
            // The origin and width are captured before base.Change_Scale changes them, because the
            // shift and the ratio below are measured against these old values.
            var oldPosition = position;            //伸ばす前の原点の位置
            var oldW = bounds.Width;               //伸ばす前のx方向の幅
            var oldH = bounds.Height;              //伸ばす前のy方向の幅

                                                   // bounds(ゴムひもの外界矩形)を拡大する
            int result = base.Change_Scale(corner, p);


            //移動量を元に、含んでいる全てのpolylineも移動する
            double deltaVecX = position.X - oldPosition.X;
            double deltaVecY = position.Y - oldPosition.Y;

            // Example: an old width of 50 stretched to 100 gives a factor of 2, so a point 10
            // units right of the new origin ends up 20 units right of it.
            double scaleX = bounds.Width / oldW;            //x方向の倍率

            for (int i = 0; i < polyline.Points.Count; i++)
            {

                //点自体の移動
                double X = polyline.Points[i].X + deltaVecX;

                //拡大縮小
                X = (X - position.X) * scaleX + position.X;

                ////////////x座標//////////


                double Y = polyline.Points[i].Y + deltaVecY;
                // The factor taken from the width is used for y as well, so the shape keeps its
                // proportions when it is stretched.
                Y = (Y - position.Y) * scaleX + position.Y;//この要素は、横に伸ばしても縦にも広がるのでxと同じ

                ////////////y座標//////////
                polyline.Points[i] = new Point(X, Y);

            }
            return result;
        }
        //文字列を出力する
        public override string get_bplot_str()
        {
            string ret = "";

            ret += string.Format("dot {0}\r\n", this.dot_size);
            // This fixed parameter is written as is, and it does not depend on the element.
            ret += "cline 2.2\r\n";

            foreach (Point p in polyline.Points)
            {
                ret += string.Format(CultureInfo.InvariantCulture, "{0:f2} {1:f2}\r\n", PixcelToCmX(p.X), PixcelToCmY(p.Y));
            }
            // Added after the last point pair, with no trailing line break.
            ret += "9999 0";
            return ret;
        }

    }
}
