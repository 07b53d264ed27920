/*
 * Holds one participant's round count, results and average for bound views, and shows through a
 * red or green label color whether the recorded result count reaches the minimum rounds of
 * wettbewerbWahl.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Models;

public partial class Teilnehmer : Mitglied
{
    [ObservableProperty]
    private int runden;
    private int anzahl_Ergebnisse;
    [ObservableProperty]
    private double ergebnis;
    [ObservableProperty]
    public double ergebnisDurchschnitt;
    [ObservableProperty]
    public Color farbeLableAnzahlErgebnisse;
    [ObservableProperty]
    private List<Ergebnis> listeErgebnis;
    public Teilnehmer() : base()
    {
        listeErgebnis = new List<Ergebnis>();
        // Only this parameterless constructor sets Id to -1; the other constructor passes its Id
        // on to the base class.
        Id = -1;
    }

    public Teilnehmer(bool Neuer_Eintrag, int Id, string Name, string Vorname, string Info, bool Aktiv)
        : base(Neuer_Eintrag, Id, Name, Vorname, Info, Aktiv)
    {
        runden = 0;
        ergebnis = 0;
        anzahl_Ergebnisse = 0;
        listeErgebnis = new List<Ergebnis>();
    }

    /// <summary>
    /// Anzahl an Ergebnissen , also Runden die dieser Teilnehmer gelaufen ist
    /// </summary>
    public int Anzahl_Ergebnisse
    {
        get => anzahl_Ergebnisse;
        set
        {
            anzahl_Ergebnisse = value;
            OnPropertyChanged(nameof(Anzahl_Ergebnisse));
            // With no wettbewerbWahl set, the color is always green; for example, with Runden_min
            // 3, two results give red and three give green.
            if (wettbewerbWahl != null && anzahl_Ergebnisse < wettbewerbWahl.Runden_min)
            {
                FarbeLableAnzahlErgebnisse = Colors.Red;
                OnPropertyChanged(nameof(FarbeLableAnzahlErgebnisse));
            }
            else
            {
                FarbeLableAnzahlErgebnisse = Colors.Green;
                OnPropertyChanged(nameof(FarbeLableAnzahlErgebnisse));
            }
        }
    }

    /// <summary>
    /// Scans every result for the largest Runde and returns 0 for an empty list, or when every
    /// Runde is 0 or negative.
    /// </summary>
    public int AktuellHoechsteRundennummer()
    {
        int i = 0;
        foreach (Ergebnis e in listeErgebnis)
        {
            if (e.Runde > i)
                i = e.Runde;
        }
        return i;
    }

}
