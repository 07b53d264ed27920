// Stand-in for the MAUI platform (host program): on a phone the platform creates the app's window,
// draws it and passes taps and typing on. None runs here, so this class does that part and no more:
// a dispatcher that runs each action at once, the app's window and its page with the minimal
// handlers that alerts need, the device services the app calls (Connectivity, Launcher, alerts),
// the current page drawn as text with a number for each thing a user can use, and one input line
// at a time. Nothing is rendered.
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Networking;

namespace WettkampfVereinAPP.Host;

public class Geraet
{
    /// <summary>liest die Antwort auf eine Frage (Ja/Nein)</summary>
    public Func<string> AntwortLesen = Console.ReadLine;

    /// <summary>zeigt Meldungen und die Adressen, die der Browser öffnen soll</summary>
    public Action<string> Ausgabe = Console.WriteLine;

    public MauiApp MauiApp { get; private set; }
    public Window Fenster { get; private set; }
    public Shell Shell => (Shell)Fenster.Page;

    private readonly List<Action<string>> aktionen = new();
    private readonly List<View> eintragsAnsichten = new();
    private Page letzteSeite;

    public void Starten()
    {
        DispatcherProvider.SetCurrent(new SofortDispatcherProvider());
        RufeIntern(typeof(Connectivity), "SetCurrent", new Internet());
        RufeIntern(typeof(Launcher), "SetDefault", new Browser(this));
        DependencyService.RegisterSingleton<IFontNamedSizeService>(new Schriftgroessen());

        MauiApp = MauiProgram.CreateMauiApp();
        var dienste = new Dienste(MauiApp.Services, Meldung);
        Fenster = (Window)MauiApp.Services.GetRequiredService<IApplication>().CreateWindow(null);
        var fensterHandler = new FensterHandler();
        fensterHandler.SetMauiContext(new MauiContext(dienste));
        Fenster.Handler = fensterHandler;
        var seitenHandler = new SeitenHandler();
        seitenHandler.SetMauiContext(new MauiContext(dienste));
        Fenster.Page.Handler = seitenHandler;
        SeiteWechseln();
    }

    private static void RufeIntern(Type typ, string methode, object wert)
    {
        typ.GetMethod(methode, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new[] { wert });
    }

    /// <summary>
    /// Unlike MAUI's DisplayAlert, which waits for a tap, an alert without an accept button returns
    /// false at once. Otherwise one line is read, and it counts as accept only if it equals the
    /// accept text, ignoring case and outer spaces.
    /// </summary>
    private Task<bool> Meldung(Page seite, AlertArguments meldung)
    {
        Ausgabe($"Meldung: {meldung.Title}: {meldung.Message} [{meldung.Accept ?? meldung.Cancel}]"
            + (meldung.Accept != null ? $" [{meldung.Cancel}]" : ""));
        if (meldung.Accept == null)
        {
            return Task.FromResult(false);
        }
        string antwort = AntwortLesen() ?? "";
        Ausgabe("Antwort: " + antwort);
        return Task.FromResult(string.Equals(antwort.Trim(), meldung.Accept, StringComparison.OrdinalIgnoreCase));
    }

    private ShellSection Sektion => Shell.CurrentItem.CurrentItem;

    public Page AktuelleSeite
    {
        get
        {
            var stapel = Sektion.Navigation.NavigationStack;
            if (stapel.Count > 1)
            {
                return stapel[stapel.Count - 1];
            }
            return (Page)((IShellContentController)Sektion.CurrentItem).GetOrCreateContent();
        }
    }

    /// <summary>wie die Plattform: die sichtbare Seite erscheint, die vorige verschwindet</summary>
    private void SeiteWechseln()
    {
        var seite = AktuelleSeite;
        if (seite == letzteSeite)
        {
            return;
        }
        if (letzteSeite != null)
        {
            letzteSeite.SendDisappearing();
        }
        letzteSeite = seite;
        seite.SendAppearing();
    }

    public string Zeichnen()
    {
        SeiteWechseln();
        aktionen.Clear();
        foreach (var ansicht in eintragsAnsichten)
        {
            ansicht.BindingContext = null;
        }
        eintragsAnsichten.Clear();

        var text = new StringBuilder();
        var seite = AktuelleSeite;
        text.AppendLine($"== {seite.Title} ==");
        if (seite is ContentPage inhaltsSeite)
        {
            ZeichneElement(inhaltsSeite.Content, text, 0);
        }
        if (Sektion.Navigation.NavigationStack.Count > 1)
        {
            text.AppendLine("[z] zurück");
        }
        if (Shell.GetTabBarIsVisible(seite))
        {
            text.AppendLine("Tabs:");
            foreach (var tab in Shell.CurrentItem.Items)
            {
                string route = tab.CurrentItem.Route;
                text.AppendLine(Nummer(_ => Shell.GoToAsync("//" + route).Wait()) + (tab == Sektion ? "* " : "") + tab.Title);
            }
        }
        return text.ToString();
    }

