/*
 * Walks the user through a staged login by switching section visibility. Only the club login shows
 * at first, checking the club checkbox reveals the club and user sections, and selecting a user
 * shows the password field. Checking the user checkbox then reveals the user choice area, the
 * buttons and the Shell tab bar. The handlers share no state beyond the controls' IsVisible flags,
 * and the view model is only set as binding context.
 */
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Views;

public partial class MainPage : ContentPage
{

	int count = 0;
	public MainPage(MainPageViewModel viewModel)
	{
		InitializeComponent();
        BindingContext = viewModel;
		// The tab bar stays hidden until the user login checkbox is checked.
		Shell.SetTabBarIsVisible(this, false);

        BereichVereinLogin.IsVisible = true;
		BereichVerein.IsVisible = false;
		AnwenderPasswort.IsVisible = false;
		BereichAnwender.IsVisible = false;
		BereichAnwenderwahl.IsVisible = false;
		BereichButtons.IsVisible = false;

        // Dispatching queues the focus call to run after the constructor returns, once the page's
        // controls exist.
        EntryVerein.Dispatcher.Dispatch(SetzeFocus);
    }

	public void SetzeFocus()
	{
		EntryVerein.Focus();
		// Selects one character starting at the cursor position.
		EntryVerein.SelectionLength = 1;
	}

	private void OnCounterClicked(object? sender, EventArgs e)
	{
    }

    private void cbLoginVereinOkChecked(object? sender, CheckedChangedEventArgs e)
	{
        if (cbLoginVereinOk.IsChecked)
        {
            BereichVereinLogin.IsVisible = false;
            BereichVerein.IsVisible = true;
            BereichAnwender.IsVisible = true;
            // Moves input straight to the user password field.
            PasswortAnwenderEntry.Focus();
        }
        else
        {
            BereichVereinLogin.IsVisible = true;
            BereichVerein.IsVisible = false;
            BereichAnwender.IsVisible = false;
            EntryVerein.Focus();
        }
	}

    private void AnwenderSelected(object? sender, SelectionChangedEventArgs e)
    {
        // A password typed for one user is not sent for another.
        PasswortAnwenderEntry.Text = "";
        AnwenderPasswort.IsVisible = true;
    }

    private void cbLoginAnwenderOkChecked(object? sender, CheckedChangedEventArgs e)
    {
        if (cbLoginAnwenderOk.IsChecked)
        {
            BereichAnwender.IsVisible = false;
            AnwenderPasswort.IsVisible = false;
            BereichAnwenderwahl.IsVisible = true;
            BereichButtons.IsVisible = true;
            PasswortAnwenderEntry.IsEnabled = false;
            PasswortAnwenderEntry.IsEnabled = true;
            Shell.SetTabBarIsVisible(this, true);
        }
        else
        {
            BereichAnwender.IsVisible = false;
            AnwenderPasswort.IsVisible = false;
            BereichAnwenderwahl.IsVisible = false;
            BereichButtons.IsVisible = false;
            PasswortAnwenderEntry.IsEnabled = false;
            PasswortAnwenderEntry.IsEnabled = true;
            // Unchecking hides the tab bar again and hides every user-stage section.
            Shell.SetTabBarIsVisible(this, false);
        }
    }

}
