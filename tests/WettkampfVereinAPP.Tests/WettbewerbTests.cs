/*
 * Tests the contest list and its editor. It covers filtering to active contests, loading a chosen
 * contest into the editor and saving it, creating a contest after a confirmation, deleting a
 * contest with its results, and locking buttons by user rights. The constructor seeds active
 * Pokal, inactive Altpokal, one result for each, and users Lea with rights 10 and Sam with rights
 * 20. Queued antworten answer the confirmation dialogs in order.
 */
using Xunit;

namespace WettkampfVereinAPP.Tests;

public class WettbewerbTests : AppTest
{
    public WettbewerbTests()
    {
        // The result rows refer to Pokal and Altpokal by ids 1 and 2, the ids these inserts are
        // expected to receive.
        Sql("INSERT INTO ver_wettbewerb_1001 (Verein, Name, Info, Runden_max, Runden_min, Runden_wertung, Datum_start, Datum_ende, Aktiv) VALUES "
            + "(1001, 'Pokal', 'Halle', 5, 2, 3, '2026-01-01', '2026-12-31', 1), (1001, 'Altpokal', '', 3, 1, 2, '2025-01-01', '2025-12-31', 0);"
            + "INSERT INTO ver_ergebnis_1001 (Id_wettbewerb, Id_mitglied, Datum, Punkte, Datum_letzte_Aenderung) VALUES "
            + "(1, 1, '2026-02-01', 9, '2026-02-01'), (2, 1, '2025-02-01', 7, '2025-02-01');"
            + "INSERT INTO ver_anwender_1001 (Id_Verein, Name, Vorname, Pwort, Rechte) VALUES (1001, 'Leser', 'Lea', 'lesepw', 10), (1001, 'Schreiber', 'Sam', 'schreibpw', 20);");
    }

    private void WettbewerbeSeite(string anwender = "Max", string passwort = "adminpw")
    {
        Anmelden(anwender, passwort);
        Tippe("Wettbewerbe");
    }

    [Fact]
    public void ListeMitUndOhneNurAktive()
    {
        WettbewerbeSeite();
        Assert.Contains("Altpokal", Seite);
        Tippe("nur aktive");
        string seite = Seite;
        Assert.Contains("Pokal", seite);
        Assert.DoesNotContain("Altpokal", seite);
    }

    [Fact]
    public void GewaehlterWettbewerbFuelltEditorUndWirdGespeichert()
    {
        WettbewerbeSeite();
        Waehle("Halle");
        Assert.Contains("Eingabe: Pokal", Seite);
        Assert.Contains("Datum: 2026-01-01", Seite);
        Bereich = "Wettbewerb ändern";
        Eingeben("Name:", "Pokal 2026");
        Eingeben("Datum Start:", "2026-02-01");
        // Offsets 0, 1 and 2 of the label "Max:" set maximum, minimum and scored rounds. A maximum
        // of 6 is kept, a minimum of 7 is refused so 2 stays, and scoring becomes 4, so the row
        // holds 6, 2 and 4.
        Eingeben("Max:", "6");
        Eingeben("Max:", "7", 1);
        Assert.Contains("Eingabe: 2", Seite); // Min über Max bleibt abgelehnt
        Eingeben("Max:", "4", 2);
        Eingeben("Info:", "Halle 2");
        Tippe("größtes Ergebnis gewinnt:");
        Tippe("(Speichern)");
        // After the sort toggle is tapped once, SortUp is expected to be 0.
        Assert.Equal("Pokal 2026\tHalle 2\t6\t2\t4\t2026-02-01 00:00:00\t0",
            Sql("SELECT Name, Info, Runden_max, Runden_min, Runden_wertung, Datum_start, SortUp FROM ver_wettbewerb_1001 WHERE Id = 1"));
        Assert.Contains("Pokal 2026", Seite);

        Bereich = null;
        Tippe("Wettkampf");
        Assert.Contains("Pokal 2026", Seite);
    }

    [Fact]
    public void NeuerWettbewerbWirdNachFrageAngelegtUndGewaehlt()
    {
        WettbewerbeSeite();
        // Answering Nein must leave the two seeded contests alone. Ja then creates Id 3 with a
        // placeholder name, active and visible, and selects it, so the rename is saved to Id 3.
        antworten.Enqueue("Nein");
        Tippe("(Wettbewerb anlegen)");
        Assert.Equal("2", Sql("SELECT COUNT(*) FROM ver_wettbewerb_1001"));
        antworten.Enqueue("Ja");
        Tippe("(Wettbewerb anlegen)");
        Assert.Equal("3\t1\t1", Sql("SELECT Id, Aktiv, Sichtbar FROM ver_wettbewerb_1001 WHERE Name = 'AA Neu Neu'"));
        Eingeben("Name:", "Sommerpokal");
        Tippe("(Speichern)");
        Assert.Equal("Sommerpokal", Sql("SELECT Name FROM ver_wettbewerb_1001 WHERE Id = 3"));
    }

    [Fact]
    public void LoeschenEntferntWettbewerbUndErgebnisse()
    {
        WettbewerbeSeite();
        Waehle("Halle");
        antworten.Enqueue("Ja");
        Tippe("(Löschen)");
        Assert.Contains("Meldung: Wettkampf Pokal löschen: Wirklich löschen?\nEs werden auch alle Ergebnisse unwiderruflich gelöscht!!! [Ja] [Nein]", ausgabe);
        // Deleting Pokal removes Id 1 from both tables, which leaves only Altpokal and its result.
        Assert.Equal("2", Sql("SELECT GROUP_CONCAT(Id) FROM ver_wettbewerb_1001"));
        Assert.Equal("2", Sql("SELECT GROUP_CONCAT(Id_wettbewerb) FROM ver_ergebnis_1001"));
        Assert.DoesNotContain("Halle", Seite);
        Tippe("(Speichern)"); // nichts gewählt: nichts zu speichern oder löschen
        Tippe("(Löschen)");
        // Only the delete confirmation produced a message, so with nothing selected both save and
        // delete stay silent.
        Assert.Single(ausgabe, z => z.StartsWith("Meldung:"));

        Tippe("Wettkampf");
        Assert.StartsWith("== Zuerst einen Wettbewerb auswählen ==", Seite);
    }

    [Theory]
    [InlineData("Lea", "lesepw", false, false)]
    [InlineData("Sam", "schreibpw", true, false)]
    public void RechteBestimmenSpeichernAnlegenUndLoeschen(string anwender, string passwort, bool schreiben, bool loeschen)
    {
        WettbewerbeSeite(anwender, passwort);
        Waehle("Halle");
        string seite = Seite;
        // Rights 10 lock save, create and delete. Rights 20 unlock save and create but still lock
        // delete.
        Assert.Equal(!schreiben, seite.Contains("(Speichern) gesperrt"));
        Assert.Equal(!schreiben, seite.Contains("(Wettbewerb anlegen) gesperrt"));
        Assert.Equal(!loeschen, seite.Contains("(Löschen) gesperrt"));
    }
}
