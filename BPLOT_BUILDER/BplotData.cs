using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace BPLOT_BUILDER
{
    /// <summary>
    /// メインウィンドウで編集しているBPLOTの文書
    /// </summary>
    class BplotData : INotifyPropertyChanged
    {
        //編集タブのキャンバス
        private Canvas canvas;

        private string _bplot_contents = "";

        /// <summary>保存先のBPLOTファイル。新規作成ではnull</summary>
        public string bplot_file_path { get; set; }

        /// <summary>BPLOTを実行するフォルダ</summary>
        public string dir { get; private set; }

        /// <summary>BPLOTにかける作業用のコピー</summary>
        public string bplot_path { get; private set; }

        /// <summary>
        /// This is the file that create_postscript_file and create_edel_file write.
        /// </summary>
        public string ps_path { get { return Path.ChangeExtension(bplot_path, ".ps"); } }

        /// <summary>テキストタブで書き換えられたか</summary>
        public bool changed_bplot_str = false;

        /// <summary>点字をかなで表示するか</summary>
        public bool kana = false;

        public bool a4 { get; set; } = true;
        public bool landscape { get; set; } = false;
        public Point CanvasSize { get; set; } = new Point(596, 842);

        /// <summary>プレビューの画像</summary>
        public BitmapImage bitmap { get; private set; }

        public ObservableCollection<Element> elements { get; private set; } = new ObservableCollection<Element>();
        public ObservableCollection<Figure> figures { get; private set; } = new ObservableCollection<Figure>();

        /// <summary>
        /// Every assignment goes straight to the working copy, so the file BPLOT reads always
        /// matches the text. bplot_path must be set before the first assignment.
        /// </summary>
        public string bplot_contents
        {
            get { return _bplot_contents; }
            set
            {
                _bplot_contents = value;
                File.WriteAllText(bplot_path, value);
                OnPropertyChanged("bplot_contents");
            }
        }

        //BPLOTファイルを開く
        public BplotData(string path, Canvas canvas) : this(canvas, Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileName(path))
        {
            bplot_file_path = path;
            // The text is read from the user's file but written to the ~ working copy. The user's
            // file is not written here.
            bplot_contents = File.ReadAllText(path);
        }

        //新規作成
        public BplotData(Canvas canvas) : this(canvas, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), "NewFile.BPL")
        {
            bplot_contents = "";
        }

        /// <summary>
        /// This runs before either public constructor body, so bplot_path is set before
        /// bplot_contents is first assigned.
        /// </summary>
        private BplotData(Canvas canvas, string dir, string name)
        {
            this.canvas = canvas;
            canvas.Children.Clear();
            Directory.CreateDirectory(dir);
            this.dir = dir;
            // The working copy sits beside the original with a ~ prefix, e.g. a.BPL becomes
            // ~a.BPL. BPLOT's outputs then follow as ~a.bmp and ~a.out.
            bplot_path = Path.Combine(dir, "~" + name);
        }

        /// <summary>選択されている点字がひとつならその文字列</summary>
        public string BrailleText
        {
            get
            {
                var strs = elements.Where(el => el.selected).OfType<ConcreateElement.Braille>().Select(b => b.str)
                    .Concat(figures.Where(f => f.selected).OfType<ConcreateFigure.Braille>().Select(b => b.str)).ToList();
                // If no braille, or more than one, is selected, the result is an empty string.
                if (strs.Count != 1)
                    return "";
                return kana ? BrailleUtil.NABCCtoKana(strs[0]) : strs[0];
            }
        }

        //BPLOTが作ったビットマップを読み込む
        public void SetBitmapFromPath()
        {
            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad with an in-memory copy keeps no handle on the .bmp, so the next BPLOT run can
            // overwrite it.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(File.ReadAllBytes(Path.ChangeExtension(bplot_path, ".bmp")));
            image.EndInit();
            bitmap = image;
            OnPropertyChanged("bitmap");
        }

        //テキストから図形を作り直す。点はBPLOTの出力から
        public void parse()
        {
            // Shapes come off the canvas before the lists are cleared, because after clearing
            // nothing refers to them.
            foreach (var f in figures) f.removeShapes(canvas);
            foreach (var el in elements) el.removeShapes(canvas);
            figures.Clear();
            elements.Clear();

            var state = BplotConnect.create_out_file(bplot_path);
            var out_path = Path.ChangeExtension(bplot_path, ".out");
            // If BPLOT fails or writes no .out, figures are still built from the text but get no
            // points. Only records of exactly four fields are kept. A field that is not a number
            // makes double.Parse throw.
            var dots = (state.ExitCode == 0 && File.Exists(out_path) ? File.ReadAllLines(out_path) : new string[0])
                .Select(l => l.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Where(d => d.Length == 4)
                .Select(d => d.Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToList();

            var lines = bplot_contents.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            int dot_size = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "")
                    continue;
                // A dot line only sets the size for the figures after it. It never becomes a
                // figure itself.
                var dot = Regex.Match(lines[i], @"^\s*dot\s+([0-9]+)\s*$");
                if (dot.Success)
                {
                    dot_size = int.Parse(dot.Groups[1].Value);
                    continue;
                }
                //命令の行と、それに続く数値だけの行(clineは9999 0まで)
                int start = i;
                // A blank line ends the run because the number pattern needs at least one value.
                // Stopping on 9999 0 keeps the numbers after a cline's terminator out of that
                // cline.
                while (i + 1 < lines.Length && Regex.IsMatch(lines[i + 1], @"^\s*[-+0-9.]+(\s+[-+0-9.]+)*\s*$")
                    && !Regex.IsMatch(lines[i], @"^\s*9999\s+0\s*$"))
                {
                    i++;
                }
                // Start and end lines are 1-based, the same as the first field of each .out
                // record.
                var figure = Figure.GetInstance(lines.Skip(start).Take(i - start + 1).ToArray(), start + 1, i + 1);
                figure.SetWindow(0, 20.7f, 0, 25.06f);
                //BPLOTの点 "<行> <x> <y> <大きさ>" のうち、この図形の行のもの
                foreach (var d in dots.Where(d => d[0] >= figure.StartLine && d[0] <= figure.EndLine))
                {
                    // BPLOT units become canvas pixels. x runs 0..20.7 onto 4..592. y is flipped,
                    // so 25.06 maps to 66 and 0 maps to 776. For example, (10.35, 12.53) gives
                    // (298, 421).
                    figure.add_point(4 + d[1] / 20.7 * 588, 66 + (25.06 - d[2]) / 25.06 * 710, (int)d[3]);
                }
                figure.dot_size = dot_size;
                figures.Add(figure);
            }
            draw(canvas);
            // The text and the figures now agree, so edits from the text tab count as taken in.
            changed_bplot_str = false;
        }

        //図形と要素からテキストを作り直す。要素は最初のffの前に置く
        public void update_bplot_str()
        {
            string str = "", elms = "";
            foreach (var f in figures.Where(f => !f.deleted))
                str += end_line(f.GetBplotStr());
            foreach (var el in elements.Where(el => !el.deleted))
                elms += end_line(el.get_bplot_str());
            // Elements go before the first line that is exactly ff. With CRLF text, Multiline $
            // stops before \n, hence the optional \r. If there is no ff line, they are appended at
            // the end.
            var ff = Regex.Match(str, @"^ff\r?$", RegexOptions.Multiline);
            bplot_contents = ff.Success ? str.Insert(ff.Index, elms) : str + elms;
            changed_bplot_str = false;
        }

        private static string end_line(string str)
        {
            // Each piece ends in a line break so that consecutive commands never join on one line.
            return str.EndsWith("\n") ? str : str + "\r\n";
        }

        //まだキャンバスにないものを置く
        public void draw(Canvas canvas)
        {
            // The Contains checks let draw run again without adding any shape twice.
            foreach (var f in figures.Where(f => !f.deleted && !canvas.Children.Contains(f.bounds)))
                f.draw(canvas);
            foreach (var el in elements)
            {
                el.shapes.Where(s => !canvas.Children.Contains(s)).ToList().ForEach(s => canvas.Children.Add(s));
                if (!canvas.Children.Contains(el.bounds))
                    canvas.Children.Add(el.bounds);
            }
        }

        private void add_element(Canvas canvas, Element el)
        {
            elements.Add(el);
            canvas.Children.Add(el.bounds);
        }

        public void add_Line(Canvas canvas, int dot_size, int x1, int y1, int x2, int y2, int pitch, Line line)
        {
            add_element(canvas, new ConcreateElement.Line_elm(line, dot_size, x1, y1, x2, y2, pitch, a4));
        }

        public void add_Circle(Canvas canvas, int x, int y, int r, int pitch, int dot_size, Ellipse ellipse)
        {
            add_element(canvas, new ConcreateElement.Circle(pitch, dot_size, ellipse, a4));
        }

        public void add_Ellipse(Canvas canvas, int x, int y, int rx, int ry, int pitch, int dot_size, Ellipse ellipse)
        {
            add_element(canvas, new ConcreateElement.Circle(pitch, dot_size, ellipse, a4));
        }

        public void add_Rectangle(Canvas canvas, int x, int y, int w, int h, int pitch, int dot_size, Rectangle rect)
        {
            add_element(canvas, new ConcreateElement.Rect(x, y, w, h, pitch, dot_size, rect, a4));
        }

        public void add_Polygon(Canvas canvas, double x, double y, int polySize, int dot_size, Polygon polygon)
        {
            add_element(canvas, new ConcreateElement.Polygon(x, y, polySize, dot_size, polygon, a4));
        }

        public void add_Cline(Canvas canvas, Polyline polyline, int dot_size)
        {
            add_element(canvas, new ConcreateElement.Cline(dot_size, polyline, a4));
        }

        public void add_Braille(Canvas canvas, double x, double y, string str)
        {
            // The dots are added to the canvas here. add_element then adds only the bounds.
            var brailles = BrailleUtil.GetBrailles(str, x, y);
            foreach (var br in brailles)
                foreach (var b in br)
                    canvas.Children.Add(b);
            add_element(canvas, new ConcreateElement.Braille(str, x, y, brailles, a4));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
