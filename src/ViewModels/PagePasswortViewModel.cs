/*
 * A settings page's view model that lets the user change the selected club's password, the club's
 * name and email, and the current user's own password. Each command checks the form fields, builds
 * an SQL update with text values passed through SqlWert, and stops with an alert if TesteInternet
 * reports no connection. Otherwise it sends the statement through DatenSpeichern.speichernMitSql
 * and then writes the new values into the shared vereinWahl or anwenderWahl objects. The
 * constructor fills the club fields and the rights checkboxes from those same objects.
 */
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using WettkampfVereinAPP.Models;
using WettkampfVereinAPP.Services;

namespace WettkampfVereinAPP.ViewModels
{
    public partial class PagePasswortViewModel : BaseViewModel
    {
        /// <summary>
        /// The toolkit generates a property from each field with an upper-case first letter, such
        /// as PasswortAnwenderAlt, and the commands read those properties.
        /// </summary>
        [ObservableProperty]
        public string passwortAnwenderAlt;

        [ObservableProperty]
        public string passwortAnwenderNeu;

        [ObservableProperty]
        public string passwortAnwenderNeu2;

        [ObservableProperty]
        public string passwortAlt;

        [ObservableProperty]
        public string passwortNeu;

        [ObservableProperty]
        public string passwortNeu2;

        [ObservableProperty]
        public string nameNeu;

        [ObservableProperty]
        public string emailNeu;

        private bool cbRechtAdmin;

        private bool cbRechtSchreiben;

        /// <summary>
        /// Unlike the generated properties, this setter raises PropertyChanged on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        public bool CbRechtAdmin
        {
            get => cbRechtAdmin;
            set
            {
                cbRechtAdmin = value;
                OnPropertyChanged();
            }
        }

        public bool CbRechtSchreiben
        {
            get => cbRechtSchreiben;
            set
            {
                cbRechtSchreiben = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The club name and email start as the stored values, so saving without edits writes them
        /// back unchanged.
        /// </summary>
        public PagePasswortViewModel()
        {
            Title = $"Passwort Verwalten ";

            // Verein Info laden
            NameNeu = vereinWahl.Name;
            EmailNeu = vereinWahl.Email;


            // Anwender Rechte setzen
            if (anwenderWahl.RechteEnum == Anwender.Rechte_enum.Admin)
                CbRechtAdmin = true;
            else
                CbRechtAdmin = false;

            // Both boxes test the same single enum value, so at most one of them starts checked.
            if (anwenderWahl.RechteEnum == Anwender.Rechte_enum.Schreiben)
                CbRechtSchreiben = true;
            else
                CbRechtSchreiben = false;
        }

        // Backslashes und Hochkommas für SQL-Textwerte verdoppeln
        private static string SqlWert(string wert)
        {
            // Doubles each backslash and quote, so O'Brien becomes O''Brien and a\b becomes a\\b.
            // A null input returns null, which interpolates as an empty string.
            return wert?.Replace("\\", "\\\\").Replace("'", "''");
        }

        [RelayCommand]
        public async Task PasswortVereinAendern()
        {
            if (PasswortAlt != vereinWahl.Passwort)
            {
                await Shell.Current.DisplayAlert("altes Passwort falsch",
                    "Eingabe altes Passwort ist falsch", "Ok");
                return;
            }

            // Two null fields count as equal here, so the empty check below catches that case.
            if (PasswortNeu != PasswortNeu2)
            {
                await Shell.Current.DisplayAlert("neues Passwort falsch",
                    "Eingabe neues Passwort ist nicht identisch", "Ok");
                return;
            }

            if (string.IsNullOrWhiteSpace(PasswortNeu))
            {
                await Shell.Current.DisplayAlert("neues Passwort falsch",
                    "Passwort muss gefüllt sein", "Ok");
                return;
            }

            // The statement is built before the connection check but is sent only when the check
            // passes.
            string sqlString = $"update ver_verein set Pwort = '{SqlWert(PasswortNeu)}' where Id_Verein={vereinWahl.Nummer}";

            // Internet testen
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }

            // Passes the club number along with the statement.
            string erg = DatenSpeichern.speichernMitSql(vereinWahl.Nummer, sqlString).Trim();

            // The local copy is updated once the call returns, and the returned text plays no part
            // in this.
            vereinWahl.Passwort = PasswortNeu;

            await Shell.Current.DisplayAlert("Verein Passwort wurde geändert",
                "Neues Passwort ist nun aktiv", "Ok");
        }

        [RelayCommand]
        public async Task VereinInfoSpeichern()
        {
            // Email is checked before name, so only the first missing value is reported.
            if (string.IsNullOrWhiteSpace(EmailNeu))
            {
                await Shell.Current.DisplayAlert("Email Adresse",
                    "Ein Wert muss eingetragen sein.", "Ok");
                return;
            }

            if (string.IsNullOrWhiteSpace(NameNeu))
            {
                await Shell.Current.DisplayAlert("Verein Name",
                    "Ein Wert muss eingetragen sein.", "Ok");
                return;
            }

            string sqlString = $"update ver_verein set Name = '{SqlWert(NameNeu)}', Email='{SqlWert(EmailNeu)}' where Id_Verein={vereinWahl.Nummer}";

            // Internet testen
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }

            string erg = DatenSpeichern.speichernMitSql(vereinWahl.Nummer, sqlString).Trim();

            // Updates the shared club object so other views using vereinWahl see the new values.
            vereinWahl.Name = NameNeu;
            vereinWahl.Email = EmailNeu;

            await Shell.Current.DisplayAlert("Verein Informationen",
                "Name und Email-Adresse wurden gespeichert", "Ok");
        }

        [RelayCommand]
        public async Task PasswortAnwenderAendern()
        {
            // object.Equals compares the string values, and two nulls count as equal.
            if (!object.Equals(PasswortAnwenderAlt, anwenderWahl.Pwort))
            {
                await Shell.Current.DisplayAlert("altes Passwort falsch",
                    "Eingabe altes Passwort ist falsch", "Ok");
                return;
            }

            if (PasswortAnwenderNeu != PasswortAnwenderNeu2)
            {
                await Shell.Current.DisplayAlert("neues Passwort falsch",
                    "Eingabe neues Passwort ist nicht identisch", "Ok");
                return;
            }

            if (string.IsNullOrWhiteSpace(PasswortAnwenderNeu))
            {
                await Shell.Current.DisplayAlert("neues Passwort falsch",
                    "Passwort muss gefüllt sein", "Ok");
                return;
            }

            // Each club has its own user table named by its number, so club 7 gives
            // ver_anwender_7.
            string sqlString = $"update ver_anwender_{vereinWahl.Nummer} " +
                                 $"set Pwort = '{SqlWert(PasswortAnwenderNeu)}' where Id={anwenderWahl.Id}";

            // Internet testen
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }

            string erg = DatenSpeichern.speichernMitSql(vereinWahl.Nummer, sqlString).Trim();

            // Keeps the in-memory user in step, so the next old-password check uses this value.
            anwenderWahl.Pwort = PasswortAnwenderNeu;

            await Shell.Current.DisplayAlert("Anwender Passwort wurde geändert",
                "Neues Passwort ist nun aktiv", "Ok");
        }
    }
}
