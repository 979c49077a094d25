/*
 * A multi-binding converter that shows a control only when exactly one item is selected across the
 * elements in values[0] and the figures in values[1]. The control is hidden if either value is
 * missing or of another type. Conversion runs one way only.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace BPLOT_BUILDER {
    public class SelectedItemClassConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            ObservableCollection<Element> els = values[0] as ObservableCollection<Element>;
            ObservableCollection<Figure> figs = values[1] as ObservableCollection<Figure>;
            if (els == null || figs == null) {
                return Visibility.Hidden;
            }
            return els.Where(e => e.selected).Count() + figs.Where(f => f.selected).Count() == 1 ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
