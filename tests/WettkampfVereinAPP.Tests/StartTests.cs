/*
 * Checks that the app opens on the club login, with its number and password fields, and shows no
 * tabs.
 */
using Xunit;

namespace WettkampfVereinAPP.Tests;

public class StartTests : AppTest
{
    [Fact]
    public void AppStartetMitVereinLoginOhneTabs()
    {
        string seite = Seite;
        Assert.Contains("Verein Nummer:", seite);
        Assert.Contains("Verein Passwort:", seite);
        Assert.Contains("(Login Verein)", seite);
        Assert.DoesNotContain("Tabs:", seite);
    }
}
