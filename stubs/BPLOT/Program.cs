// BPLOT(点図・点字をプロットするプログラム)の簡易な代用品。
// 各行が指定する点だけをプロットし、輪郭(線・円周など)の間の点は打たない。
// 使い方: BPLOT <bmp|ps|edl|out> "<BPLOTファイル>" "<出力ファイル>"
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BPLOT
{
    class Program
    {
        // 打った点: 行番号(1から), x, y(cm, 左下が原点), 点の大きさ
        struct Dot { public int line; public double x, y; public int size; }

        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: BPLOT <bmp|ps|edl|out> <bplot file> <output file>");
                return 2;
            }
            var dots = new List<Dot>();
            int result = 0;
            int size = 0;
            double ox = 0, oy = 0;
            bool cline = false;
            var lines = File.ReadAllLines(args[1]);
            for (int i = 0; i < lines.Length; i++)
            {
                var t = lines[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0)
                    continue;
                var points = new List<double[]>();
                try
                {
                    if (cline)
                    {
                        cline = !(num(t[0]) == 9999 && num(t[1]) == 0);
                        if (cline)
                            points.Add(new double[] { num(t[0]), num(t[1]) });
                    }
                    else
                    {
                        switch (t[0].ToLowerInvariant())
                        {
                            case "dot": size = (int)num(t[1]); break;
                            case "origin": ox += num(t[1]); oy += num(t[2]); break;
                            case "cline": cline = true; break;
                            case "plot":
                            case "brl":
                                points.Add(new double[] { num(t[1]), num(t[2]) });
                                break;
                            case "paste":
                                points.Add(new double[] { num(t[2]), num(t[3]) });
                                break;
                            case "line":
                                points.Add(new double[] { num(t[1]), num(t[2]) });
                                points.Add(new double[] { num(t[3]), num(t[4]) });
                                break;
                            case "circle":
                            case "cir":
                                extremes(points, num(t[1]), num(t[2]), num(t[3]), num(t[3]));
                                break;
                            case "ellipse":
                            case "ell":
                                extremes(points, num(t[1]), num(t[2]), num(t[3]), num(t[4]));
                                break;
                            case "box":
                                double bx = num(t[1]), by = num(t[2]), w = num(t[3]), h = num(t[4]);
                                points.Add(new double[] { bx - w, by - h });
                                points.Add(new double[] { bx + w, by - h });
                                points.Add(new double[] { bx + w, by + h });
                                points.Add(new double[] { bx - w, by + h });
                                break;
                            case "polygon":
                                int n = (int)num(t[1]);
                                double px = num(t[2]), py = num(t[3]), r = num(t[4]);
                                for (int k = 0; k < n; k++)
                                    points.Add(new double[] { px + r * Math.Sin(Math.PI * 2 * k / n), py + r * Math.Cos(Math.PI * 2 * k / n) });
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                    var message = string.Format("line {0}: {1}", i + 1, lines[i]);
                    Console.WriteLine(message);
                    Console.Error.WriteLine(message);
                    result = 1;
                    break;
                }
                foreach (var p in points)
                    dots.Add(new Dot { line = i + 1, x = p[0] + ox, y = p[1] + oy, size = size });
            }

            switch (args[0])
            {
                case "bmp": write_bitmap(args[2], dots); break;
                case "ps": write_postscript(args[2], dots); break;
                default: write_list(args[2], dots); break;
            }
            return result;
        }

        // 円・楕円の上下左右の4点
        static void extremes(List<double[]> points, double x, double y, double rx, double ry)
        {
            points.Add(new double[] { x + rx, y });
            points.Add(new double[] { x, y + ry });
            points.Add(new double[] { x - rx, y });
            points.Add(new double[] { x, y - ry });
        }

        // 数値。BPLOT_BUILDERが移動量を書き足した 3+0.5 や 18.5+-0.3 のような和も読む
        static double num(string s)
        {
            var m = Regex.Match(s, @"^([-+]?[0-9.]+)(([-+])([-+]?[0-9.]+))*$");
            if (!m.Success)
                throw new FormatException(s);
            double v = double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            for (int i = 0; i < m.Groups[3].Captures.Count; i++)
            {
                double d = double.Parse(m.Groups[4].Captures[i].Value, CultureInfo.InvariantCulture);
                v += m.Groups[3].Captures[i].Value == "-" ? -d : d;
            }
            return v;
        }

        // 点の一覧: 1行に1点 "<行番号> <x> <y> <大きさ>"
        static void write_list(string path, List<Dot> dots)
        {
            var sb = new StringBuilder();
            foreach (var d in dots)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", d.line, d.x, d.y, d.size));
            File.WriteAllText(path, sb.ToString());
        }

        // A4の紙面に点ごとに塗りつぶした円を描くPostscript
        static void write_postscript(string path, List<Dot> dots)
        {
            var sb = new StringBuilder("%!PS-Adobe-3.0\n%%BoundingBox: 0 0 595 842\n");
            foreach (var d in dots)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "newpath {0:f2} {1:f2} {2} 0 360 arc fill",
                    d.x / 2.54 * 72, d.y / 2.54 * 72, (d.size + 1) * 0.5));
            sb.Append("showpage\n");
            File.WriteAllText(path, sb.ToString());
        }

        // 編集画面と同じ配置の 596x842 の24bitビットマップ。黒地に白い点
        static void write_bitmap(string path, List<Dot> dots)
        {
            const int W = 596, H = 842, ROW = W * 3;
            var pixels = new byte[ROW * H];
            foreach (var d in dots)
            {
                double cx = 4 + d.x / 20.7 * 588, cy = 66 + (25.06 - d.y) / 25.06 * 710;
                int r = d.size + 1;
                for (int y = (int)cy - r; y <= (int)cy + r; y++)
                    for (int x = (int)cx - r; x <= (int)cx + r; x++)
                        if (x >= 0 && x < W && y >= 0 && y < H && (x - cx) * (x - cx) + (y - cy) * (y - cy) <= r * r)
                            for (int c = 0; c < 3; c++)
                                pixels[(H - 1 - y) * ROW + x * 3 + c] = 255;
            }
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write((byte)'B'); w.Write((byte)'M');
                w.Write(54 + pixels.Length); w.Write(0); w.Write(54);
                w.Write(40); w.Write(W); w.Write(H); w.Write((short)1); w.Write((short)24);
                w.Write(0); w.Write(pixels.Length); w.Write(2835); w.Write(2835); w.Write(0); w.Write(0);
                w.Write(pixels);
            }
        }
    }
}
