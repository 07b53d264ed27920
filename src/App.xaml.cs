/*
 * Application root: takes the AppShell instance from dependency injection and makes it the page of
 * the window that CreateWindow returns.
 */
namespace WettkampfVereinAPP;

public partial class App : Application
{
    private readonly AppShell appShell;

    public App(AppShell appShell)
    {
        InitializeComponent();
        this.appShell = appShell;
    }

    protected override Window CreateWindow(IActivationState activationState)
    {
        return new Window(appShell);
    }
}
