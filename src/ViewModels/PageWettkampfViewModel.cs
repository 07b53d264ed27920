/*
 * Shows a club competition's results page. Members and results are fetched as JSON through
 * DatenLaden and merged into participants with scores. Each participant's best scoring rounds are
 * counted, and they are ranked by average. UpdateSeite is the central refresh: it loads results,
 * then members, then builds the participant list in TeilnehmerLaden, which needs both lists
 * already filled. The selected competition, club and user (wettbewerbWahl, vereinWahl,
 * anwenderWahl) are shared by every method. Changing a switch or the date reloads the page.
 * Selecting a participant recalculates that participant's details in TeilnehmerDetail.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using WettkampfVereinAPP.Services;
using WettkampfVereinAPP.Models;



namespace WettkampfVereinAPP.ViewModels;
public partial class PageWettkampfViewModel : BaseViewModel
{
    /// <summary>
    /// All loaded results of the selected competition; TeilnehmerLaden distributes them to the
    /// participants.
    /// </summary>
    public ObservableCollection<Ergebnis> ErgebnisListe { get; set; } = new ObservableCollection<Ergebnis>();
    /// <summary>
    /// The participants shown in the list, already filtered and sorted by TeilnehmerLaden.
    /// </summary>
    public ObservableCollection<Teilnehmer> TeilnehmerListe { get; set; } = new ObservableCollection<Teilnehmer>();
    /// <summary>
    /// The results of TeilnehmerWahl only, filled by TeilnehmerDetail for the detail view.
    /// </summary>
    public ObservableCollection<Ergebnis> ErgebnisListeTeilnehmer { get; set; } = new ObservableCollection<Ergebnis>();


    Ergebnis? ergebnisWahl;

    /// <summary>
    /// enthält das Ergebnis der Markierte Zeile
    /// </summary>
    public Ergebnis? ErgebnisWahl
    {
        get
        {
            return ergebnisWahl;
        }
        set
        {
            if (ergebnisWahl != value)
            {
                // Users with read-only rights can never change the selection, so for them the old
                // value stays, even when null is assigned.
                if (anwenderWahl.RechteEnum != Anwender.Rechte_enum.Lesen)
                {
                    ergebnisWahl = value;
                    OnPropertyChanged(nameof(ErgebnisWahl));
                }
            }
        }
    }

    Teilnehmer teilnehmerWahl;

    /// <summary>
    /// enthält den Teilnehmer dessen Liste der Ergebnisse angezeigt wird
    /// </summary>
    public Teilnehmer TeilnehmerWahl
    {
        get
        {
            return teilnehmerWahl;
        }
        set
        {
            // This is true for any non-null value, even the same participant, so reselecting a
            // participant still recalculates its details. Assigning null only passes when
            // something is currently selected.
            if (teilnehmerWahl != value || value != null)
            {
                // Selection is allowed when the competition is visible, or when it is hidden and
                // the user has more than read rights.
                if ((anwenderWahl.RechteEnum != Anwender.Rechte_enum.Lesen && !wettbewerbWahl.SichtbarBool) || wettbewerbWahl.SichtbarBool)
                {
                    teilnehmerWahl = value;
                    if (value != null)
                    {
                        TeilnehmerDetail();
                    }
                    // A result chosen for the previous participant must not stay selected for the
                    // new one.
                    ErgebnisWahl = null;
                    OnPropertyChanged(nameof(TeilnehmerWahl));
                }
            }
        }
    }

    bool cbTeilnehmerMitErgebnis;

    /// <summary>
    /// bei true werden nur die Teilnehmer angezeigt, die Ergebnisse erreicht haben
    /// </summary>
    public bool CbTeilnehmerMitErgebnis
    {
        get { return cbTeilnehmerMitErgebnis; }
        set
        {
            if (cbTeilnehmerMitErgebnis != value)
            {
                cbTeilnehmerMitErgebnis = value;
                OnPropertyChanged(nameof(CbTeilnehmerMitErgebnis));
                // Only rebuilds participants from the lists already in memory; nothing is fetched
                // from the server here.
                TeilnehmerLaden();
            }
        }
    }
    bool cbSeiteNeuLaden;

    /// <summary>
    /// wird bei einer Aenderung der Checkbox die die Seite neu geladen
    /// </summary>
    public bool CbSeiteNeuLaden
    {
        get { return cbSeiteNeuLaden; }
        set
        {
            // ein gelöschter Wettbewerb (null) heißt: kein Wettbewerb gewählt
            wettbewerbWahl ??= new Wettbewerb();
            cbSeiteNeuLaden = value;
            OnPropertyChanged(nameof(CbSeiteNeuLaden));
            // Clearing the selection before UpdateSeite means the reload does not reselect any
            // participant.
            TeilnehmerWahl = null;
            UpdateSeite(TeilnehmerWahl);
        }
    }

    bool switchNurMitEgebnis;

    public bool SwitchNurMitEgebnis
    {
        get { return switchNurMitEgebnis; }
        set
        {
            switchNurMitEgebnis = value;
            OnPropertyChanged(nameof(SwitchNurMitEgebnis));
            // Each of these switches calls UpdateSeite, so one change fetches results and members
            // from the server again.
            UpdateSeite(TeilnehmerWahl);
        }
    }
    bool switchSortierNachWertung;

    public bool SwitchSortierNachWertung
    {
        get { return switchSortierNachWertung; }
        set
        {
            switchSortierNachWertung = value;
            OnPropertyChanged(nameof(SwitchSortierNachWertung));
            UpdateSeite(TeilnehmerWahl);
        }
    }

    bool switchNurGueltigeErgebnisse;

    /// <summary>
    /// bei true werden nur die Ergebnisse verwendet, die einen bestimmten Zeitraum entsprechen
    /// </summary>
    public bool SwitchNurGueltigeErgebnisse
    {
        get { return switchNurGueltigeErgebnisse; }
        set
        {
            switchNurGueltigeErgebnisse = value;
            OnPropertyChanged(nameof(SwitchNurGueltigeErgebnisse));
            UpdateSeite(TeilnehmerWahl);
        }
    }

    DateTime datumNurErgebnisseAb;

    /// <summary>
    /// nur Ergebnisse in dem Zeitraum ab diesem Datum bis heute werden angezeigt und gewertet
    /// nach Aenderung wird die Seite neu geladen
    /// </summary>
    public DateTime DatumNurErgebnisseAb
    {
        get { return datumNurErgebnisseAb; }
        set
        {
            datumNurErgebnisseAb = value;
            OnPropertyChanged(nameof(DatumNurErgebnisseAb));
            UpdateSeite(TeilnehmerWahl);
        }
    }

    [ObservableProperty]
    bool cbAnzeigenOk;

    [ObservableProperty]
    string wettbewerbName;

    [ObservableProperty]
    string wettbewerbRundenInfo;

    [ObservableProperty]
    bool wettbewerbRbSortUp;

    [ObservableProperty]
    bool wettbewerbRbSortDown;

    /// <summary>
    /// konstruktor
    /// </summary>
    public PageWettkampfViewModel()
    {
        // Assigning through the property rather than the field triggers UpdateSeite, so the page
        // loads once when the view model is created.
        DatumNurErgebnisseAb = DateTime.Today;
    }

    /// <summary> lädt die Liste mit den Mitgliedern</summary>
    /// <param name="nurAktiv">bei true nur aktive Mitglieder</param>
    public async void MitgliederLaden(bool nurAktiv)
    {
        string liste = "";
        string sqlWhere = "", sqlText;
        List<Mitglied> listeM = new List<Mitglied>();
        sqlWhere = " ";
        // The club number is part of the table name, so each club reads its own member table.
        sqlText = string.Format("select * from ver_mitglied_{0} {1} order by name,vorname ", vereinWahl.Nummer, sqlWhere);

        if (!TesteInternet.testeInternet())
        {
            await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
            return;
        }
        // ladeMitSql is synchronous, so when the internet test passes this method reaches no await
        // and finishes before control returns to UpdateSeite.
        liste = DatenLaden.ladeMitSql(vereinWahl.Nummer, sqlText);
        // On the server's error text listeM stays empty, so the member list below is cleared
        // instead of keeping stale members.
        if (!liste.Contains("Verein oder Benutzername oder Passwort falsch"))
        {
            listeM = JsonSerializer.Deserialize<List<Mitglied>>(liste);
        }
        anwenderWahl.ListeVereinMitglieder.Clear();
        foreach (Mitglied m in listeM)
        {
            anwenderWahl.ListeVereinMitglieder.Add(m);
        }

    }
    /// <summary>
    /// füllt die Liste mit den Teilnehmenden am Wettbewerb
    /// </summary>
    public void TeilnehmerLaden()
    {
        wettbewerbWahl.DictionaryTeilnehmer.Clear();

        foreach (Mitglied m in anwenderWahl.ListeVereinMitglieder)
        {
            // In an active competition only active members take part; in a finished one every
            // member is included.
            if ((m.AktivBool && wettbewerbWahl.AktivBool) || !wettbewerbWahl.AktivBool)
            {
                Teilnehmer t = new Teilnehmer(false, m.Id, m.Name, m.Vorname, m.Info, m.AktivBool);
                t.Runden = 0;
                t.Anzahl_Ergebnisse = 0;
                t.Ergebnis = 0;
                t.ListeErgebnis = new List<Ergebnis>();
                // Keyed by member Id, so results can be matched to their participant by
                // Id_mitglied.
                wettbewerbWahl.DictionaryTeilnehmer.Add(t.Id, t);
            }
        }

        Teilnehmer teilnehmer;

        foreach (Ergebnis e in ErgebnisListe)
        {
            // Results whose member is not in the dictionary, for example an inactive member in an
            // active competition, are ignored.
            if (wettbewerbWahl.DictionaryTeilnehmer.TryGetValue(e.Id_mitglied, out teilnehmer))
            {
                // Only entries marked OK count as rounds; other entries still go into the
                // participant's list below.
                if (e.Eintrag_OKBool)
                {
                    teilnehmer.Runden += 1;
                    teilnehmer.Anzahl_Ergebnisse += 1;
                    if ((anwenderWahl.RechteEnum != Anwender.Rechte_enum.Lesen && !wettbewerbWahl.SichtbarBool) || wettbewerbWahl.SichtbarBool)
                    {
                        // ErgebnisListe is ordered by member and then by points (descending when
                        // SortUpBool), so the first Runden_wertung valid entries are the best
                        // ones. Example: Runden_wertung 2 and points 9, 7, 5 give Ergebnis 16; the
                        // 5 gets Wertung 0.
                        if (teilnehmer.Anzahl_Ergebnisse <= wettbewerbWahl.Runden_wertung)
                        {
                            teilnehmer.Ergebnis += e.Punkte;
                            e.Wertung = e.Punkte;
                        }
                        else
                        {
                            e.Wertung = 0;
                        }
                    }
                }
                teilnehmer.ListeErgebnis.Add(e);
            }
        }
        List<Teilnehmer> listeSort;
        listeSort = new List<Teilnehmer>();
        TeilnehmerListe.Clear();
        foreach (KeyValuePair<int, Teilnehmer> kvp in wettbewerbWahl.DictionaryTeilnehmer)
        {
            teilnehmer = kvp.Value;
            // Participants with fewer valid results than Runden_min get score and average reset to
            // 0.
            if (teilnehmer.Anzahl_Ergebnisse >= wettbewerbWahl.Runden_min)
            {
                if (teilnehmer.Anzahl_Ergebnisse > 0)
                {
                    // With more results than counted rounds, the sum is divided by Runden_wertung.
                    // In the example 16 / 2 gives 8. Otherwise it is divided by the actual count,
                    // which the check above keeps above zero.
                    if (wettbewerbWahl.Runden_wertung < teilnehmer.Anzahl_Ergebnisse)
                    {
                        teilnehmer.ErgebnisDurchschnitt = teilnehmer.Ergebnis / wettbewerbWahl.Runden_wertung;
                    }
                    else
                    {
                        teilnehmer.ErgebnisDurchschnitt = teilnehmer.Ergebnis / teilnehmer.Anzahl_Ergebnisse;
                    }
                }
            }
            else
            {
                teilnehmer.Ergebnis = 0;
                teilnehmer.ErgebnisDurchschnitt = 0;
            }
            // In an active competition the switch decides whether participants without results are
            // listed. A finished competition always lists only participants with results.
            if (wettbewerbWahl.AktivBool)
            {
                if ((SwitchNurMitEgebnis && teilnehmer.Anzahl_Ergebnisse > 0) || SwitchNurMitEgebnis == false)
                {
                    listeSort.Add(teilnehmer);
                }
            }
            
            else
            // bei beendeten Wettbewerbe nur die, die ein Ergebnis haben
            if (teilnehmer.Anzahl_Ergebnisse > 0)
            {
                listeSort.Add(teilnehmer);
            }
        }
        if (SwitchSortierNachWertung)
        {
            // When SortUpBool is set, the comparer puts higher averages first. Otherwise lower
            // averages come first, matching the order used for the results.
            if (wettbewerbWahl.SortUpBool)
            {
                listeSort.Sort(
                                   delegate (Teilnehmer r, Teilnehmer l)
                                   {
                                       return l.ErgebnisDurchschnitt.CompareTo(r.ErgebnisDurchschnitt);
                                   });
            }
            else
            {
                listeSort.Sort(
                delegate (Teilnehmer r, Teilnehmer l)
                {
                    return r.ErgebnisDurchschnitt.CompareTo(l.ErgebnisDurchschnitt);
                });
            }
        }
        foreach (Teilnehmer t in listeSort)
        {
            TeilnehmerListe.Add(t);
        }
    }

    /// <summary>
    /// lädt die Ergebnisse
    /// </summary>
    public async void ErgebnisseLaden()
    {
        string liste = "";
        string sqlWhere, sqlText, sqlOrderBy;
        List<Ergebnis> listeE = new List<Ergebnis>();
        // Id_Gruppe = -1 selects individual results, the same value NeuesErgebnisAnlegen writes
        // for new entries.
        sqlWhere = string.Format(" where Id_wettbewerb = {0} and Id_Gruppe=-1 ", wettbewerbWahl.Id);
        if (wettbewerbWahl.SortUpBool)
        {
            // The points order matters: TeilnehmerLaden counts the first Runden_wertung entries
            // per member as the best ones.
            sqlOrderBy = " punkte DESC ";
        }
        else
        {
            sqlOrderBy = " punkte ";
        }
        sqlText = string.Format("select * from ver_ergebnis_{0} {1} order by Id_mitglied, {2}, runde", vereinWahl.Nummer, sqlWhere, sqlOrderBy);

        if (!TesteInternet.testeInternet())
        {
            await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
            return;
        }
        liste = DatenLaden.ladeMitSql(vereinWahl.Nummer, sqlText);
        // A response starting with "Verein" is treated as the server's error message. It leaves
        // listeE empty, so ErgebnisListe is cleared.
        if (!liste.StartsWith("Verein"))
        {
            listeE = JsonSerializer.Deserialize<List<Ergebnis>>(liste);
        }
        ErgebnisListe.Clear();
        foreach (Ergebnis e in listeE)
        {
            // The date filter applies only when both switches are on. In every other case the
            // following condition is true and every result is taken.
            if (SwitchNurMitEgebnis && SwitchNurGueltigeErgebnisse)
            {
                if (e.DatumDate >= DatumNurErgebnisseAb)
                {
                    // Loaded entries are existing database rows, so they are marked as not new.
                    e.Neuer_Eintrag = false;
                    ErgebnisListe.Add(e);
                }
            }
            else
            if (!SwitchNurGueltigeErgebnisse || !SwitchNurMitEgebnis)
            {
                e.Neuer_Eintrag = false;
                ErgebnisListe.Add(e);
            }
        }
    }

    /// <summary>
    /// legt in der Datenbank einen neuen Eintrag an
    /// </summary>
    [RelayCommand(CanExecute = nameof(ErgebnisAenderbar))]
    public async void NeuesErgebnisAnlegen()
    {
        if (TeilnehmerWahl == null) { return; }
        if (!TesteInternet.testeInternet())
        {
            await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
            return;
        }
        // Anzahl_Ergebnisse is the count of valid results computed by TeilnehmerDetail or
        // TeilnehmerLaden. Once it reaches Runden_max, no further round may be created.
        if (TeilnehmerWahl.Anzahl_Ergebnisse >= wettbewerbWahl.Runden_max)
        {
            await Shell.Current.DisplayAlert("Maximale Runden bereits erreicht", string.Format("Im Wettbewerb sind maximal {0} Runden erlaubt.\nEs wurden bereits {1} gültige Ergebnisse erfasst. \n",
                wettbewerbWahl.Runden_max.ToString(), TeilnehmerWahl.Anzahl_Ergebnisse.ToString()), "OK");
            return;
        }
        bool antwort = await Shell.Current.DisplayAlert("Neues Ergebnis", "wirklich anlegen?", "Ja", "Nein");
        if (antwort)
        {
            Ergebnis e = new Ergebnis();
            e.Neuer_Eintrag = true;
            e.Id_wettbewerb = wettbewerbWahl.Id;
            e.Id_mitglied = TeilnehmerWahl.Id;
            e.Id_gruppe = -1;
            e.Eintrag_OKBool = true;
            e.DatumDate = DateTime.Now;
            // Numbers the new round one above the participant's highest existing round.
            e.Runde = TeilnehmerWahl.AktuellHoechsteRundennummer() + 1;
            // Aktuell höchste Rundennummer+ 1; 
            e.Datum_letzte_AenderungDate = DateTime.Now;
            e.Geaendert_Von = string.Format("{0} {1}", anwenderWahl.Name, anwenderWahl.Vorname);
            ErgebnisListe.Add(e);
            // Inserted at the front; TeilnehmerDetail below re-sorts the list anyway.
            TeilnehmerWahl.ListeErgebnis.Insert(0, e);
            TeilnehmerWahl.Anzahl_Ergebnisse += 1;
            // Saving needs the competition as well as the result.
            DatenSpeichern.speichernMitSql(vereinWahl.Nummer, e.ergebnis_speichern(wettbewerbWahl));
            // Cleared after saving, so a later UpdateErgebnis on this object saves it as an
            // existing entry.
            e.Neuer_Eintrag = false;

            string liste = "";
            string sqlWhere, sqlText;
            List<Ergebnis> listeE = new List<Ergebnis>();
            // The saved entry has 0 points, is valid and belongs to this participant. The newest
            // such row by Id is taken as the one just created, so its database Id can be copied
            // into the local object.
            sqlWhere = string.Format(" where Id_wettbewerb = {0} and Id_Gruppe=-1 and Punkte=0 and Eintrag_OK=1 and Id_mitglied={1} ", wettbewerbWahl.Id, teilnehmerWahl.Id);
            sqlText = string.Format("select * from ver_ergebnis_{0} {1} order by Id DESC", vereinWahl.Nummer, sqlWhere);

            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }
            liste = DatenLaden.ladeMitSql(vereinWahl.Nummer, sqlText);
            if (!liste.StartsWith("Verein"))
            {
                listeE = JsonSerializer.Deserialize<List<Ergebnis>>(liste);
            }
            // If the lookup finds nothing, the local entry keeps its Id from the constructor.
            if (listeE.Count > 0)
            {
                e.Id = listeE[0].Id;
            }
            TeilnehmerDetail();
            // Selects the new entry right away so its points can be entered and saved with
            // UpdateErgebnis. For read-only users the setter ignores this, but the command's
            // CanExecute already excludes them.
            ErgebnisWahl = e;
        }
    }

    /// <summary>
    /// wird in der Datenbank der Eintrag geändert
    /// </summary>
    [RelayCommand(CanExecute = nameof(ErgebnisAenderbar))]
    public async void UpdateErgebnis()
    {
            // Saves the selected entry under the current user's name and time. Then it
            // recalculates the participant's scores and clears the selection.
            if (ErgebnisWahl == null) { return; }
            ErgebnisWahl.Datum_letzte_AenderungDate = DateTime.Now;
            ErgebnisWahl.Geaendert_Von = string.Format("{0} {1}", anwenderWahl.Name, anwenderWahl.Vorname);
            if (!TesteInternet.testeInternet())
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }
            DatenSpeichern.speichernMitSql(vereinWahl.Nummer, ErgebnisWahl.ergebnis_speichern(wettbewerbWahl));
            TeilnehmerDetail();
            ErgebnisWahl = null;
    }

    /// <summary>
    /// lädt die Listen neu
    /// </summary>
    /// <param name="teilnehmer">wird durch TeilnehmerWahl ersetzt; nach dem Laden wird erneut der Teilnehmer mit dessen Id als TeilnehmerWahl gesetzt. Ist er null, wird kein Teilnehmer als TeilnehmerWahl gesetzt
    /// </param>
    [RelayCommand]
    public void UpdateSeite(Teilnehmer teilnehmer)
    {
        wettbewerbWahl ??= new Wettbewerb();
        teilnehmer = TeilnehmerWahl;
        // Switching to false and back to true forces a change notification even if the value was
        // already true. The branch below sets the final value.
        CbAnzeigenOk = false;
        CbAnzeigenOk = true;

        // An Id of -1 or less means no competition is chosen. The title then asks the user to pick
        // one first.
        if (wettbewerbWahl.Id > -1)
        {
            Title = "";
            CbAnzeigenOk = true;
        }
        else
        {
            Title = "Zuerst einen Wettbewerb auswählen";
            CbAnzeigenOk = false;
        }
        ErgebnisListeTeilnehmer.Clear();
        TeilnehmerListe.Clear();
        // These three calls must stay in this order: TeilnehmerLaden reads ErgebnisListe and the
        // member list that the two loaders have just refilled.
        ErgebnisseLaden();
        MitgliederLaden(false);
        TeilnehmerLaden();

        if (teilnehmer != null)
        {
            // Selects the fresh object with the same Id from the new list, which triggers
            // TeilnehmerDetail through the setter. If no entry matches, the previous object stays
            // selected.
            foreach (Teilnehmer t in TeilnehmerListe)
            {
                if (t.Id == teilnehmer.Id)
                {
                    TeilnehmerWahl = t;
                }
            }
        }
        else
        {
            TeilnehmerWahl = null;
        }

        if (wettbewerbWahl.Id > -1)
        {
            WettbewerbName = string.Format("{0}", wettbewerbWahl.Name);
            if (!wettbewerbWahl.AktivBool)
            {
                // Marks finished competitions in the heading.
                WettbewerbName += " (beendet)";
            }
            WettbewerbRundenInfo = string.Format("Runden: max={0} min={1} Wertung={2}", wettbewerbWahl.Runden_max, wettbewerbWahl.Runden_min, wettbewerbWahl.Runden_wertung);
            WettbewerbRbSortDown = wettbewerbWahl.RbSortDown;
            WettbewerbRbSortUp = wettbewerbWahl.RbSortUp;
        }
        // Both commands use ErgebnisAenderbar as CanExecute, so buttons are re-enabled or disabled
        // after the competition or rights change.
        NeuesErgebnisAnlegenCommand.NotifyCanExecuteChanged();
        UpdateErgebnisCommand.NotifyCanExecuteChanged();
    }
    /// <summary>
    /// Results may be created or changed only in a chosen, active competition by a user with more
    /// than read rights.
    /// </summary>
    public bool ErgebnisAenderbar()
    {
        if (wettbewerbWahl.Id > -1 && wettbewerbWahl.AktivBool && anwenderWahl.RechteEnum != Anwender.Rechte_enum.Lesen)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// wertet die Ergebnisse des markierten Teilnehmers aus 
    /// und zeigt die Ergebnisdetails des Teilnehmers
    /// </summary>

    void TeilnehmerDetail()
    {
        // Requires a non-null TeilnehmerWahl; the setter and both commands call it only after such
        // a check. Totals are reset first because this recalculates from the participant's own
        // ListeErgebnis instead of adding onto the values from TeilnehmerLaden.
        TeilnehmerWahl.Runden = 0;
        TeilnehmerWahl.Anzahl_Ergebnisse = 0;
        TeilnehmerWahl.Ergebnis = 0;
        TeilnehmerWahl.ErgebnisDurchschnitt = 0;
        // Sorted by points in the direction of the competition, so the best entries come first and
        // the counting loop scores exactly those.
        if (wettbewerbWahl.SortUpBool)
        {
            TeilnehmerWahl.ListeErgebnis.Sort(
                                               delegate (Ergebnis r, Ergebnis l)
                                               {
                                                   return l.Punkte.CompareTo(r.Punkte);
                                               });
        }
        else
        {
            TeilnehmerWahl.ListeErgebnis.Sort(
                                               delegate (Ergebnis r, Ergebnis l)
                                               {
                                                   return r.Punkte.CompareTo(l.Punkte);
                                               });
        }
        foreach (Ergebnis e in TeilnehmerWahl.ListeErgebnis)
        {
            if (e.Eintrag_OKBool)
            {
                TeilnehmerWahl.Runden += 1;
                TeilnehmerWahl.Anzahl_Ergebnisse += 1;
                // The same rule as in TeilnehmerLaden: the first Runden_wertung valid entries
                // score, and later ones get Wertung 0.
                if (TeilnehmerWahl.Anzahl_Ergebnisse <= wettbewerbWahl.Runden_wertung)
                {
                    TeilnehmerWahl.Ergebnis += e.Punkte;
                    e.Wertung = e.Punkte;
                }
                else
                {
                    e.Wertung = 0;
                }
            }
        }
        // Below Runden_min the participant scores 0. Otherwise the average uses the same divisor
        // choice as TeilnehmerLaden.
        if (TeilnehmerWahl.Anzahl_Ergebnisse < wettbewerbWahl.Runden_min)
        {
            TeilnehmerWahl.Ergebnis = 0;
            TeilnehmerWahl.ErgebnisDurchschnitt = 0;
        }
        else if (TeilnehmerWahl.Anzahl_Ergebnisse > 0)
        {
            if (wettbewerbWahl.Runden_wertung < TeilnehmerWahl.Anzahl_Ergebnisse)
            {
                TeilnehmerWahl.ErgebnisDurchschnitt = TeilnehmerWahl.Ergebnis / wettbewerbWahl.Runden_wertung;
            }
            else
            {
                TeilnehmerWahl.ErgebnisDurchschnitt = TeilnehmerWahl.Ergebnis / TeilnehmerWahl.Anzahl_Ergebnisse;
            }
        }
        // Unless sorting by score is requested, the detail list is shown newest round first, after
        // the scores have been computed from the points order.
        if (!SwitchSortierNachWertung)
        {
            TeilnehmerWahl.ListeErgebnis.Sort(
                                               delegate (Ergebnis r, Ergebnis l)
                                               {
                                                   return l.Runde.CompareTo(r.Runde);
                                               });
        }
        ErgebnisListeTeilnehmer.Clear();
        foreach (Ergebnis e in TeilnehmerWahl.ListeErgebnis)
        {
            ErgebnisListeTeilnehmer.Add(e);
        }
    }



}
