/*
 * Builds the competition list page. The page gets its view model and a sport-competition flag when
 * it is constructed. Each time the page appears, it inverts the SeiteNeuLaden checkbox and shows
 * or hides the sport-competition section according to that flag. A nested scope builds the item
 * template for one competition in code, as a six-row grid. The grid holds the name, dates, round
 * limits, active and visible checkboxes with sort arrows, a read-only info editor and a separator
 * line. Every value shown in the template comes from a binding to the item's properties, and its
 * styles are looked up by key in the application resources.
 */
using WettkampfVereinAPP.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Extensions.DependencyInjection;

namespace WettkampfVereinAPP.Views
{
    public partial class PageVerein : ContentPage
    {
        /// <summary>
        /// Set only by the constructor and read on every appearance, so the section's visibility
        /// stays fixed for the lifetime of this page instance.
        /// </summary>
        bool bSportBewerb = false;
        /// <summary>
        /// InitializeComponent creates the named elements, such as SeiteNeuLaden and
        /// ContentPageSportBewerb, that OnAppearing uses later. The view model is then set as the
        /// binding context for the whole page.
        /// </summary>
        public PageVerein(PageVereinViewModel _ViewModel, bool _bSportBewerb)
        {
            InitializeComponent();
            BindingContext = _ViewModel;
            bSportBewerb = _bSportBewerb;
        }

        protected override void OnAppearing()
        {
            // The toggle that follows does not depend on the checkbox's earlier state, so its
            // value changes on every appearance, including the first one.
            base.OnAppearing();
            // Seite neu laden: Liste, Rechte und Befehle
            SeiteNeuLaden.IsChecked = !SeiteNeuLaden.IsChecked;

            // The visibility is the inverse of the flag: a page built with true hides the
            // sport-competition section, and a page built with false shows it.
            if (bSportBewerb == false)
            {
                ContentPageSportBewerb.IsVisible = true;
            }
            else
            {
                ContentPageSportBewerb.IsVisible = false;
            }
        }

        private sealed partial class DataTemplateScope
        {
            /// <summary>
            /// Each call builds a new, independent element tree for one item. Rows 0 to 4 size to
            /// their content, and row 5 is a fixed 15 units high and holds only the separator line.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Grid gridWettbewerb = new Grid();
                gridWettbewerb.Style = FindStyle("Auflistung");
                gridWettbewerb.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
                gridWettbewerb.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
                gridWettbewerb.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
                gridWettbewerb.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
                gridWettbewerb.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
                gridWettbewerb.RowDefinitions.Add(new RowDefinition(new GridLength(15)));

                Label labelName = new Label();
                Grid.SetRow(labelName, 0);
                labelName.SetBinding(Label.TextProperty, new Binding("Name"));
                labelName.Style = FindStyle("Mittel");
                gridWettbewerb.Children.Add(labelName);

                // "{0:d}" renders each date in the current culture's short date pattern, so the
                // text varies with the device locale.
                HorizontalStackLayout stackDatum = new HorizontalStackLayout { Padding = new Thickness(0), Spacing = 3 };
                Grid.SetRow(stackDatum, 1);
                stackDatum.Children.Add(new Label { Text = "Start: " });
                Label labelStart = new Label();
                labelStart.SetBinding(Label.TextProperty, new Binding("Datum_startDate", stringFormat: "{0:d}"));
                stackDatum.Children.Add(labelStart);
                stackDatum.Children.Add(new Label { Text = "   Ende: " });
                Label labelEnde = new Label();
                labelEnde.SetBinding(Label.TextProperty, new Binding("Datum_endeDate", stringFormat: "{0:d}"));
                stackDatum.Children.Add(labelEnde);
                gridWettbewerb.Children.Add(stackDatum);

                // The round block uses four equal star columns and two rows of 20 units each. Row
                // 0 holds the header texts. Row 1 holds the bound values under Max, Min and
                // Wertung in columns 1 to 3, and its column 0 stays empty.
                Grid gridRunden = new Grid();
                Grid.SetRow(gridRunden, 2);
                gridRunden.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                gridRunden.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                gridRunden.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                gridRunden.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                gridRunden.RowDefinitions.Add(new RowDefinition(new GridLength(20)));
                gridRunden.RowDefinitions.Add(new RowDefinition(new GridLength(20)));

                Label labelRunden = new Label { Text = "Runden:" };
                Grid.SetRow(labelRunden, 0);
                Grid.SetColumn(labelRunden, 0);
                gridRunden.Children.Add(labelRunden);

                Label labelMax = new Label { Text = "Max" };
                Grid.SetRow(labelMax, 0);
                Grid.SetColumn(labelMax, 1);
                gridRunden.Children.Add(labelMax);

                Label labelMin = new Label { Text = "Min" };
                Grid.SetRow(labelMin, 0);
                Grid.SetColumn(labelMin, 2);
                gridRunden.Children.Add(labelMin);

                Label labelWertung = new Label { Text = "Wertung" };
                Grid.SetRow(labelWertung, 0);
                Grid.SetColumn(labelWertung, 3);
                gridRunden.Children.Add(labelWertung);

                Label labelRundenMax = new Label();
                Grid.SetRow(labelRundenMax, 1);
                Grid.SetColumn(labelRundenMax, 1);
                labelRundenMax.SetBinding(Label.TextProperty, new Binding("Runden_max"));
                // The negative top margin pulls each value label up toward its header inside the
                // fixed 20-unit row.
                labelRundenMax.Margin = new Thickness(0, -10, 0, 0);
                gridRunden.Children.Add(labelRundenMax);

