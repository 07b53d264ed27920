/*
 * After login, tapping the documentation page's link must hand the vendor page's address to the
 * host's browser output.
 */
using Xunit;

namespace WettkampfVereinAPP.Tests;

public class DokuTests : AppTest
{
    [Fact]
    public void LinkOeffnetAnbieterSeiteImBrowser()
    {
        Anmelden();
        Tippe("(Dokumentation)");
        Tippe("Link: Öffne Anbieter Seite");
        Assert.Contains("Browser öffnet: https://vendor-software.example/wettkampf_verein/wettkampf_verein.php", ausgabe);
    }
}
