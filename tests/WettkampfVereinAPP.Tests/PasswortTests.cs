/*
 * Checks the password page: the club password changes only after the right old password and a
 * matching, non-empty new one; club name and email are saved; the user's own password changes; and
 * which sections appear depends on the user's rights. Each test opens the page through
 * PasswortSeite, then checks the page, the message output and the database via Sql.
 */
using Xunit;

namespace WettkampfVereinAPP.Tests;

public class PasswortTests : AppTest
{
    /// <summary>
    /// Logs in as the given user, Max by default, and opens the password page.
    /// </summary>
    private void PasswortSeite(string anwender = "Max", string passwort = "adminpw")
    {
        Anmelden(anwender, passwort);
        Tippe("(Passwort Verwalten)");
    }

    /// <summary>
    /// Logs out and back in from the club login, so a test can show that a changed club or user
    /// password really works for login.
    /// </summary>
    private void NeuAnmelden(string vereinPasswort, string anwender, string passwort)
    {
        geraet.Eingabe("z");
        Tippe("(Abmelden)");
        VereinAnmelden(passwort: vereinPasswort);
        Waehle(anwender);
        Eingeben("Passwort vom Anwender:", passwort);
        Tippe("(Login Anwender)");
    }

    [Fact]
    public void VereinPasswortNurMitRichtigemAltenPasswort()
    {
        PasswortSeite();
        Eingeben("altes Passwort:", "falsch");
        Eingeben("neues Passwort:", "neupw");
        Eingeben("neues Passwort (nochmal):", "neupw");
        Tippe("Passwort Ändern");
        Assert.Contains("Meldung: altes Passwort falsch: Eingabe altes Passwort ist falsch [Ok]", ausgabe);
        // The old-password field keeps this value for the next attempts, so the following two
        // failures come only from the new-password fields.
        Eingeben("altes Passwort:", "vereinpw");
        Eingeben("neues Passwort (nochmal):", "anders");
        Tippe("Passwort Ändern");
        Assert.Contains("Meldung: neues Passwort falsch: Eingabe neues Passwort ist nicht identisch [Ok]", ausgabe);
        Eingeben("neues Passwort:", "");
        Eingeben("neues Passwort (nochmal):", "");
        Tippe("Passwort Ändern");
        Assert.Contains("Meldung: neues Passwort falsch: Passwort muss gefüllt sein [Ok]", ausgabe);
        // None of the three refused attempts may touch the stored club password.
        Assert.Equal("vereinpw", Sql("SELECT Pwort FROM ver_verein"));

        // The backslash shows that the password is stored and compared exactly as typed.
        Eingeben("neues Passwort:", @"neu\pw");
        Eingeben("neues Passwort (nochmal):", @"neu\pw");
        Tippe("Passwort Ändern");
        Assert.Equal(@"neu\pw", Sql("SELECT Pwort FROM ver_verein"));
        NeuAnmelden(@"neu\pw", "Max", "adminpw");
        Assert.Contains("Max Muster", Seite);
    }

    [Fact]
    public void VereinNameUndEmailWerdenGespeichert()
    {
        PasswortSeite();
        Eingeben("Email:", "");
        Tippe("(Verein Info Speichern)");
        Assert.Contains("Meldung: Email Adresse: Ein Wert muss eingetragen sein. [Ok]", ausgabe);
        Eingeben("Name:", "SV Neudorf");
        Eingeben("Email:", "neu@verein.example");
        Tippe("(Verein Info Speichern)");
        Assert.Equal("SV Neudorf\tneu@verein.example", Sql("SELECT Name, Email FROM ver_verein"));
    }

    [Fact]
    public void AnwenderPasswortWirdGeaendert()
    {
        PasswortSeite();
        // The same label is used with offsets 1 to 3 for the new password, its repeat and the save
        // control. An empty new password must be refused first.
        Eingeben("Passwort des Anwenders", "adminpw");
        Eingeben("Passwort des Anwenders", "", 1);
        Eingeben("Passwort des Anwenders", "", 2);
        Tippe("Passwort des Anwenders", 3);
        Assert.Contains("Meldung: neues Passwort falsch: Passwort muss gefüllt sein [Ok]", ausgabe);
        Eingeben("Passwort des Anwenders", @"max\neu", 1);
        Eingeben("Passwort des Anwenders", @"max\neu", 2);
        Tippe("Passwort des Anwenders", 3);
        Assert.Equal(@"max\neu", Sql("SELECT Pwort FROM ver_anwender_1001"));
        NeuAnmelden("vereinpw", "Max", @"max\neu");
        Assert.Contains("Max Muster", Seite);
    }

    [Theory]
    [InlineData(10, false, false)]
    [InlineData(20, false, true)]
    public void BereicheFolgenDenRechten(int rechte, bool verein, bool anwender)
    {
        // Adds user Tom with the given rights. With 10, neither section is shown; with 20, only
        // the user password section is shown.
        Sql($"INSERT INTO ver_anwender_1001 (Id_Verein, Name, Vorname, Pwort, Rechte) VALUES (1001, 'Test', 'Tom', 'tompw', {rechte});");
        PasswortSeite("Tom", "tompw");
        string seite = Seite;
        Assert.Equal(verein, seite.Contains("Passwort und Informationen zum Verein"));
        Assert.Equal(anwender, seite.Contains("Passwort des Anwenders"));
    }
}