                Label labelRundenMin = new Label();
                Grid.SetRow(labelRundenMin, 1);
                Grid.SetColumn(labelRundenMin, 2);
                labelRundenMin.SetBinding(Label.TextProperty, new Binding("Runden_min"));
                labelRundenMin.Margin = new Thickness(0, -10, 0, 0);
                gridRunden.Children.Add(labelRundenMin);

                Label labelRundenWertung = new Label();
                Grid.SetRow(labelRundenWertung, 1);
                Grid.SetColumn(labelRundenWertung, 3);
                labelRundenWertung.SetBinding(Label.TextProperty, new Binding("Runden_wertung"));
                labelRundenWertung.Margin = new Thickness(0, -10, 0, 0);
                gridRunden.Children.Add(labelRundenWertung);

                gridWettbewerb.Children.Add(gridRunden);

                // The negative margins in this row shift the labels, checkboxes and arrows upward.
                // On the checkboxes they also reduce the horizontal space each box takes up.
                HorizontalStackLayout stackStatus = new HorizontalStackLayout { Padding = new Thickness(0), Spacing = 3 };
                Grid.SetRow(stackStatus, 3);
                stackStatus.Children.Add(new Label { Text = "Aktiv:", Margin = new Thickness(0, -20, 0, 0) });
                CheckBox checkAktiv = new CheckBox();
                // TwoWay means ticking the box writes back to AktivBool on the item, and the same
                // applies to SichtbarBool below.
                checkAktiv.SetBinding(CheckBox.IsCheckedProperty, new Binding("AktivBool", BindingMode.TwoWay));
                checkAktiv.Margin = new Thickness(-10, -30, -10, 0);
                stackStatus.Children.Add(checkAktiv);
                stackStatus.Children.Add(new Label { Text = "Sichtbar:", Margin = new Thickness(40, -20, 0, 0) });
                CheckBox checkSichtbar = new CheckBox();
                checkSichtbar.SetBinding(CheckBox.IsCheckedProperty, new Binding("SichtbarBool", BindingMode.TwoWay));
                checkSichtbar.Margin = new Thickness(-10, -30, -10, 0);
                stackStatus.Children.Add(checkSichtbar);

                Image imageSortUp = new Image();
                // SetAppTheme switches the arrow image between the light and dark file whenever
                // the app theme changes.
                imageSortUp.SetAppTheme<ImageSource>(Image.SourceProperty, "pfeilhoch_hell.png", "pfeilhoch_dunkel.png");
                // The two arrows are bound to separate properties, RbSortUp and RbSortDown, so
                // which arrow shows, if either, depends entirely on the item's values.
                imageSortUp.SetBinding(VisualElement.IsVisibleProperty, new Binding("RbSortUp"));
                imageSortUp.MaximumHeightRequest = 15;
                imageSortUp.Margin = new Thickness(10, -30, -10, 0);
                stackStatus.Children.Add(imageSortUp);

                Image imageSortDown = new Image();
                imageSortDown.SetAppTheme<ImageSource>(Image.SourceProperty, "pfeilrunter_hell.png", "pfeilrunter_dunkel.png");
                imageSortDown.SetBinding(VisualElement.IsVisibleProperty, new Binding("RbSortDown"));
                imageSortDown.MaximumHeightRequest = 15;
                imageSortDown.Margin = new Thickness(10, -30, -10, 0);
                stackStatus.Children.Add(imageSortDown);

                gridWettbewerb.Children.Add(stackStatus);

                HorizontalStackLayout stackInfo = new HorizontalStackLayout { Padding = new Thickness(0), Spacing = 3 };
                Grid.SetRow(stackInfo, 4);
                stackInfo.Children.Add(new Label { Text = "Info: ", Margin = new Thickness(0, -5, 0, 0) });
                Editor editorInfo = new Editor();
                // Disabling the editor keeps the info text read-only. AutoSize makes the editor
                // grow as the bound text changes, while its width is capped at 150.
                editorInfo.SetBinding(Editor.TextProperty, new Binding("Info"));
                editorInfo.IsEnabled = false;
                editorInfo.Margin = new Thickness(0, -15, 0, 0);
                editorInfo.AutoSize = EditorAutoSizeOption.TextChanges;
                editorInfo.MaximumWidthRequest = 150;
                stackInfo.Children.Add(editorInfo);
                gridWettbewerb.Children.Add(stackInfo);

                // The line runs horizontally from x 4 to x 500 at y 4 inside the 15-unit row 5,
                // which marks the boundary between items.
                Line lineTrenner = new Line { X1 = 4, Y1 = 4, X2 = 500, Y2 = 4 };
                Grid.SetRow(lineTrenner, 5);
                Grid.SetColumn(lineTrenner, 0);
                Grid.SetColumnSpan(lineTrenner, 3);
                gridWettbewerb.Children.Add(lineTrenner);

                return gridWettbewerb;
            }

            /// <summary>
            /// Returns null when there is no current application, when the key is missing, or when
            /// the resource is not a Style. Assigning that null leaves the element without an
            /// explicit style.
            /// </summary>
            private static Style FindStyle(string key)
            {
                object style = null;
                Application.Current?.Resources.TryGetValue(key, out style);
                return style as Style;
            }
        }
    }
}
