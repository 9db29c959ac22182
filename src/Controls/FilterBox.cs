using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace patientcount.Controls
{
    /// <summary>
    /// A search box over a list of filter items. As the user types it lists the items whose
    /// filter(text) is true; Enter picks the item whose enter(text) is true (a code typed in full
    /// or scanned), and Enter or a double click in the list picks the item chosen there. The pick
    /// is SelectedItem.
    /// </summary>
    public class FilterBox : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(FilterBox));
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(FilterBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((FilterBox)d).ShowSelected()));
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        readonly TextBox text = new TextBox();
        readonly ListBox list = new ListBox { MaxHeight = 300 };
        readonly Popup popup;
        bool showing;

        public FilterBox()
        {
            popup = new Popup { PlacementTarget = text, Placement = PlacementMode.Bottom, StaysOpen = false, Child = list };
            text.TextChanged += (s, e) => Search();
            text.PreviewKeyDown += Text_PreviewKeyDown;
            list.PreviewKeyDown += (s, e) => { if (e.Key == Key.Enter) { Pick(list.SelectedItem); e.Handled = true; } };
            list.MouseDoubleClick += (s, e) => Pick(list.SelectedItem);
            var panel = new Grid();
            panel.Children.Add(text);
            panel.Children.Add(popup);
            Content = panel;
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this) text.Focus();
        }

        void Search()
        {
            if (showing) return;
            var items = ItemsSource?.OfType<filter>().Where(x => x.filter(text.Text)).ToList();
            list.ItemsSource = items;
            popup.IsOpen = !string.IsNullOrWhiteSpace(text.Text) && items != null && items.Count > 0;
        }

        void Text_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Pick(ItemsSource?.OfType<filter>().FirstOrDefault(x => x.enter(text.Text)));
                e.Handled = true;
            }
            else if (e.Key == Key.Down && popup.IsOpen)
            {
                list.SelectedIndex = 0;
                (list.ItemContainerGenerator.ContainerFromIndex(0) as UIElement)?.Focus();
                e.Handled = true;
            }
        }

        void Pick(object item)
        {
            if (item == null) return;
            popup.IsOpen = false;
            SelectedItem = item;
        }

        // The box shows the picked item, and is emptied when the pick is cleared.
        void ShowSelected()
        {
            showing = true;
            text.Text = SelectedItem?.ToString() ?? "";
            showing = false;
        }
    }
}
