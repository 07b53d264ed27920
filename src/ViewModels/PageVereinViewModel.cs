/*
 * Loads the selected club's competitions from the server as JSON and mirrors them into an
 * observable list for the club pages, which share one instance through Instanz. Each reload clears
 * and refills WettbewerbListe and moves the selection to the fresh object with the same Id. The
 * update, delete and create commands change data on the server and then reload. Setting
 * CbAktivWettbewerb or CbSeiteNeuLaden also triggers a reload. The command buttons and
 * CbRechtSchreiben follow the user's rights and whether a competition is selected.
 */
namespace WettkampfVereinAPP.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text.Json;
    using CommunityToolkit.Mvvm.ComponentModel;
    using CommunityToolkit.Mvvm.Input;
    using Microsoft.Maui.Controls;
    using WettkampfVereinAPP.Models;
    using WettkampfVereinAPP.Services;

    public partial class PageVereinViewModel : BaseViewModel
    {
        /// <summary>
        /// Selects the active-only filter; the property setter reloads the list whenever this
        /// changes.
        /// </summary>
        private bool cbAktivWettbewerb; //zeigt die aktiven Wettbewerbe 
        private bool cbSeiteNeuLaden;
        [ObservableProperty]
        private bool cbRechtSchreiben;


        public ObservableCollection<Wettbewerb> WettbewerbListe { get; set; } = new ObservableCollection<Wettbewerb>();
        /// <summary>
        /// Created lazily on the first read of Instanz and kept for the app's lifetime.
        /// </summary>
        private static PageVereinViewModel instanz;

        /// <summary>
        /// das ViewModel, das sich alle Seiten PageVerein teilen
        /// </summary>
        public static PageVereinViewModel Instanz => instanz ??= new PageVereinViewModel();

        public PageVereinViewModel()
        {
            Title = "";
            // The field starts as false, so this assignment passes the setter's change check and
            // already loads the active competitions during construction.
            CbAktivWettbewerb = true;
        }
        [RelayCommand]
        public async void WettkampfLaden(bool nurAktiv)
        {
            string sql;
            string aktuelleDatenString;
            string sqlZusatz;
            List<Wettbewerb> wettbewerbsListe = new List<Wettbewerb>();

            // For example, with club number 7 and nurAktiv true, the query becomes "select * from
            // ver_wettbewerb_7  where aktiv=1 ".
            if (nurAktiv)
                sqlZusatz = " where aktiv=1 ";
            else
                sqlZusatz = " ";
            sql = string.Format("select * from ver_wettbewerb_{0} {1}", vereinWahl.Nummer, sqlZusatz);

            // Without a connection the method stops after the alert and leaves the current list
            // untouched.
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }
            aktuelleDatenString = DatenLaden.ladeMitSql(vereinWahl.Nummer, sql);
            // A login error reply is not parsed, so the list stays empty and WettbewerbListe is
            // cleared.
            if ((!aktuelleDatenString.Contains("Verein oder Benutzername oder Passwort falsch")))
            {
                wettbewerbsListe = JsonSerializer.Deserialize<List<Wettbewerb>>(aktuelleDatenString);
            }

            WettbewerbListe.Clear();
            foreach (Wettbewerb w in wettbewerbsListe)
            {
                WettbewerbListe.Add(w);
                // Re-points the selection at the newly loaded object with the same Id, so the
                // selection refers to an item in the list. If no Id matches, the old object stays
                // selected.
                if (wettbewerbWahl != null && w.Id == wettbewerbWahl.Id)
                {
                    WettbewerbWahl = w;

                }

            }


        }


        [RelayCommand]
        public void CbNurAktiveWettbewerbe(bool nurAktiv)
        {
            WettkampfLaden(nurAktiv);
        }



        [RelayCommand(CanExecute = nameof(ButtonSichtbar))]
        public async void UpdateWettkampf()
        {
            if (WettbewerbWahl == null) { return; }
            // Keeps the selected object so its Id can be matched after the reload replaces the
            // list items.
            Wettbewerb tmpWettbewerb = WettbewerbWahl;

            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }
            DatenSpeichern.speichernMitSql(vereinWahl.Nummer, WettbewerbWahl.wettbewerb_speichern());
            // WettkampfLaden only awaits on its no-internet path, so a successful load finishes
            // before this call returns and the loop below sees the new list.
            WettkampfLaden(CbAktivWettbewerb);
            if (WettbewerbWahl != null)
            {
                foreach (Wettbewerb w in WettbewerbListe)
                {
                    if (w.Id == tmpWettbewerb.Id)
                    {
                        WettbewerbWahl = w;
                    }
                }
            }
            else
            {
                WettbewerbWahl = null;
            }

        }
        [RelayCommand(CanExecute = nameof(ButtonSichtbarAdmin))]
        public async void LoeschenWettkampf()
        {
            if (WettbewerbWahl == null) { return; }
            string frage;
            frage = $"Wettkampf {WettbewerbWahl.Name} löschen";


            if (await Shell.Current.DisplayAlert(frage, "Wirklich löschen?\nEs werden auch alle Ergebnisse unwiderruflich gelöscht!!!", "Ja", "Nein"))
            {
                // Deletion is delegated to the competition object itself, without the internet
                // check used by the other commands.
                WettbewerbWahl.wettbewerb_loeschen();
                WettkampfLaden(CbAktivWettbewerb);
                // The deleted item is no longer in the reloaded list, so the selection is cleared.
                WettbewerbWahl = null;
            }


        }

        [RelayCommand(CanExecute = nameof(ButtonSichtbar))]
        public async void NeuenWettkampfAnlegen()
        {
            string aktuelleDatenString = "";
            List<Wettbewerb> wettbewerbsListe = new List<Wettbewerb>();
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }

            if (await Shell.Current.DisplayAlert("Neuer Wettkampf", "wirklich anlegen?", "Ja", "Nein"))
            {
                Wettbewerb neuerWettbewerb = new Wettbewerb();
                // Neuer_Eintrag is true only for the save call and is reset right after it.
                neuerWettbewerb.Neuer_Eintrag = true;
                neuerWettbewerb.AktivBool = true;
                neuerWettbewerb.SichtbarBool = true;
                neuerWettbewerb.Name = "AA Neu Neu";
                // Shown at the top right away, before the server has assigned an Id.
                WettbewerbListe.Insert(0, neuerWettbewerb);
                DatenSpeichern.speichernMitSql(vereinWahl.Nummer, neuerWettbewerb.wettbewerb_speichern());
                neuerWettbewerb.Neuer_Eintrag = false;
                /********************id zuordnen bei insert ins array*************************************/
                string sqlZusatz;
                string sql;
                sqlZusatz = " where aktiv=1 ";
                // The new entry is active, so it is included, and sorting by ID descending puts
                // the highest Id first; for Ids 3, 9 and 12 the new entry gets 12.
                sql = string.Format("select * from ver_wettbewerb_{0} {1} order by ID DESC", vereinWahl.Nummer, sqlZusatz);
                if (!TesteInternet.testeInternet())
                {
                    await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                    return;
                }
                aktuelleDatenString = DatenLaden.ladeMitSql(vereinWahl.Nummer, sql);
                if ((!aktuelleDatenString.Contains("Verein oder Benutzername oder Passwort falsch")))
                {
                    wettbewerbsListe = JsonSerializer.Deserialize<List<Wettbewerb>>(aktuelleDatenString);
                }
                // With an error reply or no rows, the new entry keeps its default Id.
                if (wettbewerbsListe.Count > 0)
                {
                    neuerWettbewerb.Id = wettbewerbsListe[0].Id;
                }
                WettbewerbWahl = neuerWettbewerb;

            }

        }


        public bool ButtonSichtbar()
        {
            // Any right other than Lesen, including Admin, may save or create.
            if (anwenderWahl.RechteEnum != Anwender.Rechte_enum.Lesen) return true;


            else return false;
        }
        public bool ButtonSichtbarAdmin()
        {
            // Only Admin may delete.
            if (anwenderWahl.RechteEnum == Anwender.Rechte_enum.Admin) return true;


            else return false;
        }

        public Wettbewerb WettbewerbWahl
        {
            get { return wettbewerbWahl; }
            set
            {
                // Notifies only when a different object is assigned, so reassigning the same
                // reference does not refresh the UI.
                if (wettbewerbWahl != value)
                {
                    wettbewerbWahl = value;

                    OnPropertyChanged(nameof(WettbewerbWahl));
                }
            }
        }



        public bool CbAktivWettbewerb
        {
            get { return cbAktivWettbewerb; }
            set
            {
                // Assigning the current value again neither notifies nor reloads.
                if (cbAktivWettbewerb != value)//damit nicht doppelt
                {
                    cbAktivWettbewerb = value;
                    OnPropertyChanged(nameof(CbAktivWettbewerb));
                    WettkampfLaden(cbAktivWettbewerb);

                }
            }
        }

        public bool CbSeiteNeuLaden
        {
            get { return cbSeiteNeuLaden; }
            set
            {

                // Unlike CbAktivWettbewerb, there is no equality check, so any assignment, even
                // the same value, reloads the list and refreshes the rights.
                cbSeiteNeuLaden = value;
                OnPropertyChanged(nameof(CbSeiteNeuLaden));
                WettkampfLaden(cbAktivWettbewerb);
                RechteAktualisieren();
            }
        }

        /// <summary>
        /// macht den gewählten Wettbewerb der Liste zur Auswahl, die auch die Seite Wettkampf zeigt
        /// </summary>
        [RelayCommand]
        public void SelectWettkampfNamen(object liste)
        {
            // If the argument is not a CollectionView or nothing is selected, the selection is
            // kept, but the rights are still refreshed.
            if (liste is CollectionView collectionView && collectionView.SelectedItem is Wettbewerb wettbewerb)
            {
                WettbewerbWahl = wettbewerb;
            }
            RechteAktualisieren();
        }

        private void RechteAktualisieren()
        {
            // Re-evaluates ButtonSichtbar and ButtonSichtbarAdmin so the buttons reflect the
            // current user.
            LoeschenWettkampfCommand.NotifyCanExecuteChanged();
            UpdateWettkampfCommand.NotifyCanExecuteChanged();
            NeuenWettkampfAnlegenCommand.NotifyCanExecuteChanged();
            if (WettbewerbWahl != null && anwenderWahl.RechteEnum != Anwender.Rechte_enum.Lesen)
            {
                // Toggling forces a change notification even when the value already matches. It
                // ends as true only when a competition is selected and the user has more than read
                // rights.
                CbRechtSchreiben = false;
                CbRechtSchreiben = true;
            }
            else
            {
                CbRechtSchreiben = true;
                CbRechtSchreiben = false;
            }
        }

    }
}
