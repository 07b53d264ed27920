/*
 * Gives MainPage a set of static accessors into a MainPageViewModel, grouped by bound path. Each
 * group has a getter that walks the path, sometimes a setter that writes its last step, and
 * methods that return the object holding a step of the path. Getters return a (Value, HasValue)
 * pair, where HasValue is false when the view model or an intermediate Verein or Anwender is null,
 * which separates a broken path from a real null, zero or false. Setters walk the same path and
 * drop the write without error when any link is missing. Paths through VereinWahl or AnwenderWahl
 * reread the selection on every call, so nothing is cached between calls.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using WettkampfVereinAPP.Models;
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Views;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// A null view model yields (null, false), while a view model whose Title is null yields (null,
    /// true).
    /// </summary>
    private static (string? Value, bool HasValue) GetTitle(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.Title, true); }
        return default;
    }
    /// <summary>
    /// With no view model the value is discarded and no exception is raised.
    /// </summary>
    private static void SetTitle(MainPageViewModel? viewModel, string value)
    {
        if (viewModel is not null) { viewModel.Title = value; }
    }
    /// <summary>
    /// Returns the view model that owns Title, or null when there is none.
    /// </summary>
    private static object? GetTitleSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Walks viewModel.VereinWahl.Nummer in two null-guarded steps. With no selected Verein the
    /// result is the default pair (0, false), so callers must check HasValue to tell this apart
    /// from a Verein whose Nummer really is 0.
    /// </summary>
    private static (int Value, bool HasValue) GetVereinNummer(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) {
            // The selection is read once into a local, so the null test and the read both use the
            // same Verein instance.
            Verein? verein = viewModel.VereinWahl;
            if (verein is not null) { return (verein.Nummer, true); }
        }
        return default;
    }
    /// <summary>
    /// Writes onto the currently selected Verein object, not onto the view model. With no view
    /// model or no selection nothing is written.
    /// </summary>
    private static void SetVereinNummer(MainPageViewModel? viewModel, int value)
    {
        if (viewModel is not null) {
            Verein? verein = viewModel.VereinWahl;
            if (verein is not null) { verein.Nummer = value; }
        }
    }
    private static object? GetVereinNummerSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Unlike the tuple getters this has no null guard, so the view model passed in must not be
    /// null.
    /// </summary>
    private static object GetVereinWahl(MainPageViewModel viewModel) { return viewModel.VereinWahl; }

    /// <summary>
    /// Same two-step walk as GetVereinNummer, ending at Passwort. A missing view model or selection
    /// gives (null, false).
    /// </summary>
    private static (string? Value, bool HasValue) GetVereinPasswort(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) {
            Verein? verein = viewModel.VereinWahl;
            if (verein is not null) { return (verein.Passwort, true); }
        }
        return default;
    }
    /// <summary>
    /// Changes the selected Verein's own Passwort, not the view model's separate Passwort property.
    /// </summary>
    private static void SetVereinPasswort(MainPageViewModel? viewModel, string value)
    {
        if (viewModel is not null) {
            Verein? verein = viewModel.VereinWahl;
            if (verein is not null) { verein.Passwort = value; }
        }
    }
    private static object? GetVereinPasswortSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Returns the same selected Verein as GetVereinWahl and, like it, expects a non-null view
    /// model.
    /// </summary>
    private static object GetVereinWahlSource(MainPageViewModel viewModel) { return viewModel.VereinWahl; }

    /// <summary>
    /// The command object is returned as is. HasValue only reports that a view model was present.
    /// </summary>
    private static (IAsyncRelayCommand? Value, bool HasValue) GetLoginVereinCommand(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.LoginVereinCommand, true); }
        return default;
    }

    private static object? GetLoginVereinCommandSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Reads the same LoginVereinCommand property as GetLoginVereinCommand and returns the same
    /// result.
    /// </summary>
    private static (IAsyncRelayCommand? Value, bool HasValue) GetLoginVereinCommandCopy(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.LoginVereinCommand, true); }
        return default;
    }

    /// <summary>
    /// Returns the view model that holds LoginVereinCommand.
    /// </summary>
    private static object? GetLoginVereinCommandOwner(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Ends the VereinWahl path at Name, with the same (null, false) result for a missing link.
    /// </summary>
    private static (string? Value, bool HasValue) GetVereinName(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) {
            Verein? verein = viewModel.VereinWahl;
            if (verein is not null) { return (verein.Name, true); }
        }
        return default;
    }
    private static void SetVereinName(MainPageViewModel? viewModel, string value)
    {
        if (viewModel is not null) {
            Verein? verein = viewModel.VereinWahl;
            if (verein is not null) { verein.Name = value; }
        }
    }
    private static object? GetVereinNameSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Returns the selected Verein, the intermediate step of the Name path, without null checks.
    /// </summary>
    private static object GetVereinNameParent(MainPageViewModel viewModel) { return viewModel.VereinWahl; }

    /// <summary>
    /// A missing view model or selection yields (DateTime.MinValue, false), the pair's default.
    /// DateTime.MinValue alone therefore does not mean the path is broken.
    /// </summary>
    private static (DateTime Value, bool HasValue) GetVereinDatumLizenzEnde(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) {
            Verein? verein = viewModel.VereinWahl;
            if (verein is not null) { return (verein.DatumLizenzEnde, true); }
        }
        return default;
    }
    /// <summary>
    /// The date is stored on the selected Verein instance. Without a selection the value is lost.
    /// </summary>
    private static void SetVereinDatumLizenzEnde(MainPageViewModel? viewModel, DateTime value)
    {
        if (viewModel is not null) {
            Verein? verein = viewModel.VereinWahl;
            if (verein is not null) { verein.DatumLizenzEnde = value; }
        }
    }
    private static object? GetVereinDatumSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Same unguarded read of VereinWahl as GetVereinWahl.
    /// </summary>
    private static object GetVereinDatumParent(MainPageViewModel viewModel) { return viewModel.VereinWahl; }

    /// <summary>
    /// With no view model the result is (false, false), which HasValue separates from a real false
    /// flag.
    /// </summary>
    private static (bool Value, bool HasValue) GetVereinLoginOk(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.VereinLoginOk, true); }
        return default;
    }

    private static void SetVereinLoginOk(MainPageViewModel? viewModel, bool value)
    {
        if (viewModel is not null) { viewModel.VereinLoginOk = value; }
    }
    private static object? GetVereinLoginOkSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Hands back the collection reference itself, so callers see later additions and removals. The
    /// setter below replaces the whole collection instead.
    /// </summary>
    private static (ObservableCollection<Anwender>? Value, bool HasValue) GetAnwenderListe(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.AnwenderListe, true); }
        return default;
    }

    private static void SetAnwenderListe(MainPageViewModel? viewModel, ObservableCollection<Anwender> value)
    {
        if (viewModel is not null) { viewModel.AnwenderListe = value; }
    }
    private static object? GetAnwenderListeSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// A view model with no selection gives (null, true), because only the view model is checked
    /// here.
    /// </summary>
    private static (Anwender? Value, bool HasValue) GetAnwenderWahl(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.AnwenderWahl, true); }
        return default;
    }
    /// <summary>
    /// Assigns the selection on the view model, which changes the Anwender that the Rechte_string
    /// path reads next.
    /// </summary>
    private static void SetAnwenderWahl(MainPageViewModel? viewModel, Anwender value)
    {
        if (viewModel is not null) { viewModel.AnwenderWahl = value; }
    }

    private static object? GetAnwenderWahlSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// This is the view model's own Passwort, distinct from the selected Verein's Passwort reached
    /// by GetVereinPasswort.
    /// </summary>
    private static (string? Value, bool HasValue) GetPasswort(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.Passwort, true); }
        return default;
    }

    private static void SetPasswort(MainPageViewModel? viewModel, string value)
    {
        if (viewModel is not null) { viewModel.Passwort = value; }
    }
    private static object? GetPasswortSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// The command is passed through untouched, as with the Verein login command.
    /// </summary>
    private static (IAsyncRelayCommand? Value, bool HasValue) GetLoginAnwenderCommand(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.LoginAnwenderCommand, true); }
        return default;
    }

    private static object? GetLoginAnwenderCommandSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Returns the same LoginAnwenderCommand as GetLoginAnwenderCommand.
    /// </summary>
    private static (IAsyncRelayCommand? Value, bool HasValue) GetLoginAnwenderCommandCopy(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.LoginAnwenderCommand, true); }
        return default;
    }

    private static object? GetLoginAnwenderCommandOwner(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Same flag pattern as GetVereinLoginOk: (false, false) when there is no view model.
    /// </summary>
    private static (bool Value, bool HasValue) GetAnwenderLoginOk(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.AnwenderLoginOk, true); }
        return default;
    }

    private static void SetAnwenderLoginOk(MainPageViewModel? viewModel, bool value)
    {
        if (viewModel is not null) { viewModel.AnwenderLoginOk = value; }
    }
    private static object? GetAnwenderLoginOkSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// AnwenderName is read from the view model directly, not through AnwenderWahl, so it has a
    /// value even while no Anwender is selected.
    /// </summary>
    private static (string? Value, bool HasValue) GetAnwenderName(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.AnwenderName, true); }
        return default;
    }

    private static void SetAnwenderName(MainPageViewModel? viewModel, string value)
    {
        if (viewModel is not null) { viewModel.AnwenderName = value; }
    }
    private static object? GetAnwenderNameSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Reaches Rechte_string through AnwenderWahl. No setter exists for this path, so the page can
    /// only read it.
    /// </summary>
    private static (string? Value, bool HasValue) GetAnwenderRechteString(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) {
            Anwender? anwender = viewModel.AnwenderWahl;
            if (anwender is not null) { return (anwender.Rechte_string, true); }
        }
        return default;
    }
    private static object? GetAnwenderRechteSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Returns the selected Anwender without null checks, so the view model passed in must not be
    /// null.
    /// </summary>
    private static object GetAnwenderWahlParent(MainPageViewModel viewModel) { return viewModel.AnwenderWahl; }

    /// <summary>
    /// The three start commands share one pattern: the command is returned unchanged, and HasValue
    /// only reports whether a view model was present.
    /// </summary>
    private static (IAsyncRelayCommand? Value, bool HasValue) GetPageAnwenderStartCommand(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.PageAnwenderStartCommand, true); }
        return default;
    }

    private static object? GetPageAnwenderStartCommandSource(MainPageViewModel? viewModel)
    { return viewModel; }

    private static (IAsyncRelayCommand? Value, bool HasValue) GetPagePasswortStartCommand(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.PagePasswortStartCommand, true); }
        return default;
    }

    private static object? GetPagePasswortStartCommandSource(MainPageViewModel? viewModel)
    { return viewModel; }

    private static (IAsyncRelayCommand? Value, bool HasValue) GetPageDokuStartCommand(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.PageDokuStartCommand, true); }
        return default;
    }

    private static object? GetPageDokuStartCommandSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// AbmeldenCommand is typed IRelayCommand, unlike the login and start commands, which are
    /// IAsyncRelayCommand.
    /// </summary>
    private static (IRelayCommand? Value, bool HasValue) GetAbmeldenCommand(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.AbmeldenCommand, true); }
        return default;
    }

    private static object? GetAbmeldenCommandSource(MainPageViewModel? viewModel)
    { return viewModel; }

    /// <summary>
    /// Returns the same AbmeldenCommand as GetAbmeldenCommand.
    /// </summary>
    private static (IRelayCommand? Value, bool HasValue) GetAbmeldenCommandCopy(MainPageViewModel? viewModel)
    {
        if (viewModel is not null) { return (viewModel.AbmeldenCommand, true); }
        return default;
    }

    /// <summary>
    /// Returns the view model that holds AbmeldenCommand, or null when there is none.
    /// </summary>
    private static object? GetAbmeldenCommandOwner(MainPageViewModel? viewModel)
    { return viewModel; }
}
