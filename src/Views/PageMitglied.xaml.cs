using WettkampfVereinAPP.ViewModels;
using WettkampfVereinAPP.Models;

namespace WettkampfVereinAPP.Views;

public partial class PageMitglied : ContentPage
{
    public PageMitglied(PageMitgliedViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Seite neu laden: Liste und Befehle
        SeiteNeuLaden.IsChecked = !SeiteNeuLaden.IsChecked;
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
    /// PageMitgliedViewModel, otherwise the cast throws.
    /// </summary>
    private void MitgliedSelectChanged(object? sender, SelectionChangedEventArgs e)
    {
        var vm = (PageMitgliedViewModel)this.BindingContext;
        vm.MitgliedSelectChange(vm.MitgliedWahl);
    }

    /// <summary>
    /// Das Löschen selbst macht LoeschMitgliedCommand mit dem gewischten Mitglied; ist es das
    /// gewählte, wird es hier abgewählt, damit es nicht weiter zum Ändern angezeigt wird.
    /// </summary>
    private void SwipeItemDelete_OnInvoked(object? sender, EventArgs e)
    {
        var vm = (PageMitgliedViewModel)this.BindingContext;
        if (vm.MitgliedWahl == ((SwipeItem)sender).BindingContext)
            vm.MitgliedWahl = null;
    }

}
