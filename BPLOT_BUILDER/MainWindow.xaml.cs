/*
 * Main window of an editor for BPLOT plot text. It loads or creates a BplotData, runs BPLOT.exe
 * through BplotConnect to render a bitmap preview or to write PostScript, EdelPaper and .out
 * files, and lets the user draw and edit shapes on a canvas. The tab control switches between text
 * (index 0), preview (1) and edit (2), and each switch either rebuilds the text from the shapes or
 * reparses the text, so both views stay in step. The mouse handlers share mouse_down_position,
 * prev, direction and drawing: MouseDown starts a shape or a selection, MouseMove previews, moves
 * or resizes, and MouseUp commits the shape and resets the press point to the (-1,-1) sentinel.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;

namespace BPLOT_BUILDER
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Press point in canvas coordinates. (-1,-1) is the sentinel for no active press: it is
        /// set at startup, after MouseUp, and when a portrait-mode press lands outside the allowed
        /// band, and MouseMove and MouseUp branch on it.
        /// </summary>
        private Point mouse_down_position { get; set; }
        /// <summary>
        /// Preview shapes are created in MouseDown and reshaped in MouseMove, and the same instance
        /// is passed to the matching bplot_data.add_ call when the shape is committed.
        /// </summary>
        private Line line { get; set; }
        private Ellipse ellipse { get; set; }
        private Polygon polygon { get; set; }
        private Polyline polyline { get; set; }
        private Line[] arrow = new Line[3];
        /// <summary>
        /// True while a polyline is being built click by click; the first click sets it and a
        /// double-click clears it.
        /// </summary>
        private bool drawing { get; set; }

        private Rectangle rect {get;set;}

        /// <summary>
        /// Position seen at the previous drag step. MouseMove subtracts it from the current
        /// position to get the per-event delta, and MouseDown resets it to the press point.
        /// </summary>
        private Point prev { get; set; } = new Point(0,0);
        /// <summary>
        /// Corner index returned by get_in_corner for the selection. Values above zero mean a
        /// resize handle, with 1 and 3 using the NW-SE cursor and 2 and 4 the NE-SW cursor. MouseUp
        /// sets it to -1, so the next drag moves the selection instead of resizing it.
        /// </summary>
        private int direction { get; set; }
        /// <summary>
        /// Current document. It is null until a file is opened, created or passed on the command
        /// line, which is why several handlers return early on null.
        /// </summary>
        private BplotData bplot_data;

        public MainWindow()
        {
            InitializeComponent();
            // set_font touches textBox, so it has to run after InitializeComponent has built the
            // controls.
            set_font();
            // bplot_data is still unassigned at this point; DataContext is set again once a
            // document has been loaded.
            DataContext = bplot_data;
            mouse_down_position = new Point(-1, -1);
            // args[0] is the program itself, so a second entry is taken as the file to open.
            var args = Environment.GetCommandLineArgs();
            if (args.Length>1){
                var path = args[1];
                bplot_data = new BplotData(path,canvas);
                    // The bitmap is rendered before parsing. An exit code equal to the negated
                    // EXITCODE_BPLOT_FAILD means the process could not be started; loading then
                    // stops and tabControl stays disabled.
                    ProcessState state = BplotConnect.create_bitmap_file(bplot_data.bplot_path);
                    if (state.ExitCode==-BplotConnect.EXITCODE_BPLOT_FAILD){
                        MessageBox.Show("BPLOT.exeの起動に失敗しました","BPLOT ERROR",MessageBoxButton.OK,MessageBoxImage.Hand);
                        return;
                    }
                    else if (state.ExitCode != 0)
                    {
                        // Any other nonzero code shows BPLOT's error output but still parses and
                        // enables the tabs, so a file that contains errors can still be fixed in
                        // the text tab.
                        MessageBox.Show(state.StandardError, "BPLOT ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        bplot_data.SetBitmapFromPath();
                    }
                    bplot_data.parse();
                    DataContext = bplot_data;
                    tabControl.IsEnabled = true;
            }
        }

        private void tab_changed(object sender, SelectionChangedEventArgs e)
        {
            // With no document there is nothing to sync between the tabs.
            if(bplot_data==null){return;}
            var target = tabControl.SelectedIndex;
            // Preview: the text must be current before BPLOT renders it. If the user edited the
            // text, the text wins and is parsed; otherwise shapes may have changed in the edit
            // tab, so the text is rebuilt from them with update_bplot_str and then reparsed.
            if (target == 1) //preview
            {
                if (bplot_data.changed_bplot_str)
                {
                    bplot_data.parse();
                }
                else
                {
                    bplot_data.update_bplot_str();
                    bplot_data.parse();

                }
                // Unlike the load path, there is no separate launch-failure case here: every
                // nonzero exit code shows the error output and skips SetBitmapFromPath.
                var state = BplotConnect.create_bitmap_file(bplot_data.bplot_path);

                if (state.ExitCode == 0)
                {
                    bplot_data.SetBitmapFromPath();
                }
                else
                {
                    MessageBox.Show(state.StandardError, "BPLOT ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                }

            }
            else if (target == 2)  //edit
            {
                // Edit: the text is reparsed only when the user changed it, then the shapes are
                // drawn onto the canvas.
                if (bplot_data.changed_bplot_str)
                {
                    bplot_data.parse();
                }


                bplot_data.draw(canvas);

            }
            else if (target == 0) //text
            {
                // Text: rebuilds the text from the current shapes so that canvas edits appear in
                // the editor.
                bplot_data.update_bplot_str();
            }

        }

        /// <summary>
        /// Runs a nested dispatcher loop until a Background-priority callback sets Continue to
        /// false. Background ranks below input and render priorities, so queued work at those
        /// priorities is processed before the method returns.
        /// </summary>
        private void DoEvents()
        {
            var fr = new System.Windows.Threading.DispatcherFrame();
            var cb = new System.Windows.Threading.DispatcherOperationCallback((obj) =>
            {
                ((System.Windows.Threading.DispatcherFrame)obj).Continue = false;
                return null;
            });
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                  System.Windows.Threading.DispatcherPriority.Background, cb, fr);
            System.Windows.Threading.Dispatcher.PushFrame(fr);
        }

        private void canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // Index of the dot-size combo. Shapes use combo + 1 as stroke thickness or dot
            // diameter, so index 0 gives 1.
            var combo = cmb_dot_size.SelectedIndex;

            mouse_down_position = e.GetPosition(canvas);

			// In portrait layout, a press within 4 of the left or right edge or within 66 of the
			// top or bottom becomes the sentinel. The dot and polyline tools check X >= 0 and
			// ignore it, and MouseMove and MouseUp treat it as no press. Landscape has no such
			// limit.
			if (!bplot_data.landscape){
				if (mouse_down_position.X < 4 || mouse_down_position.X > bplot_data.CanvasSize.X-4 || mouse_down_position.Y < 66 || mouse_down_position.Y > bplot_data.CanvasSize.Y - 66){
                    mouse_down_position = new Point(-1, -1);
                }
			}
			
            // A double-click ends a polyline. The first click of the pair has already added the
            // last vertex through the normal path, so a count above one means there is at least
            // one segment. The rubber-band line is removed, and the double-click never starts a
            // new shape.
            if (e.ClickCount == 2)
            {
                if (drawing)
                {
                    if (btn_polyline.IsChecked.Value && polyline.Points.Count() >1)
                    {

                        bplot_data.add_Cline(canvas,polyline,combo);
                        canvas.Children.Remove(line);
                        
                    }
                    drawing = false;
                }
                return;
            }
            // Resets the delta base so that the first drag step is measured from the press.
            prev = mouse_down_position;

            // The tool buttons are tested in a fixed order, and only the first checked branch
            // runs.
            if (btn_line.IsChecked.Value)
            {
                // Line, circle and rectangle create an empty shape here; MouseMove gives it its
                // geometry.
                line = new Line();
                canvas.Children.Add(line);
            }
            else if (btn_circle.IsChecked.Value)
            {
                ellipse = new Ellipse();
                canvas.Children.Add(ellipse);

            }
            else if (btn_rectangle.IsChecked.Value)
            {
                rect = new Rectangle();
                canvas.Children.Add(rect);
            }
            else if (btn_dot.IsChecked.Value && mouse_down_position.X >= 0) //余白の外(-1,-1)には打たない
            {
                ellipse = new Ellipse();

                // Example: index 2 gives a dot 3 wide, placed at X-1.5, Y-1.5 so that it is
                // centred on the click.
                ellipse.Width = combo + 1;
                ellipse.Height = combo + 1;

                Canvas.SetLeft(ellipse, mouse_down_position.X - ellipse.Width / 2);
                Canvas.SetTop(ellipse, mouse_down_position.Y - ellipse.Height / 2);
                ellipse.Fill = Brushes.White;
                canvas.Children.Add(ellipse);
                // Dots are added to elements at press time because MouseUp discards any press
                // whose release lands within 20 units on both axes.
                var new_dot = new BPLOT_BUILDER.ConcreateElement.Dot(mouse_down_position.X,mouse_down_position.Y,combo,ellipse,bplot_data.a4);
                bplot_data.elements.Add(new_dot);
            }
            else if (btn_polygon.IsChecked.Value)
            {
                polygon = new Polygon();

                // Dashed white outline; MouseMove fills in the points.
                polygon.StrokeDashArray = new DoubleCollection() { 2, 2 };
                polygon.Stroke = Brushes.White;
                canvas.Children.Add(polygon);
            }
            else if (btn_polyline.IsChecked.Value && mouse_down_position.X >= 0) //余白の外(-1,-1)には打たない
            {


                // The first click of a polyline creates the rubber-band line (last vertex to
                // cursor) and the dashed polyline. Later clicks only append vertices.
                if (!drawing)
                {
                    line = new Line();
                    polyline = new Polyline();
                    polyline.Stroke = Brushes.White;
                    polyline.StrokeDashArray = new DoubleCollection() { 2, 2 };
                    line.Stroke = Brushes.White;
                    line.StrokeThickness = 3;
                    canvas.Children.Add(line);
                    canvas.Children.Add(polyline);
                    drawing = true;
                }
                polyline.Points.Add(new Point(mouse_down_position.X, mouse_down_position.Y));


            }
            else if (btn_pointer.IsChecked.Value)
            {

                // Pointer tool: checks whether the press is on a corner of a selected item.
                // direction is overwritten for each selected item, so when several are selected
                // the last one checked decides, and figures are checked after elements.
                foreach (var el in bplot_data.elements.Where(el => el.selected))
                {

                    direction = el.get_in_corner(mouse_down_position.X, mouse_down_position.Y);

                }
                foreach (var f in bplot_data.figures.Where(f => f.selected))
                {

                    direction = f.get_in_corner(mouse_down_position.X, mouse_down_position.Y);

                }
                // A corner hit keeps the current selection and leaves direction set, so MouseMove
                // resizes.
                if (direction > 0)
                {
                    return;
                }

                // Otherwise the selection is rebuilt. Bounds are hidden on all items, then each
                // element and figure containing the point gets selected = true, so every
                // overlapping item under the click is selected.
                bplot_data.elements.ToList().ForEach(el => el.hide_bounds() );
                bplot_data.figures.ToList().ForEach(f => f.Hide_bounds());

                foreach (var el in bplot_data.elements.Where(el => el.is_contain(mouse_down_position.X, mouse_down_position.Y)))
                {
                    el.selected = true;
                }
                foreach (var f in bplot_data.figures.Where(el => el.is_contain(mouse_down_position.X, mouse_down_position.Y)))
                {
                    f.selected = true;
                }

                // Change notifications let bindings on elements, figures and BrailleText refresh
                // after the selection changes.
                bplot_data.OnPropertyChanged("elements");
                bplot_data.OnPropertyChanged("figures");
                bplot_data.OnPropertyChanged("BrailleText");
            }

        }
        private void canvas_MouseMove(object sender, MouseEventArgs e)
        {
            var pos = e.GetPosition(canvas);
            var combo = cmb_dot_size.SelectedIndex;
            // No active press: either track the polyline rubber band or update the hover cursor.
            if (mouse_down_position.X < 0 && mouse_down_position.Y < 0)
            {
                if (btn_polyline.IsChecked.Value)
                {
                    if (drawing)
                    {
                        // Stretches the rubber band from the last vertex to the cursor; drawing
                        // guarantees that polyline and line exist.
                        line.X1 = polyline.Points.Last().X;
                        line.Y1 = polyline.Points.Last().Y;
                        line.X2 = pos.X;
                        line.Y2 = pos.Y;
                    }
                    
                }
                else
                {
                    // The cursor is cleared on every move and then set to a resize cursor while
                    // over a corner of a selected item. Figures count only when canChangeSize is
                    // true.
                    Mouse.OverrideCursor = null;
                    foreach (var el in bplot_data.elements.Where(el => el.selected))
                    {

                        var direction = el.get_in_corner(pos.X, pos.Y);
                        switch (direction)
                        {
                            case 1:
                            case 3: Mouse.OverrideCursor = Cursors.SizeNWSE; break;
                            case 2:
                            case 4: Mouse.OverrideCursor = Cursors.SizeNESW; break;
                        }


                    }
                    foreach (var f in bplot_data.figures.Where(f=>f.selected && f.canChangeSize()))
                    {

                        var direction = f.get_in_corner(pos.X, pos.Y);
                        switch (direction)
                        {
                            case 1:
                            case 3: Mouse.OverrideCursor = Cursors.SizeNWSE; break;
                            case 2:
                            case 4: Mouse.OverrideCursor = Cursors.SizeNESW; break;
                        }


                    }
                }
                return;
            }
            else
            {
				// Clamps a drag in portrait mode to the same band that MouseDown accepts; for
				// example, pos.Y = 30 becomes 66.
				if (!bplot_data.landscape){
					if (pos.X<4){pos.X = 4;}
					if (pos.X>bplot_data.CanvasSize.X-4){pos.X = bplot_data.CanvasSize.X-4;}
					if (pos.Y<66){pos.Y = 66;}
					if (pos.Y>bplot_data.CanvasSize.Y-66){pos.Y = bplot_data.CanvasSize.Y-66;}
				}
				
                if (btn_pointer.IsChecked.Value)
                {
                    if (bplot_data.elements.Any(el => el.selected) || bplot_data.figures.Any(f=>f.selected))
                    {
                        // Delta since the previous event. The move calls cast it to int, which
                        // truncates toward zero, so a step of 0.6 moves nothing while prev still
                        // advances.
                        var dx = pos.X - prev.X;
                        var dy = pos.Y - prev.Y;
                        if (direction > 0)
                        {
                            foreach (var el in bplot_data.elements.Where(el => el.selected))
                            {
                                // Elements receive the absolute position, and the corner index
                                // they return replaces direction for the next event. Figures
                                // receive the integer delta and are resized only when
                                // canChangeSize is true.
                                direction = el.Change_Scale(direction, pos);
                            }
                            foreach (var f in bplot_data.figures.Where(f => f.selected && f.canChangeSize()))
                            {
                                f.ChangeScale(direction, (int)dx, (int)dy);
                            }
                        }
                        else
                        {
                            // Dragging outside a corner moves every selected element, and a
                            // selected figure only when canMove is true.
                            foreach (var el in bplot_data.elements.Where(el => el.selected))
                            {
                                el.move((int)dx, (int)dy);

                            }
                            foreach (var f in bplot_data.figures.Where(f => f.selected))
                            {
                                if(f.canMove()){f.move((int)dx, (int)dy);}

                            }
                        }
                    }
                }
                else if (btn_line.IsChecked.Value)
                {
                    // Line preview from the press point to the cursor. Its dashed style and the
                    // current dot size are applied again on every move.
                    line.X1 = mouse_down_position.X;
                    line.Y1 = mouse_down_position.Y;
                    line.X2 = pos.X;
                    line.Y2 = pos.Y;
                    line.Stroke = Brushes.White;
                    line.StrokeThickness = combo + 1;
                    line.StrokeDashArray = new DoubleCollection() { 2, 2 };
                }
                else if (btn_circle.IsChecked.Value)
                {
                    ellipse.Stroke = Brushes.White;
                    ellipse.StrokeThickness = combo + 1;
                    ellipse.StrokeDashArray = new DoubleCollection() { 2, 2 };


                    // The ellipse is centred on the press point with half-axes |dx| and |dy|. With
                    // Shift alone (the check is ==), both take the larger value. Example: press
                    // (100,100), cursor (130,110), Shift gives 30 and 30, so the shape is 60 by 60
                    // at left 70, top 70.
                    var dx = Math.Abs(pos.X - mouse_down_position.X);
                    var dy = Math.Abs(pos.Y - mouse_down_position.Y);
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        if (dx < dy)
                        {
                            dx = dy;
                        }
                        else
                        {
                            dy = dx;
                        }
                        ellipse.Width = dx * 2;
                        ellipse.Height = dy * 2;
                        Canvas.SetLeft(ellipse, mouse_down_position.X - dx);
                        Canvas.SetTop(ellipse, mouse_down_position.Y - dy);

                    }
                    else
                    {
                        ellipse.Width = dx * 2;
                        ellipse.Height = dy * 2;

                        Canvas.SetLeft(ellipse, mouse_down_position.X - dx);
                        Canvas.SetTop(ellipse, mouse_down_position.Y - dy);
                    }


                }
                else if (btn_rectangle.IsChecked.Value)
                {
                    rect.Stroke = Brushes.White;
                    rect.StrokeThickness = combo + 1;
                    rect.StrokeDashArray = new DoubleCollection() { 2, 2 };


                    // The rectangle uses the same centred construction as the ellipse, with Shift
                    // forcing a square.
                    var dx = Math.Abs(pos.X - mouse_down_position.X);
                    var dy = Math.Abs(pos.Y - mouse_down_position.Y);
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        if (dx < dy)
                        {
                            dx = dy;
                        }
                        else
                        {
                            dy = dx;
                        }

                    }
                    rect.Width = dx * 2;
                    rect.Height = dy * 2;
                    Canvas.SetLeft(rect, mouse_down_position.X - dx);
                    Canvas.SetTop(rect, mouse_down_position.Y - dy);
                }
                else if (btn_polygon.IsChecked.Value)
                {
                    // Rebuilds a regular polygon on every event. It is centred on the press point,
                    // the distance to the cursor is the radius, the first vertex is straight above
                    // the centre, and cmb_polySize.SelectedItem must be a boxed int for the cast.
                    polygon.Points.Clear();
                    var num = (int)cmb_polySize.SelectedItem;
                    var r = Math.Sqrt(Math.Pow(mouse_down_position.X - pos.X, 2) + Math.Pow(mouse_down_position.Y - pos.Y, 2));
                    var p1 = mouse_down_position.X;
                    var p2 = mouse_down_position.Y - r;

                    polygon.Points.Add(new Point(p1, p2));
                    var angle = Math.PI * 2 / num;
                    // Since -p2 - oy equals r, each vertex is tx = cx - r·sin(angle·i) and ty = cy
                    // - r·cos(angle·i), stepping left from the top vertex. Example: 4 sides, r 10,
                    // centre (50,50) gives (50,40), (40,50), (50,60), (60,50).
                    var oy = -mouse_down_position.Y;
                    for (var i = 1; i < num; i++)
                    {
                        var tx = -(-p2 - oy) * Math.Sin(angle * i) + mouse_down_position.X;
                        var ty = -((-p2 - oy) * Math.Cos(angle * i) + oy);
                        polygon.Points.Add(new Point(tx, ty));
                    }
                }
            }

            // Only the drag path reaches this line, because the hover path has already returned.
            prev = pos;

        }
        private void canvas_MouseLeave(object sender, MouseEventArgs e)
        {


        }

        private void canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {

            var combo = cmb_dot_size.SelectedIndex;
            // Ends any resize, so the next drag moves unless MouseDown finds a corner again.
            direction = -1;

            //余白の外で押したときは図形を足さない
            if (mouse_down_position.X < 0 && mouse_down_position.Y < 0)
            {
                return;
            }

            // A release within 20 units of the press on both axes counts as a click. No shape is
            // committed and the press is cleared. Example: press (100,100) and release (110,115)
            // is discarded; release (125,100) commits.
            if (Math.Abs(mouse_down_position.X - e.GetPosition(canvas).X) < 20)
            {
                if (Math.Abs(mouse_down_position.Y - e.GetPosition(canvas).Y) < 20)
                {
                    mouse_down_position = new Point(-1, -1);
                    return;
                }
            }

            // Commits use the preview shape's final geometry. The pointer, dot and polyline tools
            // commit nothing here.
            if (btn_line.IsChecked.Value)
            {
                bplot_data.add_Line(canvas, combo, (int)line.X1, (int)line.Y1, (int)line.X2, (int)line.Y2, 4, line);
            }
            else if (btn_circle.IsChecked.Value)
            {
                // Equal width and height, as a Shift drag produces, is committed as a circle with
                // radius Width/2; otherwise it becomes an ellipse with both half-axes. The casts
                // to int truncate.
                if(ellipse.Width==ellipse.Height){
                    bplot_data.add_Circle(canvas, (int)mouse_down_position.X, (int)mouse_down_position.Y, (int)ellipse.Width / 2, 4, combo,ellipse);
                }
                else
                {
                    bplot_data.add_Ellipse(canvas,(int)mouse_down_position.X, (int)mouse_down_position.Y, (int)ellipse.Width / 2, (int)ellipse.Height / 2, 4,combo,ellipse);

                }
            }
            else if (btn_rectangle.IsChecked.Value)
            {
                // The rectangle is passed as centre plus half sizes, matching how MouseMove
                // centred it.
                bplot_data.add_Rectangle(canvas, (int)mouse_down_position.X, (int)mouse_down_position.Y, (int)rect.Width / 2, (int)rect.Height / 2, 4, combo,rect);
            }
            else if (btn_polygon.IsChecked.Value)
            {
                // Only the centre and vertex count are passed; the radius is not.
                bplot_data.add_Polygon(canvas,mouse_down_position.X,mouse_down_position.Y,(int)cmb_polySize.SelectedItem,combo,polygon);
            }
            mouse_down_position = new Point(-1, -1);
        }

       private void ScrollViewer_KeyDown(object sender, KeyEventArgs e)
       {
       }

        private void canvas_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Marks key events as handled while they tunnel through the canvas, so they don't
			// reach its children or bubbling KeyDown handlers. Window_PreviewKeyDown runs earlier
			// in the tunnel, so the arrow keys still nudge the selection.
			e.Handled = true;
		}

        private void ScrollViewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
           
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys nudge the selection by one unit. Elements move regardless of canMove,
            // while figures are taken only when canMove is true. Both lists are built before any
            // move, and the key is not marked handled here.
            if (bplot_data==null){return;}
            var list = bplot_data.elements.Where(el => el.selected).ToList();
            var list2 = bplot_data.figures.Where(el=>el.selected && el.canMove()).ToList();
            switch (e.Key)
            {
                case Key.Left:
                    list.ForEach(el => el.move(-1, 0));
                    list2.ForEach(el => el.move(-1, 0));

                    break;
                case Key.Right:
                    list.ForEach(el => el.move(1, 0));
                    list2.ForEach(el => el.move(1, 0));
                    break;
                case Key.Up:
                    list.ForEach(el => el.move(0, -1));
                    list2.ForEach(el => el.move(0, -1));
                    break;
                case Key.Down:
                    list.ForEach(el => el.move(0, 1));
                    list2.ForEach(el => el.move(0, 1));
                    break;
            }
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            //バインディングがbplot_contentsを入れただけなら書き換えではない
            if (textBox.Text == bplot_data.bplot_contents){return;}
            // The flag tells tab_changed that the text is authoritative and must be parsed instead
            // of rebuilt from the shapes.
            bplot_data.changed_bplot_str = true;
            bplot_data.bplot_contents = textBox.Text;

        }
        /// <summary>
        /// Shared command objects that command bindings use to route menu and shortcut input to the
        /// handlers below.
        /// </summary>
        public static RoutedCommand Delete_command = new RoutedCommand();
        public void Setting_Excuted(object sender, ExecutedRoutedEventArgs e)
        {

            // The dialog is modal, so the font is reapplied only after it closes.
            var setting = new Setting();
            setting.ShowDialog();
            set_font();

        }

        //設定のフォントをテキストタブのエディタに反映する。FONTが""の間はConsolasのまま
        private void set_font()
        {
            if (Properties.Settings.Default.FONT != "")
            {
                textBox.FontFamily = new FontFamily(Properties.Settings.Default.FONT);
            }
            // The size is applied even when no font name is set.
            textBox.FontSize = Properties.Settings.Default.FONT_SIZE;
        }
        public static RoutedCommand ExportPS_command = new RoutedCommand();

        public static RoutedCommand ExportEdel_command = new RoutedCommand();

        public static RoutedCommand Setting_command = new RoutedCommand();
        public static RoutedCommand AddBraille_command = new RoutedCommand();
        public static RoutedCommand MoveBraille_command = new RoutedCommand();
        public static RoutedCommand NewFile_command = new RoutedCommand();
        public static RoutedCommand Paste_command = new RoutedCommand();


        /// <summary>
        /// Exports are available once a document exists.
        /// </summary>
        public void ExportEdel_Can_Excuted(object sender, CanExecuteRoutedEventArgs e)
        {
            if (bplot_data==null)
            {
                e.CanExecute=false;
                return;
            }
            e.CanExecute=true;
        }

        public void ExportEdel_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Title = "EdelPaper出力";
            dialog.Filter = "EdelPaper|*.EDL";
            // ShowDialog returns bool?, and only an explicit false counts as cancel.
            if (dialog.ShowDialog()==false)
                    {
                        return;
                    }
            var path = dialog.FileName;
            // Overwrite is confirmed before BPLOT runs, so declining leaves everything untouched.
            if (File.Exists(path)){
                        if (MessageBox.Show("\""+path+"\"は存在します。上書きしますか？","ファイルの上書き",MessageBoxButton.YesNo,MessageBoxImage.Question)==MessageBoxResult.No){
                            return;
                        }
                    }
                    // BPLOT runs before the target is touched. Here the error text comes from
                    // StandardOut, while the bitmap paths show StandardError.
                    ProcessState state = BplotConnect.create_edel_file(bplot_data.bplot_path);
                    
                    if (state.ExitCode==-BplotConnect.EXITCODE_BPLOT_FAILD){
                        MessageBox.Show("BPLOTの起動に失敗しました。","エラー",MessageBoxButton.OK,MessageBoxImage.Hand);
                        return;
                    }
                    else if (state.ExitCode != 0)
                    {
                        MessageBox.Show(state.StandardOut, "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                        
                    }
                    
                    try
                    {
                        //上書きする前のファイルはBPLOTが成功してから消す
                        File.Delete(path);
                        // The generated file at ps_path is copied over the chosen path.
                        // File.Delete does not throw for a missing file, so a new destination also
                        // works; any exception ends in the generic failure box.
                        File.Copy(bplot_data.ps_path, path);
                    }
                    catch
                        {
                            MessageBox.Show("EdelPaperファイルの作成に失敗しました", "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                            return; 
                        }

                    MessageBox.Show("\"" + path + "\"は正常に出力されました。", "成功", MessageBoxButton.OK, MessageBoxImage.Asterisk);

        }

        private void DeleteObj_Can_Excuted(object sender, CanExecuteRoutedEventArgs e)
        {
            // Deleting is offered only in the edit tab with at least one item selected.
            if (tabControl.SelectedIndex!=2)
            {
                e.CanExecute = false;
                return;
            }
            else if (!bplot_data.elements.Any(el => el.selected) && !bplot_data.figures.Any(f => f.selected))
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }

        private void DeleteObj_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            // This handler only flags items as deleted; Delete_Excuted also hides their shapes.
            foreach (var el in bplot_data.elements.Where(el => el.selected))
            {
                el.deleted =true;
            }
            foreach (var f in bplot_data.figures.Where(f=>f.selected))
            {
                f.deleted =true;
            }
        }


        public void Delete_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var el in bplot_data.elements.Where(el => el.selected))
            {
                // Hides the drawn shapes so the deletion is visible at once.
                el.shapes.ForEach(s => s.Visibility = Visibility.Hidden);
                //点字はbraillesに点を持つ
                (el as BPLOT_BUILDER.ConcreateElement.Braille)?.brailles.SelectMany(bs => bs).ToList().ForEach(s => s.Visibility = Visibility.Hidden);
                el.deleted =true;
            }
            foreach (var f in bplot_data.figures.Where(f=>f.selected))
            {
                // For figures the drawn parts are in ellipses; braille figures also keep nested
                // braille dots, which are flattened and hidden.
                f.ellipses.ForEach(el=>el.Visibility = Visibility.Hidden);
                (f as BPLOT_BUILDER.ConcreateFigure.Braille)?.brailles.SelectMany(bs => bs).ToList().ForEach(s => s.Visibility = Visibility.Hidden);
                f.deleted =true;
            }
        }

        public void ExportPS_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Title = "Postscript出力";
            dialog.Filter = "Postscript|*.ps";
            if (dialog.ShowDialog()==false)
            {
                return;
            }
                    var path = dialog.FileName;
                if (File.Exists(path))
                {
                    if (MessageBox.Show("\"" + path + "\"は存在します。上書きしますか？", "ファイルの上書き", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
                
                // Same sequence as the EdelPaper export: run BPLOT, report failures, then replace
                // the target with the file at ps_path.
                ProcessState state = BplotConnect.create_postscript_file(bplot_data.bplot_path);
                
                if (state.ExitCode == -BplotConnect.EXITCODE_BPLOT_FAILD)
                {
                    MessageBox.Show("BPLOTの起動に失敗しました。", "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                else if (state.ExitCode != 0)
                {
                    MessageBox.Show(state.StandardOut, "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;

                }
                
                try
                {
                    //上書きする前のファイルはBPLOTが成功してから消す
                    File.Delete(path);
                    // Delete before Copy because File.Copy with two arguments throws when the
                    // target exists.
                    File.Copy(bplot_data.ps_path, path);
                }
                catch
                    {
                        MessageBox.Show("Postscriptファイルの作成に失敗しました", "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return; 
                    }
                MessageBox.Show("\""+path+"\"は正常に出力されました。","成功",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                
        }

        public void ExportPS_Can_Executed(object sender, CanExecuteRoutedEventArgs e)
        {
            if (bplot_data==null)
            {
                e.CanExecute=false;
                return;
            }
            e.CanExecute = true;
        }

        public void Open_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.FileName = "";
            ofd.DefaultExt = "*.*";

            if (ofd.ShowDialog() == true)
            {
                var path = ofd.FileName;
                // Each open replaces the whole document object, so earlier selection state and
                // dirty flags go with it.
                bplot_data = new BplotData(path,canvas);
                // The kana mode is copied from the toggle because the toggle handlers only update
                // a document that already exists.
                bplot_data.kana = btn_Kana.IsChecked.Value;
                    // Same load sequence as the constructor: render, report, parse, bind, enable
                    // the tabs.
                    ProcessState state = BplotConnect.create_bitmap_file(bplot_data.bplot_path);
                    if (state.ExitCode==-BplotConnect.EXITCODE_BPLOT_FAILD){
                        MessageBox.Show("BPLOT.exeの起動に失敗しました","BPLOT ERROR",MessageBoxButton.OK,MessageBoxImage.Hand);
                        return;
                    }
                    else if (state.ExitCode != 0)
                    {
                        MessageBox.Show(state.StandardError, "BPLOT ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        bplot_data.SetBitmapFromPath();
                    }
                    bplot_data.parse();
                    DataContext = bplot_data;
                    tabControl.IsEnabled = true;
            }
        }

        public void Print_Excuted(object sender, ExecutedRoutedEventArgs e)
        {

            if (bplot_data == null)
            {
                return;
            }
            
            string dir = System.IO.Path.GetDirectoryName(bplot_data.bplot_path);
            string file = System.IO.Path.GetFileNameWithoutExtension(bplot_data.bplot_path);
            // The .out file sits beside the source with the same base name; for example,
            // dir\\name.BPL gives dir\\name.out.
            string path = dir + "\\" + file + ".out";
            
            
            
            ProcessState state = BplotConnect.create_out_file(bplot_data.bplot_path);
            //BPLOTが失敗したら前の.outを送らない
            if (state.ExitCode != 0)
            {
                MessageBox.Show(state.StandardError, "BPLOT ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            PRINT_DIALOG pdialog = new PRINT_DIALOG(new string[] { path });
            pdialog.ShowDialog();


        }

        public void Save_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (bplot_data == null)
            {
                return;
            }
            // In the edit tab, shapes may differ from the text, so the text is rebuilt before
            // writing; other tabs write the text as it stands.
            if(tabControl.SelectedIndex==2){
                bplot_data.update_bplot_str();
            }
            
            
            // A document without a file path asks for one, defaulting to NewFile.BPL; cancelling
            // aborts the save.
            if (bplot_data.bplot_file_path==null || bplot_data.bplot_file_path==string.Empty)
            {
                var dialog = new Microsoft.Win32.SaveFileDialog();
                dialog.FileName = "NewFile.BPL";
                dialog.Filter = "BPLOTファイル(.BPL)|*.BPL";
                if (dialog.ShowDialog() == true)
                {
                    bplot_data.bplot_file_path = dialog.FileName;
                }
                else
                {
                    return;
                }
            }
            // WriteAllText replaces the whole file, using UTF-8 without a byte-order mark by
            // default.
            System.IO.File.WriteAllText(bplot_data.bplot_file_path, bplot_data.bplot_contents);

        }

        private void cmb_dot_size_Copy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bplot_data == null)
            {
                return;
            }
            // Reads cmb_dot_size2's index, not the sender's, and applies it to every selected
            // element and figure.
            bplot_data.elements.Where(el => el.selected == true).ToList().ForEach(el=>{
                el.dot_size = cmb_dot_size2.SelectedIndex;
            });
            bplot_data.figures.Where(f => f.selected == true).ToList().ForEach(f=>{
                f.dot_size = cmb_dot_size2.SelectedIndex;
            });
        }

        public void AddBraille_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            var select_el = bplot_data.elements.Where(el => el.selected && el is BPLOT_BUILDER.ConcreateElement.Braille).ToList();
            var select_f = bplot_data.figures.Where(f => f.selected && f is BPLOT_BUILDER.ConcreateFigure.Braille).ToList();
            string str;
            // In kana mode the input is converted with KanaToNABCC before it is used.
            if (btn_Kana.IsChecked.Value){
                str=BrailleUtil.KanaToNABCC(textbox_braille.Text);
            }else{str=textbox_braille.Text;}
            // No braille selected adds a new one at the fixed point (200,200); exactly one
            // selected has its text replaced in place; two or more do nothing.
            if(select_el.Count +select_f.Count==0)
            {
                bplot_data.add_Braille(canvas, 200,200, str);
            }
            else if(select_el.Count+select_f.Count==1)
            {
                if(select_el.Count==1){
                    var bra = select_el[0] as BPLOT_BUILDER.ConcreateElement.Braille;
                    // New dots are generated at the existing position, the old dots are taken off
                    // the canvas, the new ones are added, and then the object is updated.
                    var brs = BrailleUtil.GetBrailles(str,bra.position.X,bra.position.Y);
                    foreach(var br in bra.brailles)
                    {
                        foreach(var b in br)
                        {
                            canvas.Children.Remove(b);
                        }
                    }
                    foreach(var br in brs)
                    {
                        foreach(var b in br)
                        {
                            canvas.Children.Add(b);
                        }
                    }
                    bra.changeStr(str,brs);
                }
                else if(select_f.Count==1)
                {
                    var bra = select_f[0] as BPLOT_BUILDER.ConcreateFigure.Braille;
                    var brs = BrailleUtil.GetBrailles(str,bra.position.X,bra.position.Y);
                    if (bra.brailles.Count()>0){
                        foreach(var br in bra.brailles)
                        {
                            foreach(var b in br)
                            {
                                canvas.Children.Remove(b);
                            }
                        }
                    }
                    // A braille figure also has its ellipses removed from the canvas before the
                    // new dots are added.
                    bra.ellipses.ForEach(el => {
                        canvas.Children.Remove(el);
                    });
                    foreach(var br in brs)
                    {
                        foreach(var b in br)
                        {
                            canvas.Children.Add(b);
                        }
                    }
                    bra.ChangeStr(str,brs);
                }
            }
            
        }

        public void MoveBraille_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            var select_el = bplot_data.elements.Where(el => el.selected && el is BPLOT_BUILDER.ConcreateElement.Braille).ToList();
            var select_f = bplot_data.figures.Where(f => f.selected && f is BPLOT_BUILDER.ConcreateFigure.Braille).ToList();
            // as int? yields null when the selected item is missing or not an int.
            var row = cmb_row.SelectedItem as int?;
            var col = cmb_col.SelectedItem as int?;
            // A single selected braille element takes priority; a braille figure is moved only
            // when no single element qualifies.
            if(select_el.Count==1)
            {
                var bra = select_el[0] as BPLOT_BUILDER.ConcreateElement.Braille;
                bra.moveFmt(row.Value,col.Value);
            }
            else if(select_f.Count==1)
            {
                var bra = select_f[0] as BPLOT_BUILDER.ConcreateFigure.Braille;
                bra.moveFmt(row.Value,col.Value);
            }
        }

        public void NewFile_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The new document has no file path, so Save will ask for a name.
            bplot_data = new BplotData(canvas);
            bplot_data.kana = btn_Kana.IsChecked.Value;
                    ProcessState state = BplotConnect.create_bitmap_file(bplot_data.bplot_path);
                    if (state.ExitCode==-BplotConnect.EXITCODE_BPLOT_FAILD){
                        MessageBox.Show("BPLOT.exeの起動に失敗しました","BPLOT ERROR",MessageBoxButton.OK,MessageBoxImage.Hand);
                        return;
                    }
                    else if (state.ExitCode != 0)
                    {
                        MessageBox.Show(state.StandardError, "BPLOT ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        bplot_data.SetBitmapFromPath();
                    }
                    bplot_data.parse();
                    DataContext = bplot_data;
                    tabControl.IsEnabled = true;
        }

        public void Paste_Excuted(object sender, ExecutedRoutedEventArgs e)
        {
            var ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.FileName = "";
            ofd.DefaultExt = "*.*";

            if (ofd.ShowDialog()==true)
            {
                var path = ofd.FileName;
                var filename = System.IO.Path.GetFileName(path);
                // Rebuilds the text from the shapes first, so the paste line is inserted into the
                // current text.
                bplot_data.update_bplot_str();
                string paste = $"paste {filename} 0 0 1 1\r\n";
                //選んだ画像がすでにdirのものならコピーしない
                if (!string.Equals(System.IO.Path.GetFullPath(path), System.IO.Path.GetFullPath(bplot_data.dir+"\\"+filename), StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // Copies without overwriting. An IOException, such as a file of that name
                        // already in dir, aborts before the text is changed.
                        File.Copy(path,bplot_data.dir+"\\"+filename);
                    }
                    catch (IOException ex)
                    {
                        MessageBox.Show(ex.Message, "エラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                }
                // The paste line goes before the first line that is exactly "ff", and paste is
                // then set to null so it is inserted only once; without an "ff" line it is
                // appended at the end. Every split piece gets CRLF back: "a\r\nff\r\n" splits into
                // a, ff and "" and becomes "a\r\n" + paste + "ff\r\n\r\n".
                var list = bplot_data.bplot_contents.Split(new string[]{"\r\n"},StringSplitOptions.None);
                bplot_data.bplot_contents = "";
                foreach(var ln in list)
                {
                    if (ln.Equals("ff"))
                    {
                        bplot_data.bplot_contents+=paste;
                        paste=null;
                    }
                    bplot_data.bplot_contents+=ln;
                    bplot_data.bplot_contents+="\r\n";
                }
                if (paste!=null)
                {
                    bplot_data.bplot_contents+=paste;
                }
                // Parses the new text so the pasted image becomes part of the document.
                bplot_data.parse();
            }
        }

        private void btn_Kana_Checked(object sender, RoutedEventArgs e)
        {
            if(bplot_data!=null)
            {
                // Changes the braille mode and raises BrailleText so its bound display refreshes.
                bplot_data.kana = true;
                bplot_data.OnPropertyChanged("BrailleText");
            }
        }

        private void btn_NABCC_Checked(object sender, RoutedEventArgs e)
        {
            if(bplot_data!=null)
            {
                // Same as the kana handler, switching back to plain text input.
                bplot_data.kana = false;
                bplot_data.OnPropertyChanged("BrailleText");
            }
        }

    }
}
