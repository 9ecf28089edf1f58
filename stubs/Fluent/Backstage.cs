// Stand-in for Fluent.Ribbon's Backstage: shows as a "File" toggle in the Ribbon; while IsOpen its Content
// covers the whole window (an adorner on the window's adorner layer) with a Back button that closes it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Fluent
{
    public class Backstage : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(Backstage),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));

        private Overlay _overlay;
        private AdornerLayer _layer;

        static Backstage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(typeof(Backstage)));
            FocusableProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(false));
        }

        public Backstage()
        {
            // IsOpen may be set before the window is shown; the overlay appears once loaded.
            Loaded += (s, e) => UpdateOverlay();
        }

        public event DependencyPropertyChangedEventHandler IsOpenChanged;

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var backstage = (Backstage)d;
            backstage.UpdateOverlay();
            backstage.IsOpenChanged?.Invoke(backstage, e);
        }

        private void UpdateOverlay()
        {
            if (IsOpen && _layer == null)
            {
                if (Window.GetWindow(this)?.Content is not UIElement root) return;
                var layer = AdornerLayer.GetAdornerLayer(root);
                if (layer == null) return;
                if (_overlay == null || _overlay.AdornedElement != root) _overlay = new Overlay(root, this);
                _layer = layer;
                _layer.Add(_overlay);
            }
            else if (!IsOpen && _layer != null)
            {
                _layer.Remove(_overlay);
                _layer = null;
            }
        }

        // Full-window host for the Backstage's content.
        private sealed class Overlay : Adorner
        {
            private readonly DockPanel _root = new DockPanel { Background = Brushes.White };

            public Overlay(UIElement adornedElement, Backstage owner) : base(adornedElement)
            {
                var back = new System.Windows.Controls.Button
                {
                    Content = "\u2190 Back",
                    Margin = new Thickness(4),
                    Padding = new Thickness(8, 2, 8, 2),
                    HorizontalAlignment = HorizontalAlignment.Left
                };
                back.Click += (s, e) => owner.IsOpen = false;
                DockPanel.SetDock(back, Dock.Top);

                // A ContentPresenter shows the content without taking it from the Backstage's logical tree.
                var presenter = new ContentPresenter();
                presenter.SetBinding(ContentPresenter.ContentProperty, new Binding("Content") { Source = owner });

                _root.Children.Add(back);
                _root.Children.Add(presenter);
                AddVisualChild(_root);
            }

            protected override int VisualChildrenCount => 1;

            protected override Visual GetVisualChild(int index) => _root;

            protected override Size MeasureOverride(Size constraint)
            {
                _root.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                _root.Arrange(new Rect(finalSize));
                return finalSize;
            }
        }
    }
}
