using System;
using WettkampfVereinAPP.Models;
using WettkampfVereinAPP.ViewModels;


namespace WettkampfVereinAPP.Views;

public partial class PageVerein : ContentPage
{


    public PageVerein()
    {
        InitializeComponent();
        // All instances of this page share the single view model instance.
        BindingContext = PageVereinViewModel.Instanz;
        WettbewerbListe.ItemTemplate = new DataTemplate(new DataTemplateScope().LoadDataTemplate);
    }

    private void CbRechtSchreibenCheckedChange(object sender, CheckedChangedEventArgs e)
    {
        // CbRechtSchreiben is hidden and driven by the view model through its binding, so this
        // handler is what turns write rights into the enabled state of the create button.
        if(CbRechtSchreiben.IsChecked)
            ButtonNeuenWettbewerbAnlegen.IsEnabled = true;
        else
            ButtonNeuenWettbewerbAnlegen.IsEnabled = false;
    }


    void WettkampfSelectChanged(System.Object sender, Microsoft.Maui.Controls.SelectionChangedEventArgs e)
    {
        PageVereinViewModel? context = BindingContext as PageVereinViewModel;
        if (context != null)
        {
            if (context.SelectWettkampfNamenCommand != null)
            {
                // The page forwards the selection sender to the view model command, checking
                // CanExecute first so a disabled command is skipped.
                if (context.SelectWettkampfNamenCommand.CanExecute(sender))
                    context.SelectWettkampfNamenCommand.Execute(sender);
            }
        }
    }

}
