// Stand-in for Fluent.Ribbon's DropDownButton: a button showing Icon and Header that drops down a popup
// listing its Items; the popup closes when a menu item is clicked, a colour is picked or a gallery item is
// chosen, and closing it closes the submenus of its menu items.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Items")]
    public class DropDownButton : ItemsControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(DropDownButton), new PropertyMetadata(null));

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            nameof(Icon), typeof(object), typeof(DropDownButton), new PropertyMetadata(null));

        private Popup _popup;

        static DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(typeof(DropDownButton)));
            FocusableProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(false));
        }

        public DropDownButton()
        {
            AddHandler(System.Windows.Controls.MenuItem.ClickEvent, new RoutedEventHandler(CloseDropDown));
            AddHandler(ColorGallery.SelectedColorChangedEvent, new RoutedEventHandler(CloseDropDown));
            AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(CloseDropDown));
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public object Icon
        {
            get => GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        // The template provides PART_Button (opens the popup) and PART_Popup (holds the ItemsPresenter).
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _popup = GetTemplateChild("PART_Popup") as Popup;
            if (GetTemplateChild("PART_Button") is ButtonBase button && _popup != null)
            {
                button.Click += (s, e) => _popup.IsOpen = true;
                // While open the button ignores the mouse, so the click that closes the popup cannot reopen it.
                _popup.Opened += (s, e) => button.IsHitTestVisible = false;
                _popup.Closed += (s, e) =>
                {
                    button.IsHitTestVisible = true;
                    CloseSubmenus();
                };
            }
        }

        private void CloseDropDown(object sender, RoutedEventArgs e)
        {
            if (_popup != null) _popup.IsOpen = false;
        }

        internal void CloseSubmenus()
        {
            foreach (var item in Items)
                if (item is System.Windows.Controls.MenuItem menuItem) menuItem.IsSubmenuOpen = false;
        }
    }
}
