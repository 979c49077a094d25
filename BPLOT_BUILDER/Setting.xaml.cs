/*
 * A settings window whose bindings read a SettingModel. Its Save command copies the chosen font
 * family's Source name and size into application settings and persists them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BPLOT_BUILDER.Properties;
using System.Windows.Markup;
using System.Threading;

namespace BPLOT_BUILDER {
    /// <summary>
    /// Interaction logic for Setting.xaml
    /// </summary>
    public partial class Setting : Window {
        SettingModel model = new SettingModel();
        public Setting() {
            InitializeComponent();
            // WPF elements default to en-US, so without this the binding culture, and the font
            // names FontFamilyToNameConverter shows, would not follow the thread culture.
            this.Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentCulture.Name);
            this.DataContext = model;
        }
        public static RoutedCommand Save = new RoutedCommand();
        public void Save_Excuted(object sender, ExecutedRoutedEventArgs e) {
            Settings.Default.FONT = model.font.Source;
            Settings.Default.FONT_SIZE = model.font_size;
            Settings.Default.Save();
        }
        public static RoutedCommand registFile = new RoutedCommand();
        public void registFile_Excuted(object sender, ExecutedRoutedEventArgs e) {

        }
    }
}
