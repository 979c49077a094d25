/*
 * Provides the code-behind for the print window: it creates a PRINT for the given output files and
 * makes it the DataContext, so the XAML's bindings read and set the port options on it. The button
 * sends the first output file to the selected port.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using BPLOT_BUILDER.Properties;
using BPLOT_BUILDER.ConcreateFigure;
using BPLOT_BUILDER.ConcreateElement;

namespace BPLOT_BUILDER
{
    /// <summary>
    /// print_dialog.xaml の相互作用ロジック
    /// </summary>
    public partial class PRINT_DIALOG : Window
    {
        private string[] out_files { get; set; }

        private PRINT print;


        public PRINT_DIALOG(params string[] out_files)
        {
            InitializeComponent();

            this.print = new PRINT(out_files);

            // Bindings resolve against PRINT, so a selection in the window sets selectedPort and
            // the index properties directly.
            DataContext = print;
        }
        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // When no port exists, print_out shows an error box instead of sending anything.
            print.print_out();
        }
    }
}
