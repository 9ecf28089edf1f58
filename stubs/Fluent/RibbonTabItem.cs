// Stand-in for Fluent.Ribbon's RibbonTabItem: a tab header in the Ribbon's tab row; while selected, the
// Ribbon shows its Groups below the tab row. Clicking the header selects it. A tab of a contextual Group
// shows the group's caption colour above its header.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Groups")]
    public class RibbonTabItem : Control
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(RibbonTabItem), new PropertyMetadata(null));

        public static readonly DependencyProperty GroupProperty = DependencyProperty.Register(
            nameof(Group), typeof(RibbonContextualTabGroup), typeof(RibbonTabItem), new PropertyMetadata(null));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            nameof(IsSelected), typeof(bool), typeof(RibbonTabItem),
            new PropertyMetadata(false, OnIsSelectedChanged));

        static RibbonTabItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonTabItem), new FrameworkPropertyMetadata(typeof(RibbonTabItem)));
            FocusableProperty.OverrideMetadata(typeof(RibbonTabItem), new FrameworkPropertyMetadata(false));
        }

        public RibbonTabItem()
        {
            Groups.CollectionChanged += OnGroupsChanged;
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public RibbonContextualTabGroup Group
        {
            get => (RibbonContextualTabGroup)GetValue(GroupProperty);
            set => SetValue(GroupProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public ObservableCollection<RibbonGroupBox> Groups { get; } = new ObservableCollection<RibbonGroupBox>();

        protected override IEnumerator LogicalChildren => Groups.GetEnumerator();

        private void OnGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (var group in e.OldItems) RemoveLogicalChild(group);
            if (e.NewItems != null)
                foreach (var group in e.NewItems) AddLogicalChild(group);
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tab = (RibbonTabItem)d;
            (tab.Parent as Ribbon)?.OnTabIsSelectedChanged(tab);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            IsSelected = true;
            e.Handled = true;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty)
                (Parent as Ribbon)?.OnTabVisibilityChanged(this);
        }
    }
}
