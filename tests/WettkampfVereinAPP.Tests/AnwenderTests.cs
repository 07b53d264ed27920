/*
 * Tests of the user administration page. Each test starts a fresh app with an active reader Lea
 * and an inactive Otto added to club 1001, logs in as admin Max and opens the page.
 */
using Xunit;

namespace WettkampfVereinAPP.Tests;

public class AnwenderTests : AppTest
{
    public AnwenderTests()
    {
        Sql("INSERT INTO ver_anwender_1001 (Id_Verein, Name, Vorname, Pwort, Rechte, Aktiv) VALUES "
            + "(1001, 'Leser', 'Lea', 'lesepw', 10, 1), (1001, 'Alt', 'Otto', 'altpw', 20, 0);");
        Anmelden();
        Tippe("(Anwender Verwalten)");
    }

    [Fact]
    public void ListeZeigtNurAktiveOderAlle()
    {
        Assert.Contains("Lea", Seite);
        Assert.DoesNotContain("Otto", Seite);
        Tippe("nur aktive");
        Assert.Contains("Otto", Seite);
        // Moving the club row to another number makes the server answer the reload with its error,
        // so the list becomes empty.
        Sql("UPDATE ver_verein SET Id_Verein = 1002"); // der Server meldet: Verein falsch
        Tippe("nur aktive");
        Assert.DoesNotContain("Lea", Seite);
    }

    [Fact]
    public void AnwenderAendernUndSpeichern()
    {
        Waehle("Lea");
        Eingeben("Vorname:", "Leonie");
        Tippe("( ) Schreiben");
        Tippe("Aktiv:");
        Tippe("(Speichern)");
        // Expected row, tab-separated as the mariadb batch output gives it: rights 20 come from
        // the Schreiben button, and Aktiv is 0 because tapping the Aktiv control toggled it.
        Assert.Equal("Leonie\tLeser\t20\t0", Sql("SELECT Vorname, Name, Rechte, Aktiv FROM ver_anwender_1001 WHERE Name = 'Leser'"));
        Tippe("nur aktive");
        Assert.Contains("Leonie", Seite);
        Assert.DoesNotContain("Anwender ändern", Seite);
    }

    [Fact]
    public void LeererNameWirdAbgelehnt()
    {
        Waehle("Lea");
        // k = 1 picks the second control after the Vorname line, which the expected result shows
        // is the Name field, and empties it.
        Eingeben("Vorname:", "", 1);
        Tippe("(Speichern)");
        Assert.Contains("Meldung: Falsche Eingabe: Name und Vorname müssen gefüllt werden [Ok]", ausgabe);
        Assert.Equal("Leser", Sql("SELECT Name FROM ver_anwender_1001 WHERE Vorname = 'Lea'"));
    }

    [Fact]
    public void LetzterAdminBleibtAdmin()
    {
        // Max holds rights 99 and is the last admin, so lowering him to Lesen is refused and the
        // stored value stays.
        Waehle("Max");
        Tippe("( ) Lesen");
        Tippe("(Speichern)");
        Assert.Contains(ausgabe, z => z.StartsWith("Meldung: Admin fehlt!"));
        Assert.Equal("99", Sql("SELECT Rechte FROM ver_anwender_1001 WHERE Vorname = 'Max'"));
    }

    [Fact]
    public void NeuerAnwenderWirdNachFrageAngelegtUndGewaehlt()
    {
        antworten.Enqueue("Nein");
        Tippe("(Neuer Anwender)");
        Assert.Equal("0", Sql("SELECT COUNT(*) FROM ver_anwender_1001 WHERE Vorname = 'Neu'"));
        antworten.Enqueue("Ja");
        Tippe("(Neuer Anwender)");
        Assert.Equal("AA Neu \t10\t1", Sql("SELECT Name, Rechte, Aktiv FROM ver_anwender_1001 WHERE Vorname = 'Neu'"));
        string seite = Seite;
        Assert.Contains("Anwender ändern", seite);
        Assert.Contains("Eingabe: AA Neu", seite);
    }
}