    private string Nummer(Action<string> aktion)
    {
        aktionen.Add(aktion);
        return $"[{aktionen.Count}] ";
    }

    private void ZeichneElement(Element element, StringBuilder text, int tiefe)
    {
        if (element == null || element is VisualElement { IsVisible: false })
        {
            return;
        }
        string einzug = new string(' ', tiefe * 2);
        bool bedienbar = element is VisualElement { IsEnabled: true };
        switch (element)
        {
            case Label label when label.FormattedText != null:
                foreach (var span in label.FormattedText.Spans)
                {
                    var tippen = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    text.AppendLine(einzug + (tippen == null ? "" : Nummer(_ => tippen.Command?.Execute(tippen.CommandParameter)) + "Link: ") + span.Text);
                }
                break;
            case Label label:
                if (!string.IsNullOrEmpty(label.Text))
                {
                    text.AppendLine(einzug + label.Text);
                }
                break;
            case Entry entry:
                string eingabe = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                text.AppendLine(einzug + (bedienbar ? Nummer(t => entry.Text = t) : "") + $"Eingabe: {eingabe}");
                break;
            case Editor editor:
                text.AppendLine(einzug + (bedienbar ? Nummer(t => editor.Text = t) : "") + $"Text: {editor.Text}");
                break;
            case DatePicker datum:
                text.AppendLine(einzug + (bedienbar ? Nummer(t => datum.Date = DateTime.Parse(t, CultureInfo.InvariantCulture)) : "")
                    + $"Datum: {datum.Date:yyyy-MM-dd}");
                break;
            case Button knopf:
                text.AppendLine(einzug + (bedienbar ? Nummer(_ => ((IButtonController)knopf).SendClicked()) : "") + $"({knopf.Text})"
                    + (bedienbar ? "" : " gesperrt"));
                break;
            case CheckBox box:
                text.AppendLine(einzug + (bedienbar ? Nummer(_ => box.IsChecked = !box.IsChecked) : "") + (box.IsChecked ? "[x]" : "[ ]"));
                break;
            case Switch schalter:
                text.AppendLine(einzug + (bedienbar ? Nummer(_ => schalter.IsToggled = !schalter.IsToggled) : "") + (schalter.IsToggled ? "<ein>" : "<aus>"));
                break;
            case RadioButton radio:
                text.AppendLine(einzug + (bedienbar ? Nummer(_ => radio.IsChecked = true) : "") + (radio.IsChecked ? "(o) " : "( ) ") + radio.Content);
                break;
            case CollectionView liste:
                ZeichneListe(liste, text, tiefe);
                break;
            case SwipeView wischen:
                ZeichneElement(wischen.Content, text, tiefe);
                foreach (var eintrag in wischen.RightItems.Concat(wischen.LeftItems).OfType<SwipeItem>())
                {
                    text.AppendLine(einzug + (eintrag.IsEnabled ? Nummer(_ => ((Microsoft.Maui.ISwipeItem)eintrag).OnInvoked()) : "") + $"Wischen: {eintrag.Text}"
                        + (eintrag.IsEnabled ? "" : " gesperrt"));
                }
                break;
            case IContentView inhalt:
                ZeichneElement(inhalt.PresentedContent as Element, text, tiefe);
                break;
            case Grid raster:
                // Zeile für Zeile, wie ein Mensch das Raster liest
                foreach (var kind in raster.Children.OfType<BindableObject>().OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn))
                {
                    ZeichneElement(kind as Element, text, tiefe);
                }
                break;
            case Layout layout:
                foreach (var kind in layout.Children)
                {
                    ZeichneElement(kind as Element, text, tiefe);
                }
                break;
        }
    }

    private void ZeichneListe(CollectionView liste, StringBuilder text, int tiefe)
    {
        if (liste.ItemsSource == null)
        {
            return;
        }
        string einzug = new string(' ', tiefe * 2);
        foreach (var eintrag in liste.ItemsSource)
        {
            var ansicht = (View)liste.ItemTemplate.CreateContent();
            ansicht.BindingContext = eintrag;
            ansicht.Parent = liste;
            eintragsAnsichten.Add(ansicht);
            string gewaehlt = Equals(liste.SelectedItem, eintrag) ? "* " : "";
            text.AppendLine(einzug + (liste.SelectionMode != SelectionMode.None && liste.IsEnabled ? Nummer(_ => liste.SelectedItem = eintrag) : "")
                + gewaehlt + "Eintrag:");
            ZeichneElement(ansicht, text, tiefe + 1);
        }
    }

    /// <summary>
    /// eine Zeile: Nummer tippt, schaltet oder wählt; Nummer und Text tippt den Text ein; z geht zurück
    /// </summary>
    public void Eingabe(string zeile)
    {
        zeile = zeile.Trim();
        int leer = zeile.IndexOf(' ');
        string nummer = leer < 0 ? zeile : zeile.Substring(0, leer);
        string text = leer < 0 ? "" : zeile.Substring(leer + 1);
        if (zeile == "z" && Sektion.Navigation.NavigationStack.Count > 1)
        {
            Shell.GoToAsync("..").Wait();
        }
        else if (int.TryParse(nummer, out int n) && n >= 1 && n <= aktionen.Count)
        {
            aktionen[n - 1](text);
        }
        else
        {
            Ausgabe("Unbekannte Eingabe: " + zeile);
        }
        SeiteWechseln();
    }

    /// <summary>
    /// Unlike MAUI's dispatcher, which posts work to the UI thread, Dispatch runs the action at
    /// once on the calling thread and DispatchDelayed ignores the delay. CreateTimer throws instead
    /// of returning a timer.
    /// </summary>
    private sealed class SofortDispatcher : IDispatcher
    {
        public bool IsDispatchRequired => false;
        public bool Dispatch(Action action) { action(); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) { action(); return true; }
        public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
    }

    private sealed class SofortDispatcherProvider : IDispatcherProvider
    {
        private readonly SofortDispatcher dispatcher = new();
        public IDispatcher GetForCurrentThread() => dispatcher;
    }

    /// <summary>die benannten Schriftgrößen (FontSize="Small"), die sonst die Plattform kennt</summary>
    private sealed class Schriftgroessen : IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize groesse, Type elementTyp, bool alteGroessen) => groesse switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small or NamedSize.Caption => 12,
            NamedSize.Medium or NamedSize.Subtitle => 16,
            NamedSize.Large or NamedSize.Header => 20,
            NamedSize.Title => 24,
            _ => 14,
        };
    }

    /// <summary>
    /// Unlike MAUI's Connectivity, which reports the device's real network, this always reports
    /// internet over WiFi and never raises ConnectivityChanged.
    /// </summary>
    private sealed class Internet : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
        public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }

    /// <summary>der Browser des Geräts: zeigt nur, welche Adresse er öffnen soll</summary>
    private sealed class Browser : ILauncher
    {
        private readonly Geraet geraet;
        public Browser(Geraet geraet) { this.geraet = geraet; }
        /// <summary>
        /// CanOpenAsync always answers true, and OpenAsync only writes the address to Ausgabe,
        /// whereas MAUI's Launcher asks the system to open it. File requests always give false.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
        public Task<bool> OpenAsync(Uri uri) { geraet.Ausgabe($"Browser öffnet: {uri}"); return Task.FromResult(true); }
        public Task<bool> OpenAsync(OpenFileRequest request) => Task.FromResult(false);
        public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
    }

    /// <summary>die Dienste der App und die Antwort auf Meldungen (DisplayAlert)</summary>
    private sealed class Dienste : IServiceProvider, IKeyedServiceProvider
    {
        private const string MeldungSchluessel = "Microsoft.Maui.Controls.DisplayAlert";
        private readonly IServiceProvider app;
        private readonly Func<Page, AlertArguments, Task<bool>> meldung;

        public Dienste(IServiceProvider app, Func<Page, AlertArguments, Task<bool>> meldung)
        {
            this.app = app;
            this.meldung = meldung;
        }

        public object GetService(Type typ) => app.GetService(typ);

        public object GetKeyedService(Type typ, object schluessel) =>
            Equals(schluessel, MeldungSchluessel) && typ == meldung.GetType() ? meldung : ((IKeyedServiceProvider)app).GetKeyedService(typ, schluessel);

        public object GetRequiredKeyedService(Type typ, object schluessel) =>
            GetKeyedService(typ, schluessel) ?? throw new InvalidOperationException($"kein Dienst {typ} für {schluessel}");
    }

    /// <summary>
    /// The window and page handlers create a bare object instead of a native view and map no
    /// properties, so nothing is drawn.
    /// </summary>
    private sealed class FensterHandler : ElementHandler<IWindow, object>
    {
        public FensterHandler() : base(new PropertyMapper<IWindow, FensterHandler>()) { }
        protected override object CreatePlatformElement() => new object();
    }

    private sealed class SeitenHandler : ViewHandler<IView, object>
    {
        public SeitenHandler() : base(new PropertyMapper<IView, SeitenHandler>()) { }
        protected override object CreatePlatformView() => new object();
    }
}
