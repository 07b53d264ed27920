/*
 * Builds the page's XAML and binds it to the view model passed in.
 */
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Views;

public partial class PageDoku : ContentPage
{
    public PageDoku(PageDokuViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
