/*
 * Tests the competition view of one contest: how each member's results are scored, the filter and
 * sort switches, a member's own results, adding a result up to the round limit, editing a result,
 * and what read-only users may do. The constructor seeds Pokal with max 4, min 2 and 2 scored
 * rounds, four members, seven results with one invalid, and reader Lea. WettkampfSeite logs in,
 * selects Pokal and opens the Wettkampf tab. Teilnehmer cuts a member's summary out of the page
 * text for exact comparison.
 */
using Xunit;

namespace WettkampfVereinAPP.Tests;

public class WettkampfTests : AppTest
{
    public WettkampfTests()
    {
        Sql("INSERT INTO ver_wettbewerb_1001 (Verein, Name, Info, Runden_max, Runden_min, Runden_wertung, Datum_start, Datum_ende) VALUES "
            + "(1001, 'Pokal', 'Halle', 4, 2, 2, '2026-01-01', '2026-12-31');"
            + "INSERT INTO ver_mitglied_1001 (Verein, Name, Vorname) VALUES (1001, 'Berg', 'Anna'), (1001, 'Tal', 'Bernd'), (1001, 'Ost', 'Clara'), (1001, 'Weg', 'Dora');"
            + "INSERT INTO ver_ergebnis_1001 (Id_wettbewerb, Id_mitglied, Datum, Punkte, Eintrag_OK, Datum_letzte_Aenderung, Runde) VALUES "
            + "(1, 1, '2026-02-01', 9, 1, '2026-02-01', 1), (1, 1, '2026-03-01', 8, 1, '2026-03-01', 2), (1, 1, '2026-04-01', 10, 1, '2026-04-01', 3),"
            + "(1, 2, '2026-02-01', 7, 1, '2026-02-01', 1), (1, 2, '2026-03-01', 10, 0, '2026-03-01', 2), (1, 2, '2026-04-01', 6, 1, '2026-04-01', 3),"
            + "(1, 3, '2026-03-01', 10, 1, '2026-03-01', 1);"
            + "INSERT INTO ver_anwender_1001 (Id_Verein, Name, Vorname, Pwort, Rechte) VALUES (1001, 'Leser', 'Lea', 'lesepw', 10);");
    }

    private void WettkampfSeite(string anwender = "Max", string passwort = "adminpw")
    {
        Anmelden(anwender, passwort);
        Tippe("Wettbewerbe");
        Waehle("Halle");
        Tippe("Wettkampf");
    }

    /// <summary>
    /// Joins the first line containing the name with the next three trimmed lines. If the name is
    /// missing, FindIndex gives -1, Skip treats that as 0, and the start of the page is returned.
    /// </summary>
    private static string Teilnehmer(string seite, string name)
    {
        var zeilen = seite.Split('\n');
        int i = Array.FindIndex(zeilen, z => z.Contains(name));
        return string.Join(" ", zeilen.Skip(i).Take(4).Select(z => z.Trim()));
    }

    [Fact]
    public void OhneWettbewerbSagtDieSeiteDas()
    {
        Anmelden();
        Tippe("Wettkampf");
        string seite = Seite;
        Assert.StartsWith("== Zuerst einen Wettbewerb auswählen ==", seite);
        Assert.DoesNotContain("Teilnehmer", seite);
    }

    [Fact]
    public void TeilnehmerWerdenGewertet()
    {
        WettkampfSeite();
        string seite = Seite;
        Assert.Contains("Pokal", seite);
        Assert.Contains("Runden: max=4 min=2 Wertung=2", seite);
        // The best two valid results count. Anna gets 10 + 9 = 19, average 9.5. Bernd's invalid 10
        // is skipped, giving 7 + 6 = 13. Clara has one result, below the minimum of 2, so she gets
        // 0.
        Assert.Equal("Berg Anna Anzahl: 3 Ergebnis: 19 Schnitt: 9.5", Teilnehmer(seite, "Berg Anna"));
        Assert.Equal("Tal Bernd Anzahl: 2 Ergebnis: 13 Schnitt: 6.5", Teilnehmer(seite, "Tal Bernd"));
        Assert.Equal("Ost Clara Anzahl: 1 Ergebnis: 0 Schnitt: 0", Teilnehmer(seite, "Ost Clara"));
        Assert.Contains("Weg Dora", seite);
        Waehle("Ost Clara"); // gewählt gilt Runden_min ebenso
        Assert.Equal("Ost Clara Anzahl: 1 Ergebnis: 0 Schnitt: 0", Teilnehmer(Seite, "Ost Clara"));
    }

