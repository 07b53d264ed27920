/*
 * Builds the item template that shows one Anwender: an outer grid splits the width 2:1 and puts a
 * details grid in its left column, holding first name, name and rights in one row with a separator
 * line beneath.
 */
using Microsoft.Maui.Controls.Shapes;
using WettkampfVereinAPP.Models;

namespace WettkampfVereinAPP.Views;

public partial class MainPage : ContentPage
{
    private DataTemplate LoadDataTemplate()
    {
        // The factory runs once for each displayed item, so every item gets its own controls; the
        // "Auflistung" style is fetched from the page's Resources at that moment.
        return new DataTemplate(() =>
        {
            // Star weights 2 and 1 split the width, e.g. 300 units become 200 for the details and
            // 100 left empty.
            Grid gridAnwender = new Grid
            {
                Padding = 2,
                Style = (Style)Resources["Auflistung"],
                RowDefinitions =
                        {
                            new RowDefinition { Height = GridLength.Auto },
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                            new ColumnDefinition { Width = GridLength.Star }
                        }
            };

            // Row 0 holds the labels and row 1 the line; the Star third column takes the remaining
            // width for the rights label.
            Grid gridAnwenderDaten = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                }
            };

            //-------------Layout oben ------------
            Label vorname = new Label
            {
                Margin = new Thickness(0, 0, 0, 0)
            };
            // Bindings resolve against the item's BindingContext, so items must expose these
            // properties.
            vorname.SetBinding(Label.TextProperty, nameof(Anwender.Vorname));
            gridAnwenderDaten.Add(vorname, 0, 0);

            Label name = new Label
            {
                Margin = new Thickness(10, 0, 0, 0)
            };
            name.SetBinding(Label.TextProperty, nameof(Anwender.Name));
            gridAnwenderDaten.Add(name, 1, 0);

            Label rechte = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            rechte.SetBinding(Label.TextProperty, nameof(Anwender.Rechte_string));
            gridAnwenderDaten.Add(rechte, 2, 0);

            // Drawn 4 units down its row with a fixed 500-unit length.
            Line trennlinie = new Line
            {
                X1 = 0,
                Y1 = 4,
                X2 = 500,
                Y2 = 4
            };
            // Spanning all three columns runs the line under every label.
            Grid.SetColumnSpan(trennlinie, 3);
            gridAnwenderDaten.Add(trennlinie, 0, 1);

            gridAnwender.Add(gridAnwenderDaten, 0, 0);

            return gridAnwender;
        });
    }
}
