/*
 * Drives the start page's two-step login. LoginVerein fetches the club row by number from the
 * server and compares its password locally, and only on success loads the club's users.
 * LoginAnwender then checks the picked user's password and active flag without a server call.
 * VereinWahl and AnwenderWahl wrap the static selections of BaseViewModel, so other view models
 * see the same club and user. VereinLoginOk and AnwenderLoginOk are the two login states, and
 * Abmelden resets both together.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WettkampfVereinAPP.Models;
using WettkampfVereinAPP.Services;
using WettkampfVereinAPP.Views;

namespace WettkampfVereinAPP.ViewModels
{
    public partial class MainPageViewModel : BaseViewModel
    {
        [ObservableProperty]
        private string passwort;

        [ObservableProperty]
        private ObservableCollection<Anwender> anwenderListe = new ObservableCollection<Anwender>();

        [ObservableProperty]
        private bool vereinLoginOk;

        [ObservableProperty]
        private bool anwenderLoginOk;

        [ObservableProperty]
        private string anwenderName;

        public MainPageViewModel()
        {
            Title = "Login";
        }

        public Verein VereinWahl
        {
            get => vereinWahl;
            set
            {
                // Raises PropertyChanged on every set, even when the same object is assigned
                // again, unlike AnwenderWahl below.
                vereinWahl = value;
                OnPropertyChanged();
            }
        }

        public Anwender AnwenderWahl
        {
            get => anwenderWahl;
            set
            {
                if (anwenderWahl != value)
                {
                    anwenderWahl = value;
                    OnPropertyChanged();
                }
            }
        }

        [RelayCommand]
        public async Task LoginVerein()
        {
            List<Verein> vereinListe = new List<Verein>();
            // The aliases give the columns the names Nummer and Passwort, which are read from the
            // deserialized Verein below.
            string sql = $"select Id_Verein as Nummer, Pwort as Passwort, Name, Email, DatumLizenzEnde from ver_verein where Id_Verein={VereinWahl.Nummer}";

            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }
            string result = DatenLaden.ladeMitSql(VereinWahl.Nummer, sql);
            // When the server answers with its error text instead of JSON, the list stays empty,
            // and the check below shows the same message as for a wrong password.
            if (!result.Contains("Verein oder Benutzername oder Passwort falsch"))
            {
                vereinListe = JsonSerializer.Deserialize<List<Verein>>(result);
            }
            if (vereinListe.Count == 0 || vereinListe[0].Passwort != VereinWahl.Passwort)
            {
                await Shell.Current.DisplayAlert("Login Verein", "Verein oder Passwort falsch", "Ok");
                return;
            }
            // Replaces the typed selection with the server's record, so the static selection now
            // holds the stored name, password and licence date for all pages.
            VereinWahl = vereinListe[0];
            AnwenderListe = new ObservableCollection<Anwender>(Anwender.anwenderListeLaden());
            VereinLoginOk = true;
        }

        [RelayCommand]
        public async Task LoginAnwender()
        {
            // A missing selection, an inactive user or a password that differs from Pwort as text
            // all give the same alert.
            if (AnwenderWahl == null || !AnwenderWahl.AktivBool || Passwort != AnwenderWahl.Pwort?.ToString())
            {
                await Shell.Current.DisplayAlert("Login Anwender", "Anwender oder Passwort falsch", "Ok");
                return;
            }
            AnwenderName = $"{AnwenderWahl.Vorname} {AnwenderWahl.Name}";
            AnwenderLoginOk = true;
        }

        [RelayCommand]
        public async Task PageAnwenderStart()
        {
            await Shell.Current.GoToAsync(nameof(PageAnwender));
        }

        [RelayCommand]
        public async Task PagePasswortStart()
        {
            await Shell.Current.GoToAsync(nameof(PagePasswort));
        }

        [RelayCommand]
        public async Task PageDokuStart()
        {
            await Shell.Current.GoToAsync(nameof(PageDoku));
        }

        [RelayCommand]
        public void Abmelden()
        {
            AnwenderLoginOk = false;
            VereinLoginOk = false;
            Passwort = "";
            // Clears the club password, which after a successful club login is the one stored on
            // the server. The chosen user stays set.
            VereinWahl.Passwort = "";
        }
    }
}
