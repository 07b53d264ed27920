/*
 * Builds the MAUI app and its dependency injection container. App's constructor takes AppShell
 * from it, and pages with their view models are resolved from the registrations below.
 */
using WettkampfVereinAPP.ViewModels;
using WettkampfVereinAPP.Views;

namespace WettkampfVereinAPP;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();

        // Singletons: there is one shell, one start page and one login view model for the whole
        // run, so the login state survives navigation.
        builder.Services.AddSingleton<AppShell>();
        builder.Services.AddSingleton<MainPageViewModel>();
        builder.Services.AddSingleton<MainPage>();

        // ViewModels, die im Konstruktor die gemeinsame Auswahl lesen, entstehen erst mit ihrer Seite
        builder.Services.AddSingleton(_ => PageVereinViewModel.Instanz);
        // Transient: each resolve creates a new page and view model, so nothing from an earlier
        // visit is kept.
        builder.Services.AddTransient<PageVerein>();
        builder.Services.AddTransient<PageMitgliedViewModel>();
        builder.Services.AddTransient<PageMitglied>();
        builder.Services.AddTransient<PageWettkampfViewModel>();
        builder.Services.AddTransient<PageWettkampf>();
        builder.Services.AddTransient<PageAnwenderViewModel>();
        builder.Services.AddTransient<PageAnwender>();
        builder.Services.AddTransient<PagePasswortViewModel>();
        builder.Services.AddTransient<PagePasswort>();
        builder.Services.AddTransient<PageDokuViewModel>();
        builder.Services.AddTransient<PageDoku>();

        return builder.Build();
    }
}
