/*
 * Build runs on every change of the items, the template, the column count or the height mode, and
 * on every CollectionChanged from an observable source. It throws away all cells and all row and
 * column definitions and creates them anew. Each change therefore costs a full rebuild, and views
 * made by the template never survive one. The view listens only to the source it currently shows,
 * because the handler moves from the old source to the new one whenever ItemsSource changes.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Xtension.UX
{
    /// <summary>
    /// Lays the items out in ColumnCount columns, row after row, each shown through ItemTemplate
    /// (a ViewCell) with the item as its binding context. The rows are as high as their items when
    /// ItemHeightAuto is set, else they share the height equally.
    /// </summary>
    public class GridOptionsView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(GridOptionsView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(GridOptionsView), null, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ColumnCountProperty = BindableProperty.Create(
            nameof(ColumnCount), typeof(int), typeof(GridOptionsView), 1, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ItemHeightAutoProperty = BindableProperty.Create(
            nameof(ItemHeightAuto), typeof(bool), typeof(GridOptionsView), false, propertyChanged: OnLayoutChanged);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int ColumnCount
        {
            get => (int)GetValue(ColumnCountProperty);
            set => SetValue(ColumnCountProperty, value);
        }

        public bool ItemHeightAuto
        {
            get => (bool)GetValue(ItemHeightAutoProperty);
            set => SetValue(ItemHeightAutoProperty, value);
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GridOptionsView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                // Without unhooking, a source that is no longer shown would keep rebuilding this
                // view and keep it referenced through the handler.
                oldItems.CollectionChanged -= view.OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += view.OnCollectionChanged;
            }
            view.Build();
        }

        private static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((GridOptionsView)bindable).Build();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Build();

        // Recreates the cells from the items; runs whenever the items, the template or the shape change.
        private void Build()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            // Clearing comes first, so a null source or template leaves the grid empty rather than
            // showing the old cells.
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            // A ColumnCount of zero or less is treated as 1.
            var columns = System.Math.Max(1, ColumnCount);
            for (var column = 0; column < columns; column++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            var index = 0;
            foreach (var item in ItemsSource)
            {
                // A row is added at the start of every run of columns items. With 7 items and 3
                // columns, rows start at items 0, 3 and 6, and item 5 sits in column 2 of row 1.
                if (index % columns == 0)
                {
                    RowDefinitions.Add(new RowDefinition { Height = ItemHeightAuto ? GridLength.Auto : GridLength.Star });
                }

                var content = ItemTemplate.CreateContent();
                // The template may produce a ViewCell, whose View is used, or a View itself; any
                // other content fails the cast.
                var cell = (View)(content is ViewCell viewCell ? viewCell.View : content);
                // The binding context is set here, so each cell binds to its own item.
                cell.BindingContext = item;
                Children.Add(cell, index % columns, index / columns);
                index++;
            }
        }
    }
}
