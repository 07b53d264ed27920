using CommunityToolkit.Mvvm.ComponentModel;
using WettkampfVereinAPP.Models;

namespace WettkampfVereinAPP.ViewModels
{
    /// <summary>
    /// Basis aller Models und ViewModels: Title und die Auswahl, die sich alle Seiten teilen
    /// </summary>
    public partial class BaseViewModel : ObservableObject
    {
        [ObservableProperty]
        private string title;

        // gewählter Verein (Login Verein)
        public static Verein vereinWahl = new Verein();
        // angemeldeter Anwender (Login Anwender)
        public static Anwender anwenderWahl = new Anwender();
        // gewählter Wettbewerb; Id -1 heißt: kein Wettbewerb gewählt
        public static Wettbewerb wettbewerbWahl = new Wettbewerb();
        // gewähltes Mitglied der Seite Mitglieder
        public static Mitglied mitgliedWahl;
    }
}
