/*
 * Builds a dropdown entirely in code: a ToggleButton showing a down arrow, with a Popup placed
 * beneath it. The popup holds an ItemsControl that draws ItemsSource through ItemTemplate and
 * scrolls once the list passes 300 pixels. The popup's IsOpen is bound two-way to the button's
 * IsChecked, so the button opens and closes it. Because StaysOpen is false, a click outside closes
 * the popup and unchecks the button. Code can close the popup with ClosePopup.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace patientcount.Controls
{
    /// <summary>
    /// A small button that opens a popup list of its items, each drawn with ItemTemplate.
    /// </summary>
    public class DropdownMenu : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(DropdownMenu));
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(DropdownMenu));
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        readonly ToggleButton button = new ToggleButton { Content = "▾", Width = 20, Focusable = false };

        public DropdownMenu()
        {
            var list = new ItemsControl();
            // The list binds to this control's own properties instead of taking a copy, so a later
            // change to ItemsSource or ItemTemplate reaches the popup.
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { Source = this });
            list.SetBinding(ItemsControl.ItemTemplateProperty, new Binding(nameof(ItemTemplate)) { Source = this });
            var popup = new Popup
            {
                PlacementTarget = button,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = new Border
                {
                    Background = Brushes.White,
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new Thickness(1),
                    Child = new ScrollViewer { MaxHeight = 300, Content = list }
                }
            };
            // Two-way, so that when the popup shuts itself on an outside click, IsChecked goes
            // back to false and the next click on the button opens it again.
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = button, Mode = BindingMode.TwoWay });
            var panel = new Grid();
            panel.Children.Add(button);
            panel.Children.Add(popup);
            Content = panel;
        }

        public void ClosePopup()
        {
            // Unchecking the button closes the popup through the two-way IsOpen binding.
            button.IsChecked = false;
        }
    }
}
