/*
 * Tests of the start page's two-step login for club 1001 and admin Max: rejected club and user
 * logins, what each successful step shows, and logging out.
 */
using Xunit;

namespace WettkampfVereinAPP.Tests;

public class LoginTests : AppTest
{
    /// <summary>
    /// Both a wrong password and the unknown club number 4711 must end in the same alert, with the
    /// club login still offered.
    /// </summary>
    [Theory]
    [InlineData("1001", "falsch")]
    [InlineData("4711", "vereinpw")]
    public void FalschesVereinPasswortOderUnbekannterVereinWirdAbgelehnt(string nummer, string passwort)
    {
        VereinAnmelden(nummer, passwort);
        Assert.Contains("Meldung: Login Verein: Verein oder Passwort falsch [Ok]", ausgabe);
        Assert.Contains("(Login Verein)", Seite);
    }

    [Fact]
    public void VereinLoginZeigtVereinLizenzUndAnwender()
    {
        Sql("INSERT INTO ver_anwender_1001 (Id_Verein, Name, Vorname, Pwort, Rechte) VALUES (1001, 'Leser', 'Lea', 'lesepw', 10);");
        VereinAnmelden();
        string seite = Seite;
        Assert.Contains("Schützenverein Musterdorf", seite);
        // The licence end date appears in the date picker's yyyy-MM-dd form.
        Assert.Contains("Datum: 2027-12-31", seite);
        Assert.Contains("Recht: Admin", seite);
        Assert.Contains("Lea", seite);
        Assert.DoesNotContain("(Login Verein)", seite);
        // The tab bar stays hidden until a user has logged in, and Geraet prints Tabs only when
        // the page shows it.
        Assert.DoesNotContain("Tabs:", seite);
    }

    /// <summary>
    /// Ina's password is right, so only the inactive flag from the insert makes her login fail.
    /// </summary>
    [Theory]
    [InlineData("Max", "falsch")]
    [InlineData("Ina", "inapw")] // inaktiv
    public void AnwenderLoginMitFalschemPasswortOderInaktivWirdAbgelehnt(string anwender, string passwort)
    {
        Sql("INSERT INTO ver_anwender_1001 (Id_Verein, Name, Vorname, Pwort, Rechte, Aktiv) VALUES (1001, 'Inaktiv', 'Ina', 'inapw', 10, 0);");
        Anmelden(anwender, passwort);
        Assert.Contains("Meldung: Login Anwender: Anwender oder Passwort falsch [Ok]", ausgabe);
        string seite = Seite;
        Assert.Contains("(Login Anwender)", seite);
        Assert.DoesNotContain("Tabs:", seite);
    }

    [Fact]
    public void AnwenderLoginZeigtNameRechteSeitenUndTabs()
    {
        Anmelden();
        string seite = Seite;
        Assert.Contains("Max Muster", seite);
        Assert.Contains("Recht: Admin", seite);
        Assert.Contains("(Anwender Verwalten)", seite);
        Assert.Contains("(Passwort Verwalten)", seite);
        Assert.Contains("(Dokumentation)", seite);
        Assert.Contains("Tabs:", seite);
        Assert.DoesNotContain("(Login Anwender)", seite);
    }

    [Fact]
    public void AbmeldenFuehrtZumVereinLogin()
    {
        Anmelden();
        Tippe("(Abmelden)");
        string seite = Seite;
        Assert.Contains("(Login Verein)", seite);
        Assert.DoesNotContain("Tabs:", seite);
        Assert.DoesNotContain("(Anwender Verwalten)", seite);
        // Geraet marks the selected list entry and the current tab with an asterisk, so none may
        // remain after logout.
        Assert.DoesNotContain("*", seite);
    }
}
