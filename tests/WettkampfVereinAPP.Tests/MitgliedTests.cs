/*
 * Tests of the members tab. The constructor seeds two competitions, three members (one of them
 * inactive), their results and a read-only user Lea, and each test logs in and opens the
 * Mitglieder tab. The tests cover the active filter, the competitions and results shown for a
 * chosen member, editing, creating, deleting by swipe, and what read-only rights lock.
 */
using Xunit;

namespace WettkampfVereinAPP.Tests;

public class MitgliedTests : AppTest
{
    public MitgliedTests()
    {
        // On a fresh schema the rows get Ids in insert order: members Anna 1, Bernd 2, Carl 3 and
        // competitions Pokal 1, Cup 2. Anna has results 9 and 8.5 in Pokal and 6 in Cup, and Bernd
        // has 5 in Cup.
        Sql("INSERT INTO ver_wettbewerb_1001 (Verein, Name, Info, Runden_max, Datum_start, Datum_ende) VALUES "
            + "(1001, 'Pokal', 'Halle', 5, '2026-01-01', '2026-12-31'), (1001, 'Cup', 'Platz', 5, '2026-01-01', '2026-12-31');"
            + "INSERT INTO ver_mitglied_1001 (Verein, Name, Vorname, Info, Aktiv) VALUES "
            + "(1001, 'Berg', 'Anna', 'Jugend', 1), (1001, 'Tal', 'Bernd', '', 1), (1001, 'Alt', 'Carl', '', 0);"
            + "INSERT INTO ver_ergebnis_1001 (Id_wettbewerb, Id_mitglied, Datum, Punkte, Datum_letzte_Aenderung, Runde) VALUES "
            + "(1, 1, '2026-02-01', 9, '2026-02-01', 1), (1, 1, '2026-03-01', 8.5, '2026-03-01', 2), (2, 1, '2026-04-01', 6, '2026-04-01', 1),"
            + "(2, 2, '2026-04-02', 5, '2026-04-02', 1);"
            + "INSERT INTO ver_anwender_1001 (Id_Verein, Name, Vorname, Pwort, Rechte) VALUES (1001, 'Leser', 'Lea', 'lesepw', 10);");
    }

    private void MitgliederSeite(string anwender = "Max", string passwort = "adminpw")
    {
        Anmelden(anwender, passwort);
        Tippe("Mitglieder");
    }

    [Fact]
    public void ListeMitUndOhneNurAktive()
    {
        MitgliederSeite();
        Assert.DoesNotContain("Alt Carl", Seite);
        Tippe("nur aktive");
        Assert.Contains("Alt Carl", Seite);
    }

    [Fact]
    public void MitgliedZeigtWettbewerbeUndDortSeineErgebnisse()
    {
        MitgliederSeite();
        Waehle("Berg Anna");
        string seite = Seite;
        Assert.Contains("Wettbewerbe zum Mitglied", seite);
        Assert.Contains("Pokal", seite);
        Assert.Contains("Cup", seite);
        // Halle is Pokal's info text, so this picks Pokal, and only Anna's two Pokal results may
        // show, not her Cup result 6.
        Waehle("Halle");
        seite = Seite;
        Assert.Contains("Ergebnisse zum Wettbewerb", seite);
        Assert.Contains("Punkte: 8.5", seite);
        Assert.Contains("Punkte: 9", seite);
        Assert.DoesNotContain("Punkte: 6", seite);

        Tippe("nur aktive");
        // Carl has no results, so after switching to him neither competitions nor points from Anna
        // may remain.
        Waehle("Alt Carl");
        seite = Seite;
        Assert.DoesNotContain("Pokal", seite);
        Assert.DoesNotContain("Punkte:", seite);
    }

    [Fact]
    public void MitgliedAendernUndSpeichern()
    {
        MitgliederSeite();
        Waehle("Berg Anna");
        // From the edit form's heading on, k counts its controls: 0 is the first name, 1 the name,
        // 2 the info and 3 the active control, as the saved row below confirms.
        Bereich = "Mitglied ändern";
        Eingeben("Vorname:", "Anne");
        Eingeben("Vorname:", "Berger", 1);
        Eingeben("Vorname:", @"Senioren\Halle", 2);
        Tippe("Vorname:", 3);
        Tippe("(Speichern)");
        // mariadb's raw output keeps the single backslash, and Aktiv 0 comes from the one tap on
        // the active control.
        Assert.Equal("Anne\tBerger\tSenioren\\Halle\t0", Sql("SELECT Vorname, Name, Info, Aktiv FROM ver_mitglied_1001 WHERE Id = 1"));
        // Anne Berger is now inactive, so the active filter drops her from the list.
        Assert.DoesNotContain("Berger Anne", Seite);
    }

    [Fact]
    public void NeuesMitgliedWirdNachFrageAngelegtUndGewaehlt()
    {
        MitgliederSeite();
        antworten.Enqueue("Nein");
        Tippe("(Neues Mitglied)");
        Assert.Equal("3", Sql("SELECT COUNT(*) FROM ver_mitglied_1001"));
        antworten.Enqueue("Ja");
        Tippe("(Neues Mitglied)");
        Assert.Equal("4\tAA\t1", Sql("SELECT Id, Name, Aktiv FROM ver_mitglied_1001 WHERE Vorname = 'Neu Neues Mitglied'"));
        Bereich = "Mitglied ändern";
        Eingeben("Vorname:", "Dora");
        Tippe("(Speichern)");
        Assert.Equal("Dora", Sql("SELECT Vorname FROM ver_mitglied_1001 WHERE Id = 4"));
    }

    [Fact]
    public void WischenLoeschtDasGewischteMitgliedUndSeineErgebnisse()
    {
        MitgliederSeite();
        Waehle("Berg Anna");
        antworten.Enqueue("Ja");
        // The first numbered line after Bernd's row is its swipe action, and the queued Ja
        // confirms deleting him while Anna stays selected.
        Tippe("Tal Bernd");
        Assert.Contains("Meldung: Mitglied Tal Bernd löschen: Wirklich löschen?\nEs werden auch alle Ergebnisse gelöscht! [Ja] [Nein]", ausgabe);
        Assert.Equal("1,3", Sql("SELECT GROUP_CONCAT(Id ORDER BY Id) FROM ver_mitglied_1001"));
        Assert.Equal("1", Sql("SELECT GROUP_CONCAT(DISTINCT Id_mitglied) FROM ver_ergebnis_1001"));
        string seite = Seite;
        Assert.DoesNotContain("Tal Bernd", seite);
        Assert.Contains("Eingabe: Anna", seite);
    }

    [Fact]
    public void NurLesenDarfNichtSpeichernAnlegenOderLoeschen()
    {
        MitgliederSeite("Lea", "lesepw");
        Waehle("Berg Anna");
        string seite = Seite;
        Assert.Contains("(Speichern) gesperrt", seite);
        Assert.Contains("(Neues Mitglied) gesperrt", seite);
        // There are two spaces because the swipe item has no text.
        Assert.Contains("Wischen:  gesperrt", seite);
    }
}
