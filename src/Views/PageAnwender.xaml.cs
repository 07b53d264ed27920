using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Views;

/// <summary>
/// Class for viewing user-specific content within the application.
/// </summary>
public partial class PageAnwender : ContentPage
{
	/// <summary>
	/// Initializes PageAnwender view
    /// </summary>
    /// <param name="viewModel">ViewModel for the view of selected anwender</param>
	public PageAnwender(PageAnwenderViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
        // The edit area starts hidden because no user is selected yet.
        BorderAnwenderAendern.IsVisible = false;
        DetailAnwender.IsVisible = false;
	}

    /// <summary>
    /// Method that sets the visibility of userdata when selecting a user in the list
    /// </summary>
    /// <param name="sender">sender in what context this method is being used</param>
    /// <param name="e">Event-Data for this method</param>
    private void AnwenderSelected(object sender, SelectionChangedEventArgs e)
    {
        // The selection binding to AnwenderAendern can clear SelectedItem (e.g. after the list is
        // reloaded), so the editor is hidden whenever nothing is selected instead of showing stale
        // fields.
        if (BereichAnwender.SelectedItem != null)
        {
            BorderAnwenderAendern.IsVisible = true;
            DetailAnwender.IsVisible = true;
        }
        else
        {
            BorderAnwenderAendern.IsVisible = false;
            DetailAnwender.IsVisible = false;
        }
    }

    /// <summary>
    /// Method that hides the grid for editing a user when the state of the checkbox-property is changing
    /// </summary>
    /// <param name="sender">Sender in what context this method is being used</param>
    /// <param name="e">Event-data for this method</param>
    private void cbNurAktiveAnwenderChange(object sender, CheckedChangedEventArgs e)
    {
        // Toggling the filter rebuilds the list, so the previously edited user may no longer be in
        // it; the editor stays hidden until a new selection is made.
        BorderAnwenderAendern.IsVisible = false;
        DetailAnwender.IsVisible = false;
    }
}
