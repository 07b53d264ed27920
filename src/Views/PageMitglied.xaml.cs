using CommunityToolkit.Maui.Layouts;
using CommunityToolkit.Maui.Views;
using WettkampfVereinAPP.ViewModels;
using WettkampfVereinAPP.Models;

namespace WettkampfVereinAPP.Views;

public partial class PageMitglied : ContentPage
{
    public PageMitglied()
    {
        InitializeComponent();
    }

    #region ButtonSchließenUnterhalbDesToolbars

    void ButtonPageSchliessen_Clicked(System.Object sender, System.EventArgs e)
    {
        // Closes this page: pops a modal if more than one is stacked, otherwise pops the
        // navigation stack.
        if (Navigation.ModalStack.Count > 1)
            Navigation.PopModalAsync();
        else
            Navigation.PopAsync();
    }
    #endregion

    /// <summary>
    /// Selection changes reach the view model here; it assumes the page's BindingContext is a
    /// MitgliedViewModel, otherwise the cast throws.
    /// </summary>
    private void MitgliedSelectChanged(object? sender, SelectionChangedEventArgs e)
    {
        var vm = (MitgliedViewModel)this.BindingContext;
        vm.MitgliedAuswahlChanged();
    }

}
