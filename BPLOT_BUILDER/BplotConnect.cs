using System;
using System.Diagnostics;
using System.IO;
using BPLOT_BUILDER.Properties;

namespace BPLOT_BUILDER
{
    /// <summary>
    /// BPLOT.exe を起動して、BPLOTファイルから各種のファイルを作る
    /// </summary>
    static class BplotConnect
    {
        /// <summary>BPLOTが起動できなかったときの終了コード(負にして返す)</summary>
        public const int EXITCODE_BPLOT_FAILD = 99;

        //プレビュー用のビットマップ(.bmp)
        public static ProcessState create_bitmap_file(string bplot_path)
        {
            // BPLOT writes the preview next to the input, e.g. ~a.BPL gives ~a.bmp.
            return run_bplot("bmp", bplot_path, Path.ChangeExtension(bplot_path, ".bmp"));
        }

        //Postscript(.ps)
        public static ProcessState create_postscript_file(string bplot_path)
        {
            return run_bplot("ps", bplot_path, Path.ChangeExtension(bplot_path, ".ps"));
        }

        //EdelPaper(出力先はPostscriptと同じ.ps)
        public static ProcessState create_edel_file(string bplot_path)
        {
            // This mode writes to the same .ps path as create_postscript_file, so each run
            // replaces the other's output.
            return run_bplot("edl", bplot_path, Path.ChangeExtension(bplot_path, ".ps"));
        }

        //プロッタへ送る点の一覧(.out)
        public static ProcessState create_out_file(string bplot_path)
        {
            return run_bplot("out", bplot_path, Path.ChangeExtension(bplot_path, ".out"));
        }

        //BPLOT <mode> "<bplot_path>" "<output file>" を実行して、終わるまで待つ
        private static ProcessState run_bplot(string mode, string bplot_path, string out_path)
        {
            var state = new ProcessState();
            var info = new ProcessStartInfo(Settings.Default.BPLOT_PATH, $"{mode} \"{bplot_path}\" \"{out_path}\"");
            // The full path is resolved first so that a relative bplot_path still gives a folder
            // to run in.
            info.WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(bplot_path));
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            try
            {
                using (var process = Process.Start(info))
                {
                    // Stderr is read in the background while stdout is drained. Reading the two
                    // pipes one after the other could block if BPLOT fills the stderr pipe first.
                    var error = process.StandardError.ReadToEndAsync();
                    state.StandardOut = process.StandardOutput.ReadToEnd();
                    state.StandardError = error.Result;
                    process.WaitForExit();
                    state.ExitCode = process.ExitCode;
                }
            }
            catch (Exception e)
            {
                // A negative code means BPLOT never ran. The exception message stands in for
                // stderr.
                state.ExitCode = -EXITCODE_BPLOT_FAILD;
                state.StandardError = e.Message;
            }
            return state;
        }
    }
}
