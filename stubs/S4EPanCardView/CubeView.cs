// Stand-in for S4EPanCardView: CubeView shows the template of the item at SelectedIndex (no cube
// animation); TabsControl only keeps its settings.
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace PanCardView
{
    public class CubeView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CubeView), propertyChanged: Mostrar);
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CubeView), 0, BindingMode.TwoWay, propertyChanged: Mostrar);
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CubeView), propertyChanged: Mostrar);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        /// <summary>
        /// Rebuilds Content from the template whenever ItemsSource, SelectedIndex or ItemTemplate
        /// changes, with no swipe gesture. The index therefore changes only when set from code or a
        /// binding, unlike the library, whose cards the user can swipe.
        /// </summary>
        private static void Mostrar(BindableObject bindable, object antigo, object novo)
        {
            var cube = (CubeView)bindable;
            var item = cube.ItemsSource?.Cast<object>().ElementAtOrDefault(cube.SelectedIndex);
            if (item == null || cube.ItemTemplate == null)
            {
                cube.Content = null;
                return;
            }
            var view = (View)cube.ItemTemplate.CreateContent();
            view.BindingContext = item;
            cube.Content = view;
        }
    }
}

namespace PanCardView.Controls
{
    public class TabsControl : ContentView
    {
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(TabsControl));
        public static readonly BindableProperty StripeColorProperty =
            BindableProperty.Create(nameof(StripeColor), typeof(Color), typeof(TabsControl), Color.Default);
        public static readonly BindableProperty ToFadeDurationProperty =
            BindableProperty.Create(nameof(ToFadeDuration), typeof(int), typeof(TabsControl), 0);

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public Color StripeColor { get => (Color)GetValue(StripeColorProperty); set => SetValue(StripeColorProperty, value); }
        public int ToFadeDuration { get => (int)GetValue(ToFadeDurationProperty); set => SetValue(ToFadeDurationProperty, value); }
    }
}
