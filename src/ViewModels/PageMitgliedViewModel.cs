/*
 * Lists the club's members from a per-club table, filtered on the client to active ones or not,
 * and copies the full unfiltered list into anwenderWahl.ListeVereinMitglieder. Selecting a member
 * loads that member's results and the visible competitions those results belong to. Selecting one
 * of those competitions narrows the results to it. A dictionary of visible competitions, refilled
 * before each member's results are read, links result rows to competition objects. The create,
 * save and delete commands are enabled only when ButtonSichtbar allows it, and setting
 * CbSeiteNeuLaden makes them check again and reloads the list.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WettkampfVereinAPP.Models;
using WettkampfVereinAPP.Services;

namespace WettkampfVereinAPP.ViewModels
{
    public partial class PageMitgliedViewModel : BaseViewModel
    {
        /// <summary>
        /// Members shown after the active filter; only this list gets Neuer_Eintrag reset during
        /// loading.
        /// </summary>
        public ObservableCollection<Mitglied> MitgliedListe { get; set; } = new ObservableCollection<Mitglied>();
        private Wettbewerb wettkampfWahl;

        /// <summary>
        /// Competitions of the selected member that appear in the visible-competition dictionary,
        /// ordered by Aktiv.
        /// </summary>
        public ObservableCollection<Wettbewerb> WettkampfListe { get; set; } = new ObservableCollection<Wettbewerb>();
        /// <summary>
        /// Subset of MitgliedErgebnisListe whose Id_wettbewerb matches the selected competition.
        /// </summary>
        public ObservableCollection<Ergebnis> WettkampfErgebnisListe { get; set; } = new ObservableCollection<Ergebnis>();
        /// <summary>
        /// All result rows of the selected member, ordered by competition id and round, both
        /// descending.
        /// </summary>
        public ObservableCollection<Ergebnis> MitgliedErgebnisListe { get; set; } = new ObservableCollection<Ergebnis>();

        private bool cbAktivMitglied;

        /// <summary>
        /// The toolkit generates a public CbAnzeigenWettbewerbe property from this field; it is set
        /// true when a member is selected and false when the list is reloaded.
        /// </summary>
        [ObservableProperty]
        private bool cbAnzeigenWettbewerbe;
        /// <summary>
        /// Generated CbAnzeigenErgebnisse property; true after a competition is picked, false after
        /// a new member selection or reload.
        /// </summary>
        [ObservableProperty]
        private bool cbAnzeigenErgebnisse;
        private bool cbSeiteNeuLaden;

        /// <summary>
        /// Visible competitions keyed by Id, used to turn the competition ids in result rows into
        /// objects.
        /// </summary>
        private Dictionary<int, Wettbewerb> dictionaryWettbewerbeImVerein = new Dictionary<int, Wettbewerb>();

        public PageMitgliedViewModel()
        {
            Title = "Mitglieder";
            // Assigning true passes the change check, so the setter loads the member list before
            // the competition dictionary is filled.
            CbAktivMitglied = true;
            LadeAlleWettkaempfeImVerein();
        }

        public async void MitgliederLaden(bool nurAktiv)
        {
            string result = "";
            string sqlbefehl, sqlwhereteil;
            List<Mitglied> mitgliedListe = new List<Mitglied>();

            // A single space means no where clause: all members are fetched, and the active filter
            // is applied in the loop below.
            sqlwhereteil = " ";

            sqlbefehl = String.Format("select * from ver_mitglied_{0} {1} order by name,vorname ", vereinWahl.Nummer, sqlwhereteil);

            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert(
                     "Kein Internet",
                     "Bitte sorgen Sie für eine Internetverbindung",
                     "Ok");
                return;
            }
            result = DatenLaden.ladeMitSql(vereinWahl.Nummer, sqlbefehl);


            if (!result.Contains("Verein oder Benutzername oder Passwort falsch"))
            { mitgliedListe = JsonSerializer.Deserialize<List<Mitglied>>(result); }

            MitgliedListe.Clear();
            // The shared list gets every member, whatever the filter, while MitgliedListe gets
            // only the rows that pass it.
            anwenderWahl.ListeVereinMitglieder.Clear();
            foreach (var mitglied in mitgliedListe)
            {
                anwenderWahl.ListeVereinMitglieder.Add(mitglied);
                if ((nurAktiv && mitglied.AktivBool)||!nurAktiv)                
                {mitglied.Neuer_Eintrag = false; MitgliedListe.Add(mitglied); }               
                
            }
        }

        [RelayCommand(CanExecute = nameof(ButtonSichtbar))]
        public async void NeuesMitgliedAnlegen()
        {
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert(
                     "Kein Internet",
                     "Bitte sorgen Sie für eine Internetverbindung",
                     "Ok");
                return;
            }
            bool answer = await Shell.Current.DisplayAlert("Neues Mitglied", "wirklich anlegen?", "Ja", "Nein");
            if (answer)
            {
                Mitglied newMitglied = new Mitglied();
                // Neuer_Eintrag is true only for the first save; the object is then filled in like
                // an existing row.
                newMitglied.Neuer_Eintrag = true;
                newMitglied.AktivBool = true;
                newMitglied.Vorname = "Neu Neues Mitglied";
                newMitglied.Name = "AA";
                MitgliedListe.Insert(0, newMitglied);
                string resultString = DatenSpeichern.speichernMitSql(vereinWahl.Nummer, newMitglied.mitglied_speichern());
                newMitglied.Neuer_Eintrag = false;
                MitgliederLaden(CbAktivMitglied);

                string result = "";
                string sqlbefehl, sqlwhereteil;
                List<Mitglied> mitgliedListe = new List<Mitglied>();

                // Active members by descending Id; the placeholder was saved as active, so it is
                // among these rows, and the first row's Id is copied into it.
                sqlwhereteil = " where aktiv=1 ";

                sqlbefehl = String.Format("select * from ver_mitglied_{0} {1} order by ID DESC ",
                    vereinWahl.Nummer, sqlwhereteil);

                if (!TesteInternet.testeInternet())
                {
                    await Shell.Current.DisplayAlert(
                         "Kein Internet",
                         "Bitte sorgen Sie für eine Internetverbindung",
                         "Ok");
                    return;
                }
                result = DatenLaden.ladeMitSql(vereinWahl.Nummer, sqlbefehl);


                if (!result.Contains("Verein oder Benutzername oder Passwort falsch"))
                { mitgliedListe = JsonSerializer.Deserialize<List<Mitglied>>(result); }

                if (mitgliedListe.Count > 0)
                {
                    newMitglied.Id = mitgliedListe[0].Id;
                }
                // Selects the local object, not an instance from the reloaded list, so it holds
                // the copied database Id when it is later saved.
                MitgliedWahl = newMitglied;

            }
        }

        


        public void WettkampfSelectChange(Wettbewerb wettkampf)
        {
            // A null competition, which MitgliedWahl sends while resetting the selection, leaves
            // the result lists untouched.
            if (wettkampf == null) { return; }
            WettkampfErgebnisListe.Clear();
            CbAnzeigenErgebnisse = true;

            foreach (var ergebnis in MitgliedErgebnisListe)
            {
                if(ergebnis.Id_wettbewerb == wettkampf.Id)
                {
                    WettkampfErgebnisListe.Add(ergebnis);
                }
            }
        }

        public void MitgliedSelectChange(Mitglied mitglied)
        {
            // Ignores null, which happens when UpdateMitglied clears the selection.
            if (mitglied == null) { return; }
            LadeWettkaempfeZumMitglied(mitglied);
            CbAnzeigenWettbewerbe = true;
            CbAnzeigenErgebnisse = false;
        }


        public async void LadeAlleWettkaempfeImVerein()
        {
            string result = "";
            string sqlbefehl, sqlwhereteil;
            List<Wettbewerb> alleWettkaempfeListe = new List<Wettbewerb>();

            // Only visible competitions are loaded; results of hidden ones still reach
            // MitgliedErgebnisListe but get no entry in WettkampfListe.
            sqlwhereteil = "  where sichtbar=1 ";

            sqlbefehl = string.Format("select * from ver_wettbewerb_{0} {1} order by aktiv DESC ",
                vereinWahl.Nummer, sqlwhereteil);

            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert(
                     "Kein Internet",
                     "Bitte sorgen Sie für eine Internetverbindung",
                     "Ok");
                return;
            }
            result = DatenLaden.ladeMitSql(vereinWahl.Nummer, sqlbefehl);

            if (!result.Contains("Verein oder Benutzername oder Passwort falsch"))
            { alleWettkaempfeListe = JsonSerializer.Deserialize<List<Wettbewerb>>(result); }

            dictionaryWettbewerbeImVerein.Clear();
            foreach (var wettkampf in alleWettkaempfeListe)
            {
                // Dictionary.Add throws if two rows share an Id.
                dictionaryWettbewerbeImVerein.Add(wettkampf.Id, wettkampf);
            }

        }

        public async void LadeWettkaempfeZumMitglied(Mitglied mitglied)
        {
            // With a connection this call reaches no await, so the dictionary is refilled before
            // the loop below reads it.
            LadeAlleWettkaempfeImVerein();
            string result = "";
            string sqlbefehl, sqlwhereteil;
            List<Ergebnis> ergebnisListe = new List<Ergebnis>();




            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert(
                     "Kein Internet",
                     "Bitte sorgen Sie für eine Internetverbindung",
                     "Ok");
                return;
            }
            sqlwhereteil = string.Format(" where id_mitglied = {0} ", mitglied.Id);

            // Ordering by id_wettbewerb puts all rows of one competition next to each other, which
            // the grouping loop depends on.
            sqlbefehl = string.Format("select * from ver_ergebnis_{0} {1} order by id_wettbewerb DESC, runde DESC ",
                vereinWahl.Nummer, sqlwhereteil);

            result = DatenLaden.ladeMitSql(vereinWahl.Nummer, sqlbefehl);

            if (!result.Contains("Verein oder Benutzername oder Passwort falsch"))
            {
                ergebnisListe = JsonSerializer.Deserialize<List<Ergebnis>>(result);
                // Both lists are cleared only when the reply has no login error; on the error text
                // they keep the previous member's contents.
                MitgliedErgebnisListe.Clear();
                WettkampfListe.Clear();
                if (ergebnisListe.Count > 0)
                {
                    List<Wettbewerb> wettkampfListeSortiert = new List<Wettbewerb>();
                    // Starting at -1 makes the first row count as a new group. Example:
                    // competition ids 7, 7, 5 add competition 7 at the first row, skip the second
                    // and add 5 at the third.
                    int lastWettkampfId =-1;
                    foreach (var eintrag in ergebnisListe)
                    {                        
                        if(eintrag.Id_wettbewerb != lastWettkampfId)
                        {
                            if(dictionaryWettbewerbeImVerein.ContainsKey(eintrag.Id_wettbewerb))
                            {
                                wettkampfListeSortiert.Add(dictionaryWettbewerbeImVerein[eintrag.Id_wettbewerb]);
                            }
                            
                            lastWettkampfId = eintrag.Id_wettbewerb;
                        }
                        MitgliedErgebnisListe.Add(eintrag);
                    }
                    //Wettbewerbe nach aktiv sortieren
                        wettkampfListeSortiert.Sort(
                        (l, r) => r.Aktiv.CompareTo(l.Aktiv));
                    foreach(var eintrag in wettkampfListeSortiert)
                    {
                        WettkampfListe.Add(eintrag);
                    }
                    
                }

            }
        }

        public void LadeErgebnisse(Wettbewerb wettbewerb)
        {

        }

        /// <summary>
        /// Used as CanExecute for the create, save and delete commands: any right except Lesen
        /// enables them.
        /// </summary>
        public bool ButtonSichtbar()
        {
            if (anwenderWahl.RechteEnum != Anwender.Rechte_enum.Lesen) { return true; } else { return false; }
        }

        [RelayCommand(CanExecute = nameof(ButtonSichtbar))]
        public async void UpdateMitglied()
        {
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert(
                     "Kein Internet",
                     "Bitte sorgen Sie für eine Internetverbindung",
                     "Ok");
                return;
            }
            DatenSpeichern.speichernMitSql(vereinWahl.Nummer, MitgliedWahl.mitglied_speichern());
            // Reloads with the current filter; clearing the selection afterwards runs
            // MitgliedSelectChange with null, which returns at once.
            MitgliederLaden(CbAktivMitglied);
            
            MitgliedWahl = null;
        }

        /// <summary>
        /// löscht das gewischte Mitglied und seine Ergebnisse
        /// </summary>
        [RelayCommand(CanExecute = nameof(ButtonSichtbar))]
        public async Task LoeschMitglied(Mitglied mitglied)
        {
            if (mitglied == null) { return; }
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert(
                     "Kein Internet",
                     "Bitte sorgen Sie für eine Internetverbindung",
                     "Ok");
                return;
            }
            bool answer = await Shell.Current.DisplayAlert($"Mitglied {mitglied.Fullname} löschen", "Wirklich löschen?\nEs werden auch alle Ergebnisse gelöscht!", "Ja", "Nein");
            if (answer)
            {
                // The member row is deleted first and then all result rows with its Id, in the
                // club's two tables.
                DatenSpeichern.speichernMitSql(vereinWahl.Nummer, $"DELETE FROM `ver_mitglied_{vereinWahl.Nummer}` where Id={mitglied.Id}");
                DatenSpeichern.speichernMitSql(vereinWahl.Nummer, $"DELETE FROM `ver_ergebnis_{vereinWahl.Nummer}` where Id_mitglied={mitglied.Id}");
                MitgliederLaden(CbAktivMitglied);
            }
        }

        public Mitglied MitgliedWahl
        {
            get => mitgliedWahl;
            set
            {
                if (mitgliedWahl != value)
                {
                    mitgliedWahl = value;
                    OnPropertyChanged(nameof(MitgliedWahl));
                    // The competition is cleared before the new member's results load, so a
                    // competition chosen for the previous member does not filter them.
                    WettkampfWahl = null;
                    MitgliedSelectChange(mitgliedWahl);
                }
            }
        }

        public Wettbewerb WettkampfWahl
        {
            get => wettkampfWahl;
            set
            {
                if (wettkampfWahl != value)
                {
                    wettkampfWahl = value;
                    OnPropertyChanged(nameof(WettkampfWahl));
                    // Each change of competition rebuilds WettkampfErgebnisListe from the selected
                    // member's results.
                    WettkampfSelectChange(wettkampfWahl);
                }
            }
        }

        public bool CbAktivMitglied
        {
            get { return cbAktivMitglied; }
            set
            {
                if (cbAktivMitglied != value)
                {
                    cbAktivMitglied = value;
                    OnPropertyChanged();
                    // Reloads with the new filter and hides both detail sections, since any
                    // earlier selection may no longer be in the list.
                    MitgliederLaden(cbAktivMitglied);
                    CbAnzeigenWettbewerbe = false;
                    CbAnzeigenErgebnisse = false;
                }
            }
        }

        public bool CbSeiteNeuLaden
        {
            get { return cbSeiteNeuLaden; }
            set
            {
                // This setter has no change check, so every assignment, even of the same value,
                // makes the three commands check ButtonSichtbar again and reloads the members.
                cbSeiteNeuLaden = value;
                OnPropertyChanged();
                UpdateMitgliedCommand.NotifyCanExecuteChanged();
                NeuesMitgliedAnlegenCommand.NotifyCanExecuteChanged();
                LoeschMitgliedCommand.NotifyCanExecuteChanged();
                MitgliederLaden(cbAktivMitglied);
                CbAnzeigenWettbewerbe = false;
                CbAnzeigenErgebnisse = false;
            }
        }
    }
}
