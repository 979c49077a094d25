/*
 * Supplies the data behind the settings window. FontFamilyToNameConverter shows a font family
 * under its name for the binding culture, and SettingModel offers the system font families and a
 * fixed size list. The model loads saved settings when constructed; Setting's Save command writes
 * font and font_size back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Globalization;

using BPLOT_BUILDER.Properties;

namespace BPLOT_BUILDER {

    public class FontFamilyToNameConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            FontFamily family = value as FontFamily;
            XmlLanguage currentLang = XmlLanguage.GetLanguage(culture.IetfLanguageTag);
            // When no name matches, FirstOrDefault yields a default pair whose Value is null, so
            // ?? falls back to the family's Source name.
            return family.FamilyNames.FirstOrDefault(o => o.Key == currentLang).Value ?? family.Source;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }

    class SettingModel {
        public int[] font_size_array = { 6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22 };
        public List<int> font_size_list { get; set; }
        private XmlLanguage currentLang = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

        public IEnumerable<FontFamily> FontList { get; set; }
        public FontFamily font { get; set; }
        public int font_size { get; set; }

        public SettingModel() {
            font_size_list = this.font_size_array.ToList();
            this.FontList = System.Windows.Media.Fonts.SystemFontFamilies;
            this.font_size = Settings.Default.FONT_SIZE;
            this.font = new FontFamily(Settings.Default.FONT);
        }
    }
}
