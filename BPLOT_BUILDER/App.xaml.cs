/*
 * Declares the WPF application class, which has no code of its own, and a struct holding a
 * process's exit code and captured output and error text.
 */
using System.Windows;

namespace BPLOT_BUILDER
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
	
	internal struct ProcessState {
        public int ExitCode { get; internal set; }
        public string StandardOut { get; internal set; }
        public string StandardError { get; internal set; }
    }
}
