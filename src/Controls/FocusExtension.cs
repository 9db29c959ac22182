using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace patientcount.Controls
{
    /// <summary>
    /// Moves keyboard focus to its element each time the bound value changes. The view models
    /// toggle a bool (IsItemFocused and the like) to ask for focus.
    /// </summary>
    public static class FocusExtension
    {
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached(
            "IsFocused", typeof(bool), typeof(FocusExtension), new PropertyMetadata(false, OnIsFocusedChanged));

        public static bool GetIsFocused(DependencyObject element) => (bool)element.GetValue(IsFocusedProperty);
        public static void SetIsFocused(DependencyObject element, bool value) => element.SetValue(IsFocusedProperty, value);

        static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Deferred so that a window that is still loading has its element ready.
            if (d is UIElement element)
                element.Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Action(() =>
                {
                    element.Focus();
                    Keyboard.Focus(element);
                }));
        }
    }
}
