using System;
using System.IO;
using BPLOT_BUILDER.Properties;
using Xunit;

namespace BPLOT_BUILDER.Tests
{
    public class BplotConnectTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own random temp folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public BplotConnectTests()
        {
            Directory.CreateDirectory(dir);
            Settings.Default.BPLOT_PATH = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BPLOT.exe");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
            // Settings.Default is shared, so the path is reset here; otherwise a test that changes
            // it would affect later tests.
            Settings.Default.BPLOT_PATH = "BPLOT.exe";
        }

        private string write(string text)
        {
            // Every call writes the same file name, so a test works with one BPLOT file.
            var path = Path.Combine(dir, "test.BPL");
            File.WriteAllText(path, text);
            return path;
        }

        // BPLOTは点の一覧(.out)をBPLOTファイルの横に書く
        [Fact]
        public void create_out_file_writes_dots_beside_the_file()
        {
            var path = write("dot 1\r\nline 1 2 3+0.5 4 0.4\r\norigin 1 1 1 1\r\nbox 5 5-0.5 1 1 0.4\r\ncline 2.2\r\n1 1\r\n2 2\r\n9999 0\r\n");
            var state = BplotConnect.create_out_file(path);
            Assert.Equal(0, state.ExitCode);
            Assert.Equal(new[] { "2 1 2 1", "2 3.5 4 1", "4 5 4.5 1", "4 7 4.5 1", "4 7 6.5 1", "4 5 6.5 1", "6 2 2 1", "7 3 3 1" },
                File.ReadAllLines(Path.ChangeExtension(path, ".out")));
        }

        // プレビュー・Postscript・EdelPaper の各出力は、それを読む側が開くファイルに書かれる
        [Fact]
        public void each_mode_writes_the_file_its_reader_opens()
        {
            var path = write("dot 2\r\nplot 10 12\r\n");
            Assert.Equal(0, BplotConnect.create_bitmap_file(path).ExitCode);
            // A 54-byte header plus 3 bytes per pixel; 596*3 is a multiple of 4, so the rows need
            // no padding.
            Assert.Equal(596 * 842 * 3 + 54, new FileInfo(Path.ChangeExtension(path, ".bmp")).Length);
            Assert.Equal(0, BplotConnect.create_postscript_file(path).ExitCode);
            Assert.StartsWith("%!PS", File.ReadAllText(Path.ChangeExtension(path, ".ps")));
            Assert.Equal(0, BplotConnect.create_edel_file(path).ExitCode);
            // The EdelPaper output goes to the .ps path, replacing the Postscript file; it holds
            // the dot list "line x y size".
            Assert.Equal("2 10 12 2", File.ReadAllText(Path.ChangeExtension(path, ".ps")).Trim());
        }

        // 読めない行でBPLOTが止まると、その行がStandardErrorに入る
        [Fact]
        public void unreadable_line_fails_with_message()
        {
            var path = write("plot 1 1\r\ncircle 3 x 1 0 360 0.4\r\n");
            var state = BplotConnect.create_postscript_file(path);
            Assert.NotEqual(0, state.ExitCode);
            Assert.Contains("line 2: circle 3 x 1 0 360 0.4", state.StandardError);
        }

        // BPLOTが起動できないときは -EXITCODE_BPLOT_FAILD
        [Fact]
        public void missing_program_returns_minus_99()
        {
            Settings.Default.BPLOT_PATH = Path.Combine(dir, "no_such_BPLOT.exe");
            var state = BplotConnect.create_bitmap_file(write("plot 1 1\r\n"));
            Assert.Equal(-BplotConnect.EXITCODE_BPLOT_FAILD, state.ExitCode);
            Assert.NotEmpty(state.StandardError);
        }
    }
}
