/*
 * Loads the user accounts of the club given by vereinWahl.Nummer from a per-club table and shows
 * either all of them or only the active ones. One selected account can be edited, created or
 * saved. Selecting an account maps its RechteEnum onto the bool properties IsAdmin, IsSchreiben
 * and IsLesen, and setting one of those to true writes that right back into the account. Saving
 * and creating check for an internet connection, send SQL text through DatenSpeichern and then
 * reload the list with the current active filter.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using CommunityToolkit.Mvvm.Input;
using WettkampfVereinAPP.Models;
using WettkampfVereinAPP.Services;

namespace WettkampfVereinAPP.ViewModels
{
    public partial class PageAnwenderViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound list of shown accounts; AnwenderLaden clears and refills this same instance rather
        /// than replacing it, so bindings stay attached.
        /// </summary>
        public ObservableCollection<Anwender> AnwenderListe { get; set; } = new ObservableCollection<Anwender>();

        private bool cbAktivAnwender;

        private Anwender anwenderAendern;
        private bool isAdmin;
        private bool isSchreiben;
        private bool isLesen;

        public PageAnwenderViewModel()
        {
            Title = "Anwender Verwalten";
            // The field starts false, so assigning true passes the setter's change check and
            // triggers the first AnwenderLaden call.
            CbAktivAnwender = true;
        }

        /// <summary>
        /// Fetches every account ordered by name and first name, then filters on the client: with
        /// aktiv true only rows with AktivBool true are kept, and with aktiv false all rows are
        /// kept.
        /// </summary>
        public async void AnwenderLaden(bool aktiv)
        {
            List<Anwender> anwenderListe = new List<Anwender>();
            string sqlbefehl = string.Format("select * from ver_anwender_{0} order by name, vorname ", vereinWahl.Nummer);

            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert(
                     "Kein Internet",
                     "Bitte sorgen Sie für eine Internetverbindung",
                     "Ok");
                return;
            }
            String jsonString = DatenLaden.ladeMitSql(vereinWahl.Nummer, sqlbefehl);
            // If the reply contains the login error text, the local list stays empty, so the shown
            // list ends up cleared.
            if (!jsonString.Contains("Verein oder Benutzername oder Passwort falsch"))
            { anwenderListe = JsonSerializer.Deserialize<List<Anwender>>(jsonString); }

            AnwenderListe.Clear();
            foreach (var anwender in anwenderListe)
            {
                if ((aktiv && anwender.AktivBool)||!aktiv) { AnwenderListe.Add(anwender); }
                
            }
        }

        [RelayCommand]
        public async Task UpdateAnwenderAsync()
        {
            // The shown objects already hold the edited rights because the flag setters write into
            // the selected account; on failure the reload replaces those objects and drops the
            // unsaved change.
            if(!Anwender.anwender_check_admin_vorhanden(AnwenderListe))
            {
                await Shell.Current.DisplayAlert(
                    "Admin fehlt!",
                    "Mindestens ein Anwender muss Admin-Rechte haben.\n\nÄnderung wird nicht gespeichert!",
                    "Ok");
                AnwenderLaden(CbAktivAnwender);
                AnwenderAendern = null;
                return;
            }
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert(
                     "Kein Internet",
                     "Bitte sorgen Sie für eine Internetverbindung",
                     "Ok");
                return;
            }
            // A blank text from anwender_speichern counts as missing name input; the method is
            // called again below for the actual save.
            if (String.IsNullOrWhiteSpace(AnwenderAendern.anwender_speichern()))
            {
                await Shell.Current.DisplayAlert(
                     "Falsche Eingabe",
                     "Name und Vorname müssen gefüllt werden",
                     "Ok");
                return;
            }
            DatenSpeichern.speichernMitSql(vereinWahl.Nummer, AnwenderAendern.anwender_speichern());
            AnwenderLaden(CbAktivAnwender);
            AnwenderAendern = null;
        }

        [RelayCommand]
        public async Task NeuenAnwenderAnlegenAsync()
        {

            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert(
                     "Kein Internet",
                     "Bitte sorgen Sie für eine Internetverbindung",
                     "Ok");
                return;
            }
            bool answer = await Shell.Current.DisplayAlert("Neuer Anwender", "wirklich anlegen?", "Ja", "Nein");
            if (answer)
            {
                // The new account is saved at once with placeholder names and Lesen rights;
                // Neuer_Eintrag is true only for that save call.
                Anwender newAnwender = new Anwender();
                newAnwender.Neuer_Eintrag = true;
                newAnwender.AktivBool = true;
                newAnwender.Name = "AA Neu ";
                newAnwender.Vorname = "Neu";
                newAnwender.RechteEnum = Anwender.Rechte_enum.Lesen;

                AnwenderListe.Insert(0, newAnwender);
                string resultString = DatenSpeichern.speichernMitSql(vereinWahl.Nummer, newAnwender.anwender_speichern());
                newAnwender.Neuer_Eintrag = false;
                // If the internet check inside AnwenderLaden passes, no await is reached, so the
                // list is reloaded and name-ordered before index 0 is read; otherwise the inserted
                // placeholder is still at index 0.
                AnwenderLaden(CbAktivAnwender);
                
                // Takes whichever row is first; the placeholder name starting with "AA" puts the
                // new account there unless another name sorts before it.
                AnwenderAendern = AnwenderListe[0];

            }
        }

        public bool CbAktivAnwender
        {
            get { return cbAktivAnwender; }
            set
            {
                if (cbAktivAnwender != value)
                {
                    cbAktivAnwender = value;
                    OnPropertyChanged();
                    AnwenderLaden(cbAktivAnwender);
                }
            }
        }

        /// <summary>
        /// The field is assigned before the flags are set because the flag setters write into
        /// anwenderAendern; the flag for the account's current right becomes true and writes that
        /// same right back.
        /// </summary>
        public Anwender AnwenderAendern
        {
            get => anwenderAendern;
            set
            {
                if (anwenderAendern != value)
                {
                    anwenderAendern = value;
                    if(anwenderAendern != null )
                    {
                        if(anwenderAendern.RechteEnum == Anwender.Rechte_enum.Admin)
                        {
                            IsAdmin = true;
                        }else if(anwenderAendern.RechteEnum == Anwender.Rechte_enum.Schreiben)
                        {
                            IsSchreiben = true;
                        }
                        else if (anwenderAendern.RechteEnum == Anwender.Rechte_enum.Lesen)
                        {
                            IsLesen = true;
                        }
                    }
                    OnPropertyChanged(nameof(AnwenderAendern));
                    
                }
            }
        }

        /// <summary>
        /// Setting true while an account is selected stores Admin in its RechteEnum and raises a
        /// change for AnwenderAendern so bound views reread it; setting false changes no rights.
        /// </summary>
        public bool IsAdmin
        {
            get => isAdmin;
            set
            {
                if (isAdmin != value)
                {
                    isAdmin = value;
                    if(isAdmin && anwenderAendern != null)
                    {
                        anwenderAendern.RechteEnum = Anwender.Rechte_enum.Admin;
                        OnPropertyChanged(nameof(AnwenderAendern));
                        }
                    OnPropertyChanged(nameof(IsAdmin));
                }
            }
        }

        /// <summary>
        /// Same pattern as IsAdmin, for the Schreiben right.
        /// </summary>
        public bool IsSchreiben
        {
            get => isSchreiben;
            set
            {
                if (isSchreiben != value)
                {
                    isSchreiben = value;
                    if (isSchreiben && anwenderAendern != null)
                    {
                        anwenderAendern.RechteEnum = Anwender.Rechte_enum.Schreiben;
                        OnPropertyChanged(nameof(AnwenderAendern));
                    }
                    OnPropertyChanged(nameof(IsSchreiben));
                }
            }
        }

        /// <summary>
        /// Same pattern as IsAdmin, for the Lesen right.
        /// </summary>
        public bool IsLesen
        {
            get => isLesen;
            set
            {
                if (isLesen != value)
                {
                    isLesen = value;
                    if (isLesen && anwenderAendern != null)
                    {
                        anwenderAendern.RechteEnum = Anwender.Rechte_enum.Lesen;
                        OnPropertyChanged(nameof(AnwenderAendern));
                    }
                    OnPropertyChanged(nameof(IsLesen));
                }
            }
        }

    } 
}
