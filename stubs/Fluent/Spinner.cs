// Stand-in for Fluent.Ribbon's Spinner: Header, a text box showing Value in Format, and up/down buttons that
// step by Increment; Value is kept within [Minimum, Maximum] and each change raises the routed ValueChanged.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Value")]
    public class Spinner : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double), typeof(Spinner),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceToRange));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(double), typeof(Spinner), new PropertyMetadata(0.0, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(double), typeof(Spinner),
            new PropertyMetadata(double.MaxValue, OnRangeChanged, CoerceMaximum));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            nameof(Increment), typeof(double), typeof(Spinner), new PropertyMetadata(1.0));

        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            nameof(Format), typeof(string), typeof(Spinner),
            new PropertyMetadata("0.##", (d, e) => ((Spinner)d).UpdateText()));

        public static readonly DependencyProperty InputWidthProperty = DependencyProperty.Register(
            nameof(InputWidth), typeof(double), typeof(Spinner), new PropertyMetadata(50.0));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(Spinner), new PropertyMetadata(null));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(Spinner));

        private TextBox _textBox;
        private bool _updatingText;   // text is being written from Value
        private bool _valueFromText;  // Value is being written from the text

        static Spinner()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Spinner), new FrameworkPropertyMetadata(typeof(Spinner)));
            FocusableProperty.OverrideMetadata(typeof(Spinner), new FrameworkPropertyMetadata(false));
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double Increment
        {
            get => (double)GetValue(IncrementProperty);
            set => SetValue(IncrementProperty, value);
        }

        public string Format
        {
            get => (string)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        public double InputWidth
        {
            get => (double)GetValue(InputWidthProperty);
            set => SetValue(InputWidthProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        // The template provides PART_TextBox, PART_ButtonUp and PART_ButtonDown.
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _textBox = GetTemplateChild("PART_TextBox") as TextBox;
            if (_textBox != null)
            {
                _textBox.TextChanged += OnTextChanged;
                _textBox.LostKeyboardFocus += (s, e) => UpdateText();
                _textBox.PreviewKeyDown += OnTextBoxPreviewKeyDown;
            }
            if (GetTemplateChild("PART_ButtonUp") is ButtonBase up) up.Click += (s, e) => Step(1);
            if (GetTemplateChild("PART_ButtonDown") is ButtonBase down) down.Click += (s, e) => Step(-1);
            UpdateText();
        }

        private static object CoerceToRange(DependencyObject d, object value)
        {
            var spinner = (Spinner)d;
            return Math.Max(spinner.Minimum, Math.Min(spinner.Maximum, (double)value));
        }

        private static object CoerceMaximum(DependencyObject d, object value) =>
            Math.Max(((Spinner)d).Minimum, (double)value);

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var spinner = (Spinner)d;
            spinner.CoerceValue(MaximumProperty);
            spinner.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var spinner = (Spinner)d;
            // While the user types, the text is left alone; it is reformatted on Enter or focus loss.
            if (!spinner._valueFromText) spinner.UpdateText();
            spinner.RaiseEvent(new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue, ValueChangedEvent));
        }

        private void UpdateText()
        {
            if (_textBox == null) return;
            _updatingText = true;
            _textBox.Text = Value.ToString(Format, CultureInfo.CurrentCulture);
            _updatingText = false;
        }

        // Every parsable edit updates Value at once, so code reading Value always sees what is typed.
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_updatingText) return;
            if (!double.TryParse(_textBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out var value)) return;
            _valueFromText = true;
            SetCurrentValue(ValueProperty, value);
            _valueFromText = false;
        }

        private void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    Step(1);
                    e.Handled = true;
                    break;
                case Key.Down:
                    Step(-1);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    UpdateText();
                    break;
            }
        }

        // Rounding drops binary noise such as 8.510000000000002 after repeated 0.01 steps.
        private void Step(int direction) =>
            SetCurrentValue(ValueProperty, Math.Round(Value + direction * Increment, 10));
    }
}
