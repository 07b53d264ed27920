using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using WettkampfVereinAPP.Host;
using WettkampfVereinAPP.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WettkampfVereinAPP.Tests;

/// <summary>
/// Jeder Test startet die App neu über die Host-Attrappe, gegen die frisch geladene Datenbank der
/// Server-Attrappe, und bedient sie wie ein Mensch: Seite lesen, Nummer tippen, Text eintippen.
/// </summary>
public abstract class AppTest
{
    protected readonly Geraet geraet = new();
    protected readonly List<string> ausgabe = new();
    protected readonly Queue<string> antworten = new();

    protected AppTest()
    {
        Sql(File.ReadAllText(Pfad("stubs/server/schema.sql")), "");
        if (Environment.GetEnvironmentVariable("WETTKAMPF_SERVER") == null)
        {
            Environment.SetEnvironmentVariable("WETTKAMPF_SERVER", "http://127.0.0.1:8089");
        }
        // wie ein neuer Prozess: nichts gewählt
        BaseViewModel.vereinWahl = new Models.Verein();
        BaseViewModel.anwenderWahl = new Models.Anwender();
        BaseViewModel.wettbewerbWahl = new Models.Wettbewerb();
        BaseViewModel.mitgliedWahl = null;
        typeof(PageVereinViewModel).GetField("instanz", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        geraet.Ausgabe = ausgabe.Add;
        geraet.AntwortLesen = () => antworten.Dequeue();
        geraet.Starten();
    }

    protected string Seite => geraet.Zeichnen();

    private static string Pfad(string relativ)
    {
        var ordner = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(ordner.FullName, relativ)))
        {
            ordner = ordner.Parent;
        }
        return Path.Combine(ordner.FullName, relativ);
    }

    /// <summary>führt SQL in der Datenbank der Server-Attrappe aus und gibt die Ausgabe zurück</summary>
    protected static string Sql(string sql, string datenbank = "wettkampf_verein")
    {
        var prozess = Process.Start(new ProcessStartInfo("mariadb", $"-N -B -r {datenbank}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        });
        prozess.StandardInput.Write(sql);
        prozess.StandardInput.Close();
        string text = prozess.StandardOutput.ReadToEnd();
        prozess.WaitForExit();
        Assert.Equal(0, prozess.ExitCode);
        return text.Trim();
    }

    /// <summary>wenn gesetzt, wird erst nach der Zeile gesucht, die diesen Text enthält</summary>
    protected string Bereich;

    /// <summary>die Nummer des k-ten bedienbaren Elements ab der ersten Zeile, die text enthält</summary>
    protected int Nummer(string text, int k = 0)
    {
        var zeilen = Seite.Split('\n');
        int bereich = Bereich == null ? 0 : Array.FindIndex(zeilen, z => z.Contains(Bereich));
        int start = Array.FindIndex(zeilen, Math.Max(bereich, 0), z => z.Contains(text));
        Assert.True(start >= 0, $"'{text}' fehlt auf der Seite:\n{string.Join('\n', zeilen)}");
        foreach (var zeile in zeilen.Skip(start))
        {
            var treffer = Regex.Match(zeile, @"^\s*\[(\d+)\]");
            if (treffer.Success && k-- == 0)
            {
                return int.Parse(treffer.Groups[1].Value);
            }
        }
        throw new Xunit.Sdk.XunitException($"nach '{text}' ist nichts bedienbar");
    }

    /// <summary>wählt den Listeneintrag, in dem text steht</summary>
    protected void Waehle(string text)
    {
        var zeilen = Seite.Split('\n');
        int zeile = Array.FindIndex(zeilen, z => z.Contains(text));
        Assert.True(zeile >= 0, $"'{text}' fehlt auf der Seite:\n{string.Join('\n', zeilen)}");
        while (!zeilen[zeile].Contains("Eintrag:"))
        {
            zeile--;
        }
        var nummer = Regex.Match(zeilen[zeile], @"\[(\d+)\]");
        Assert.True(nummer.Success, $"'{text}' ist nicht wählbar:\n{string.Join('\n', zeilen)}");
        geraet.Eingabe(nummer.Groups[1].Value);
    }

    /// <summary>tippt, schaltet oder wählt das k-te bedienbare Element ab text</summary>
    protected void Tippe(string text, int k = 0) => geraet.Eingabe($"{Nummer(text, k)}");

    /// <summary>tippt eingabe in das k-te bedienbare Element ab text</summary>
    protected void Eingeben(string text, string eingabe, int k = 0) => geraet.Eingabe($"{Nummer(text, k)} {eingabe}");

    protected void VereinAnmelden(string nummer = "1001", string passwort = "vereinpw")
    {
        Eingeben("Verein Nummer:", nummer);
        Eingeben("Verein Passwort:", passwort);
        Tippe("(Login Verein)");
    }

    protected void Anmelden(string anwender = "Max", string passwort = "adminpw")
    {
        VereinAnmelden();
        Waehle(anwender);
        Eingeben("Passwort vom Anwender:", passwort);
        Tippe("(Login Anwender)");
    }
}