    [Fact]
    public void SchalterFilternUndSortieren()
    {
        WettkampfSeite();
        Tippe("(Seite neu laden)", 2); // sortiert nach Wertung
        string seite = Seite;
        Assert.True(seite.IndexOf("Berg Anna") < seite.IndexOf("Tal Bernd"));
        Assert.True(seite.IndexOf("Tal Bernd") < seite.IndexOf("Ost Clara"));

        Tippe("(Seite neu laden)", 1); // nur mit Ergebnis
        Assert.DoesNotContain("Weg Dora", Seite);

        // From 2026-03-01 Anna keeps 8 and 10, giving 18. Bernd keeps only a valid 6, which is
        // below the minimum, so he gets 0.
        Tippe("(Seite neu laden)", 2); // nur Ergebnisse ab Datum
        Eingeben("ab Datum:", "2026-03-01");
        seite = Seite;
        Assert.Equal("Berg Anna Anzahl: 2 Ergebnis: 18 Schnitt: 9", Teilnehmer(seite, "Berg Anna"));
        Assert.Equal("Tal Bernd Anzahl: 1 Ergebnis: 0 Schnitt: 0", Teilnehmer(seite, "Tal Bernd"));
    }

    [Fact]
    public void TeilnehmerZeigtSeineErgebnisse()
    {
        WettkampfSeite();
        Waehle("Tal Bernd");
        // Only the text after the Ergebnisse heading is checked, so a 9 shown elsewhere on the
        // page cannot match.
        string seite = Seite.Split("Ergebnisse")[1];
        Assert.Contains("Punkte: 7", seite);
        Assert.Contains("Punkte: 6", seite);
        Assert.Contains("Punkte: 10\n  Wertung: 0\n  Gültig: Nein", seite);
        Assert.DoesNotContain("Punkte: 9", seite);
    }

    [Fact]
    public void NeuesErgebnisInDerNaechstenRundeBisRundenMax()
    {
        WettkampfSeite();
        Waehle("Berg Anna");
        antworten.Enqueue("Ja");
        Tippe("(Neues Ergebnis)");
        // Anna already has rounds 1 to 3, so the new row, Id 8 after seven seeded rows, gets round
        // 4, 0 points, valid, and the logged-in user's name.
        Assert.Equal("4\t0\t1\tMuster Max", Sql("SELECT Runde, Punkte, Eintrag_OK, Geaendert_Von FROM ver_ergebnis_1001 WHERE Id = 8"));
        Assert.Contains("Ergebnis ändern", Seite);

        Tippe("(Neues Ergebnis)");
        // Round 4 reached the maximum of 4, so the second request is refused and the count stays
        // at 8.
        Assert.Contains(ausgabe, z => z.StartsWith("Meldung: Maximale Runden bereits erreicht: Im Wettbewerb sind maximal 4 Runden erlaubt."));
        Assert.Equal("8", Sql("SELECT COUNT(*) FROM ver_ergebnis_1001"));
    }

    [Fact]
    public void ErgebnisAendernUndSpeichern()
    {
        WettkampfSeite();
        Waehle("Berg Anna");
        Waehle("Punkte: 10");
        Bereich = "Ergebnis ändern";
        // Offsets 0 to 4 after "Runde:" set round, date and points, toggle validity and set info.
        Eingeben("Runde:", "5");
        Eingeben("Runde:", "2026-05-01", 1);
        Eingeben("Runde:", "12.5", 2);
        Tippe("Runde:", 3);
        Eingeben("Runde:", @"Regen\Wind", 4);
        Tippe("(Speichern)");
        Assert.Equal("5\t2026-05-01 00:00:00\t12.5\t0\tRegen\\Wind",
            Sql("SELECT Runde, Datum, Punkte, Eintrag_OK, Info FROM ver_ergebnis_1001 WHERE Id = 3"));
        string seite = Seite;
        Assert.DoesNotContain("Ergebnis ändern", seite);
        // Result Id 3 is now invalid, so Anna keeps 9 and 8: 17, average 8.5.
        Assert.Equal("Berg Anna Anzahl: 2 Ergebnis: 17 Schnitt: 8.5", Teilnehmer(seite, "Berg Anna"));
    }

    [Fact]
    public void NurLesenDarfNichtAnlegenOderAendern()
    {
        WettkampfSeite("Lea", "lesepw");
        Waehle("Berg Anna");
        Assert.Contains("(Neues Ergebnis) gesperrt", Seite);
        Waehle("Punkte: 10");
        // A reader can select a result but gets no edit section.
        Assert.DoesNotContain("Ergebnis ändern", Seite);
    }
}
