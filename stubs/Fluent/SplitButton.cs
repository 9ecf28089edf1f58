// Stand-in for Fluent.Ribbon's SplitButton: a DropDownButton whose main part is a separate button that
// executes Command (enabled only while IsButtonEnabled) and whose arrow part drops down the Items.
using System.Windows;
using System.Windows.Input;

namespace Fluent
{
    public class SplitButton : DropDownButton
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            nameof(Command), typeof(ICommand), typeof(SplitButton), new PropertyMetadata(null));

        public static readonly DependencyProperty IsButtonEnabledProperty = DependencyProperty.Register(
            nameof(IsButtonEnabled), typeof(bool), typeof(SplitButton), new PropertyMetadata(true));

        static SplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool IsButtonEnabled
        {
            get => (bool)GetValue(IsButtonEnabledProperty);
            set => SetValue(IsButtonEnabledProperty, value);
        }
    }
}
