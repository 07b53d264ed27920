/*
 * Shell for the app. Its constructor registers three routes, so GoToAsync with a page's class name
 * pushes that page.
 */
using WettkampfVereinAPP.Views;

namespace WettkampfVereinAPP;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();
        // Seiten, die die Schaltflächen der Startseite öffnen
        Routing.RegisterRoute(nameof(PageAnwender), typeof(PageAnwender));
        Routing.RegisterRoute(nameof(PagePasswort), typeof(PagePasswort));
        Routing.RegisterRoute(nameof(PageDoku), typeof(PageDoku));
    }
}
