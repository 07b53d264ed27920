/*
 * Code-behind for a password page: it binds the injected view model and shows or hides the club
 * and user password sections according to the ticked right checkboxes, syncing once at
 * construction.
 */
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Views;

public partial class PagePasswort : ContentPage
{
    public PagePasswort(PagePasswortViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // auch wenn die Rechte keine Box ändern, zeigen die Bereiche nur, was der Anwender darf
        cbRechtChecked(this, null);
    }

    /// <summary>
    /// Reads the checkboxes directly and ignores sender and e, so a null argument is harmless.
    /// </summary>
    private void cbRechtChecked (object sender, CheckedChangedEventArgs e)
    {




        // Only the admin right reveals the club password section.
        if (cbRechtAdmin.IsChecked)
        {

            PasswortVereinBorder.IsVisible = true;
            PasswortVerein.IsVisible = true;
            GridVerein.IsVisible = true;


        }
        else
        {
            PasswortVereinBorder.IsVisible = false;
            PasswortVerein.IsVisible = false;
            GridVerein.IsVisible = false;
        }
        

        // Admin or write reveals the user section, so write alone shows only that section.
        if (cbRechtAdmin.IsChecked||cbRechtSchreiben.IsChecked)
        {
            PasswortAnwenderBorder.IsVisible = true;
            PasswortAnwender.IsVisible = true;
            GridAnwender.IsVisible = true;


        }
        else
        {
            PasswortAnwenderBorder.IsVisible = false;
            PasswortAnwender.IsVisible = false ;
            GridAnwender.IsVisible = false;
        }
    }

}
