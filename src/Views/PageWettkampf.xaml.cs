/*
 * Builds a MAUI page in code that lists the participants of a competition, the results of the
 * selected participant and an edit area for one result, all bound to PageWettkampfViewModel.
 * InitializeComponent creates every control, binding and event subscription. The handlers here
 * only switch visibility, while the bound view-model commands do the loading and saving. Two
 * hidden checkboxes bound two-way to the view model let it and the page signal each other. Two
 * nested scope classes build the row templates for both lists.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Views;

public partial class PageWettkampf : ContentPage
{
    /// <summary>
    /// These fields hold controls created in InitializeComponent that the handlers later show, hide
    /// or focus.
    /// </summary>
    private Grid SeitenLayout;
    private CheckBox SeiteNeuLaden;
    private CheckBox cbSeiteAnzeigen;
    private Grid SwitchesAnzeigeSortieren;
    private Switch SwitchNurMitErgebnis;
    private VerticalStackLayout WettbewerbInfo;
    private HorizontalStackLayout TeilnehmerUeberschrift;
    private CollectionView TeilnehmerListe;
    private Grid TeilnehmerDetail;
    private CollectionView TeilnehmerErgebnisListe;
    private HorizontalStackLayout BorderErgebnisAendern;
    private Grid ErgebnisAendern;
    private Border ButtonUpdateErgebnis;
    private Entry EntryErgebnis;

    public PageWettkampf(PageWettkampfViewModel viewModel)
    {
        // This must run first, because the fields used below stay null until it has built them.
        InitializeComponent();
        BindingContext = viewModel;
        // Ergebnisse und Ergebnis ändern erst nach der Auswahl zeigen
        TeilnehmerDetail.IsVisible = false;
        ErgebnisAendernAnzeigen(false);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Seite für den auf der Seite Wettbewerbe gewählten Wettbewerb neu laden
        SeiteNeuLaden.IsChecked = !SeiteNeuLaden.IsChecked;
    }

    /// <summary>
    /// ohne gewählten Wettbewerb werden Listen und Schalter versteckt
    /// </summary>
    private void cbSeiteAnzeigenChecked(object? sender, CheckedChangedEventArgs e)
    {
        // Runs whenever CbAnzeigenOk flips through the two-way binding. Hiding also closes the
        // detail and edit areas so they do not stay open without the list.
        SwitchesAnzeigeSortieren.IsVisible = e.Value;
        WettbewerbInfo.IsVisible = e.Value;
        TeilnehmerUeberschrift.IsVisible = e.Value;
        TeilnehmerListe.IsVisible = e.Value;
        if (!e.Value)
        {
            TeilnehmerDetail.IsVisible = false;
            ErgebnisAendernAnzeigen(false);
        }
    }

    private void TeilnehmerDetailFuellen(object? sender, SelectionChangedEventArgs e)
    {
        // The edit area opens only if the view model still holds a selected result after the
        // participant selection changed.
        TeilnehmerDetail.IsVisible = TeilnehmerListe.SelectedItem != null;
        ErgebnisAendernAnzeigen(((PageWettkampfViewModel)BindingContext).ErgebnisWahl != null);
    }

    private void ErgebnisAendernFuellen(object? sender, SelectionChangedEventArgs e)
    {
        // ErgebnisWahl bleibt leer, wenn der Anwender nur lesen darf
        ErgebnisAendernAnzeigen(((PageWettkampfViewModel)BindingContext).ErgebnisWahl != null);
    }

    private void NeuesErgebnisAnlegenClick(object? sender, EventArgs e)
    {
        // The same click also runs the bound NeuesErgebnisAnlegenCommand. If no result is selected
        // afterwards, nothing opens. Focus puts the cursor straight into the points entry.
        if (((PageWettkampfViewModel)BindingContext).ErgebnisWahl != null)
        {
            ErgebnisAendernAnzeigen(true);
            EntryErgebnis.Focus();
        }
    }

    private void SpeichernClick(object? sender, EventArgs e)
    {
        // Only closes the edit area. The data itself is written by the UpdateErgebnisCommand bound
        // to the same buttons.
        ErgebnisAendernAnzeigen(false);
    }

    private void ErgebnisAendernAnzeigen(bool anzeigen)
    {
        // The header and the edit grid are separate children of SeitenLayout, so both must be
        // toggled together.
        BorderErgebnisAendern.IsVisible = anzeigen;
        ErgebnisAendern.IsVisible = anzeigen;
    }

    /// <summary>
    /// Builds the whole visual tree in code. SeitenLayout has two star columns with a 10-unit gap
    /// between them and five rows. The edit fields bind to ErgebnisWahl.*, so they edit the
    /// selected result object directly.
    /// </summary>
    private void InitializeComponent()
    {
        SetBinding(TitleProperty, new Binding("Title"));

        SeitenLayout = new Grid
        {
            Padding = new Thickness(2),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(10)),
                new ColumnDefinition(GridLength.Star),
            },
            RowDefinitions =
            {
                new RowDefinition(new GridLength(40)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(30)),
                new RowDefinition(GridLength.Auto),
            },
        };

        // versteckte Schalter fuer das Neuladen und Anzeigen der Seite
        SeiteNeuLaden = new CheckBox();
        SeiteNeuLaden.SetBinding(CheckBox.IsCheckedProperty, new Binding("CbSeiteNeuLaden", BindingMode.TwoWay));
        SeiteNeuLaden.IsVisible = false;
        SeitenLayout.Add(SeiteNeuLaden, 3, 1);

        cbSeiteAnzeigen = new CheckBox();
        cbSeiteAnzeigen.SetBinding(CheckBox.IsCheckedProperty, new Binding("CbAnzeigenOk", BindingMode.TwoWay));
        cbSeiteAnzeigen.IsVisible = false;
        cbSeiteAnzeigen.CheckedChanged += cbSeiteAnzeigenChecked;
        SeitenLayout.Add(cbSeiteAnzeigen, 3, 1);

        // Seite neu laden
        var neuLadenRahmen = new Border
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start,
            Style = StilAusRessourcen("BorderButton"),
        };
        var neuLadenButtons = new HorizontalStackLayout();
        var neuLadenBild = new ImageButton();
        neuLadenBild.SetBinding(ImageButton.CommandProperty, new Binding("UpdateSeiteCommand"));
        neuLadenBild.SetAppTheme<ImageSource>(ImageButton.SourceProperty, "neuladen_hell.png", "neuladen_dunkel.png");
        neuLadenBild.WidthRequest = 30;
        neuLadenButtons.Add(neuLadenBild);
        var neuLadenButton = new Button
        {
            Text = "Seite neu laden",
            Style = StilAusRessourcen("kleinerButtonOhneRundecken"),
        };
        neuLadenButton.SetBinding(Button.CommandProperty, new Binding("UpdateSeiteCommand"));
        neuLadenButtons.Add(neuLadenButton);
        neuLadenRahmen.Content = neuLadenButtons;
        SeitenLayout.Add(neuLadenRahmen, 2, 0);

        // Schalter fuer Anzeige und Sortierung
        SwitchesAnzeigeSortieren = new Grid
        {
            Margin = new Thickness(0, 10, 0, 0),
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
            },
        };

        SwitchNurMitErgebnis = new Switch();
        SwitchNurMitErgebnis.SetBinding(Switch.IsToggledProperty, new Binding("SwitchNurMitEgebnis"));
        SwitchesAnzeigeSortieren.Add(SwitchNurMitErgebnis, 0, 0);
        SwitchesAnzeigeSortieren.Add(new Label { Text = "nur Teilnehmer mit Ergebnis" }, 1, 0);

        var switchNurGueltige = new Switch();
        switchNurGueltige.SetBinding(IsVisibleProperty, new Binding("SwitchNurMitEgebnis"));
        switchNurGueltige.SetBinding(Switch.IsToggledProperty, new Binding("SwitchNurGueltigeErgebnisse"));
        SwitchesAnzeigeSortieren.Add(switchNurGueltige, 0, 1);

        var datumZeile = new HorizontalStackLayout();
        var datumLabel = new Label { Text = "ab Datum: " };
        datumLabel.SetBinding(IsVisibleProperty, new Binding("SwitchNurMitEgebnis"));
        datumZeile.Add(datumLabel);
        var datumNurErgebnisseAb = new DatePicker { IsEnabled = true };
        datumNurErgebnisseAb.SetBinding(IsVisibleProperty, new Binding("SwitchNurMitEgebnis"));
        datumNurErgebnisseAb.Margin = new Thickness(0, -15, 9, 9);
        datumNurErgebnisseAb.SetBinding(DatePicker.DateProperty, new Binding("DatumNurErgebnisseAb", BindingMode.TwoWay));
        datumZeile.Add(datumNurErgebnisseAb);
        SwitchesAnzeigeSortieren.Add(datumZeile, 1, 1);

        var switchSortierung = new Switch();
        switchSortierung.SetBinding(Switch.IsToggledProperty, new Binding("SwitchSortierNachWertung"));
        SwitchesAnzeigeSortieren.Add(switchSortierung, 0, 2);
        SwitchesAnzeigeSortieren.Add(new Label { Text = "Sortiert nach Wertung" }, 1, 2);

        SeitenLayout.Add(SwitchesAnzeigeSortieren, 2, 1);

        // Wettbewerbsinfo
        WettbewerbInfo = new VerticalStackLayout();
        var wettbewerbName = new Label();
        Grid.SetRow(wettbewerbName, 0);
        Grid.SetColumn(wettbewerbName, 0);
        wettbewerbName.SetBinding(Label.TextProperty, new Binding("WettbewerbName"));
        wettbewerbName.Style = StilAusRessourcen("Mittel");
        WettbewerbInfo.Add(wettbewerbName);

        var rundenZeile = new HorizontalStackLayout();
        Grid.SetRow(rundenZeile, 0);
        Grid.SetColumn(rundenZeile, 0);
        var rundenInfo = new Label();
        rundenInfo.SetBinding(Label.TextProperty, new Binding("WettbewerbRundenInfo"));
        rundenZeile.Add(rundenInfo);
        var pfeilHoch = new Image();
        pfeilHoch.SetAppTheme<ImageSource>(Image.SourceProperty, "pfeilhoch_hell.png", "pfeilhoch_dunkel.png");
        pfeilHoch.SetBinding(IsVisibleProperty, new Binding("WettbewerbRbSortUp"));
        pfeilHoch.MaximumHeightRequest = 15;
        pfeilHoch.Margin = new Thickness(10, 0, 0, 0);
        rundenZeile.Add(pfeilHoch);
        var pfeilRunter = new Image();
        pfeilRunter.SetAppTheme<ImageSource>(Image.SourceProperty, "pfeilrunter_hell.png", "pfeilrunter_dunkel.png");
        pfeilRunter.SetBinding(IsVisibleProperty, new Binding("WettbewerbRbSortDown"));
        pfeilRunter.MaximumHeightRequest = 15;
        pfeilRunter.Margin = new Thickness(10, 0, 0, 0);
        rundenZeile.Add(pfeilRunter);
        WettbewerbInfo.Add(rundenZeile);
        SeitenLayout.Add(WettbewerbInfo);

        var teilnehmerRahmen = new Border();
        Grid.SetRowSpan(teilnehmerRahmen, 2);
        SeitenLayout.Add(teilnehmerRahmen, 0, 1);

        // Teilnehmer
        TeilnehmerUeberschrift = new HorizontalStackLayout
        {
            BackgroundColor = Colors.DarkKhaki,
            Margin = new Thickness(5),
            HorizontalOptions = LayoutOptions.Center,
        };
        Grid.SetColumnSpan(TeilnehmerUeberschrift, 1);
        TeilnehmerUeberschrift.Add(new Label
        {
            Text = "Teilnehmer",
            VerticalTextAlignment = TextAlignment.Center,
            Style = StilAusRessourcen("mittelgross"),
            Margin = new Thickness(10),
        });
        SeitenLayout.Add(TeilnehmerUeberschrift, 0, 1);

        TeilnehmerListe = new CollectionView();
        TeilnehmerListe.SetBinding(ItemsView.ItemsSourceProperty, new Binding("TeilnehmerListe"));
        TeilnehmerListe.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("TeilnehmerWahl", BindingMode.TwoWay));
        TeilnehmerListe.SelectionChanged += TeilnehmerDetailFuellen;
        TeilnehmerListe.Margin = new Thickness(1, 1, 0, 0);
        TeilnehmerListe.SelectionMode = SelectionMode.Single;
        var teilnehmerVorlage = new DataTemplate();
        var teilnehmerVorlageScope = new ParticipantTemplateScope
        {
            root = this,
        };
        teilnehmerVorlage.LoadTemplate = teilnehmerVorlageScope.LoadDataTemplate;
        TeilnehmerListe.ItemTemplate = teilnehmerVorlage;
        SeitenLayout.Add(TeilnehmerListe, 0, 2);

        // Ergebnisse des Teilnehmers
        TeilnehmerDetail = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(40)),
            },
        };
        var detailRahmen = new Border();
        Grid.SetRowSpan(detailRahmen, 3);
        TeilnehmerDetail.Add(detailRahmen, 0, 0);

        var ergebnisUeberschrift = new HorizontalStackLayout
        {
            BackgroundColor = Colors.DarkKhaki,
            HorizontalOptions = LayoutOptions.Center,
            Margin = new Thickness(5),
        };
        ergebnisUeberschrift.Add(new Label
        {
            Text = "Ergebnisse",
            Style = StilAusRessourcen("Mittel"),
        });
        TeilnehmerDetail.Add(ergebnisUeberschrift, 0, 0);

        TeilnehmerErgebnisListe = new CollectionView();
        TeilnehmerErgebnisListe.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ErgebnisListeTeilnehmer"));
        TeilnehmerErgebnisListe.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("ErgebnisWahl"));
        TeilnehmerErgebnisListe.SelectionChanged += ErgebnisAendernFuellen;
        TeilnehmerErgebnisListe.Margin = new Thickness(1, 1, 0, 0);
        TeilnehmerErgebnisListe.SelectionMode = SelectionMode.Single;
        var ergebnisVorlage = new DataTemplate();
        var ergebnisVorlageScope = new ResultTemplateScope
        {
            root = this,
        };
        ergebnisVorlage.LoadTemplate = ergebnisVorlageScope.LoadDataTemplate;
        TeilnehmerErgebnisListe.ItemTemplate = ergebnisVorlage;
        TeilnehmerDetail.Add(TeilnehmerErgebnisListe, 0, 1);

        var neuesErgebnisZeile = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
        };
        var neuesErgebnisRahmen = new Border
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start,
            Style = StilAusRessourcen("BorderButton"),
        };
        var neuesErgebnisButtons = new HorizontalStackLayout();
        var neuesErgebnisBild = new ImageButton();
        neuesErgebnisBild.SetBinding(ImageButton.CommandProperty, new Binding("NeuesErgebnisAnlegenCommand"));
        neuesErgebnisBild.SetAppTheme<ImageSource>(ImageButton.SourceProperty, "neu_hell.png", "neu_dunkel.png");
        neuesErgebnisBild.Clicked += NeuesErgebnisAnlegenClick;
        neuesErgebnisBild.WidthRequest = 30;
        neuesErgebnisButtons.Add(neuesErgebnisBild);
        var neuesErgebnisButton = new Button
        {
            Text = "Neues Ergebnis",
            Style = StilAusRessourcen("kleinerButtonOhneRundecken"),
        };
        neuesErgebnisButton.SetBinding(Button.CommandProperty, new Binding("NeuesErgebnisAnlegenCommand"));
        neuesErgebnisButton.Clicked += NeuesErgebnisAnlegenClick;
        neuesErgebnisButtons.Add(neuesErgebnisButton);
        neuesErgebnisRahmen.Content = neuesErgebnisButtons;
        neuesErgebnisZeile.Add(neuesErgebnisRahmen, 0, 0);
        TeilnehmerDetail.Add(neuesErgebnisZeile, 0, 2);

        SeitenLayout.Add(TeilnehmerDetail, 2, 2);

        var aendernRahmen = new Border();
        Grid.SetRowSpan(aendernRahmen, 2);
        Grid.SetColumnSpan(aendernRahmen, 3);
        SeitenLayout.Add(aendernRahmen, 0, 3);

        // Ergebnis aendern
        BorderErgebnisAendern = new HorizontalStackLayout
        {
            Margin = new Thickness(5),
            BackgroundColor = Colors.DarkKhaki,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
        };
        Grid.SetColumnSpan(BorderErgebnisAendern, 1);
        BorderErgebnisAendern.Add(new Label
        {
            Text = "Ergebnis ändern",
            VerticalTextAlignment = TextAlignment.Center,
            Style = StilAusRessourcen("Mittel"),
        });
        SeitenLayout.Add(BorderErgebnisAendern, 0, 3);

        ErgebnisAendern = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
            },
        };
        Grid.SetColumnSpan(ErgebnisAendern, 3);

        var speichernZeile = new Grid
        {
            Margin = new Thickness(2),
            RowDefinitions = { new RowDefinition(new GridLength(40)) },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
            },
        };

        ButtonUpdateErgebnis = new Border
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start,
            Style = StilAusRessourcen("BorderButton"),
        };
        var speichernButtons = new HorizontalStackLayout();
        var speichernBild = new ImageButton();
        speichernBild.SetBinding(ImageButton.CommandProperty, new Binding("UpdateErgebnisCommand"));
        speichernBild.SetAppTheme<ImageSource>(ImageButton.SourceProperty, "save_hell.png", "save_dunkel.png");
        speichernBild.WidthRequest = 30;
        speichernBild.Clicked += SpeichernClick;
        speichernButtons.Add(speichernBild);
        var speichernButton = new Button
        {
            Text = "Speichern",
            Style = StilAusRessourcen("kleinerButtonOhneRundecken"),
        };
        speichernButton.SetBinding(Button.CommandProperty, new Binding("UpdateErgebnisCommand"));
        speichernButton.Clicked += SpeichernClick;
        speichernButtons.Add(speichernButton);
        ButtonUpdateErgebnis.Content = speichernButtons;
        speichernZeile.Add(ButtonUpdateErgebnis, 0, 0);

        var geaendertZeile = new HorizontalStackLayout();
        geaendertZeile.Add(new Label
        {
            Text = "geändert: ",
            Margin = new Thickness(10, 15, 0, 0),
        });
        var geaendertDatum = new DatePicker { IsEnabled = false };
        Grid.SetRow(geaendertDatum, 3);
        Grid.SetColumn(geaendertDatum, 1);
        geaendertDatum.SetBinding(DatePicker.DateProperty, new Binding("ErgebnisWahl.Datum_letzte_AenderungDate", BindingMode.TwoWay));
        geaendertZeile.Add(geaendertDatum);
        var geaendertVon = new Entry { IsEnabled = false };
        Grid.SetRow(geaendertVon, 3);
        Grid.SetColumn(geaendertVon, 4);
        geaendertVon.SetBinding(Entry.TextProperty, new Binding("ErgebnisWahl.Geaendert_Von", BindingMode.TwoWay));
        geaendertZeile.Add(geaendertVon);
        speichernZeile.Add(geaendertZeile, 1, 0);

        ErgebnisAendern.Add(speichernZeile, 0, 0);

        var eingabeZeile = new Grid
        {
            Margin = new Thickness(4),
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
            },
        };

        eingabeZeile.Add(new Label
        {
            Text = "Runde:",
            Margin = new Thickness(5, 0, 0, 0),
        }, 0, 0);
        var entryRunde = new Entry
        {
            Margin = new Thickness(5, 0, 0, 0),
            Keyboard = Keyboard.Numeric,
        };
        entryRunde.SetBinding(Entry.TextProperty, new Binding("ErgebnisWahl.Runde", BindingMode.TwoWay));
        eingabeZeile.Add(entryRunde, 0, 1);

        eingabeZeile.Add(new Label { Text = "Datum:" }, 1, 0);
        var datumErgebnis = new DatePicker();
        datumErgebnis.SetBinding(DatePicker.DateProperty, new Binding("ErgebnisWahl.DatumDate", BindingMode.TwoWay));
        eingabeZeile.Add(datumErgebnis, 1, 1);

        eingabeZeile.Add(new Label { Text = "Ergebnis:" }, 2, 0);
        EntryErgebnis = new Entry { Keyboard = Keyboard.Numeric };
        EntryErgebnis.SetBinding(Entry.TextProperty, new Binding("ErgebnisWahl.Punkte", BindingMode.TwoWay));
        eingabeZeile.Add(EntryErgebnis, 2, 1);

        eingabeZeile.Add(new Label
        {
            Text = "Gültig:",
            Margin = new Thickness(4, 0, 0, 0),
        }, 3, 0);
        var cbGueltig = new CheckBox();
        cbGueltig.SetBinding(CheckBox.IsCheckedProperty, new Binding("ErgebnisWahl.Eintrag_OKBool", BindingMode.TwoWay));
        eingabeZeile.Add(cbGueltig, 3, 1);

        eingabeZeile.Add(new Label
        {
            Text = "Info:",
            Margin = new Thickness(4, 0, 0, 0),
        }, 4, 0);
        var editorInfo = new Editor
        {
            Keyboard = Keyboard.Text,
            MaxLength = 30,
            Margin = new Thickness(4, 0, 0, 0),
        };
        editorInfo.SetBinding(Editor.TextProperty, new Binding("ErgebnisWahl.Info", BindingMode.TwoWay));
        editorInfo.AutoSize = EditorAutoSizeOption.TextChanges;
        editorInfo.MinimumWidthRequest = 150;
        editorInfo.MaximumWidthRequest = 150;
        eingabeZeile.Add(editorInfo, 4, 1);

        ErgebnisAendern.Add(eingabeZeile, 0, 1);

        SeitenLayout.Add(ErgebnisAendern, 0, 4);

        Content = SeitenLayout;
    }

    /// <summary>
    /// sucht einen Stil zuerst in den Ressourcen der Seite, dann in denen der App
    /// </summary>
    Style? StilAusRessourcen(string schluessel)
    {
        // The page is searched first, so a page-level "BorderButton" hides the app's one. "==
        // true" covers a null Application.Current. A found value that is not a Style yields null.
        if (Resources.TryGetValue(schluessel, out object? wert)
            || Application.Current?.Resources.TryGetValue(schluessel, out wert) == true)
        {
            return wert as Style;
        }
        return null;
    }

    /// <summary>
    /// LoadDataTemplate runs once per row, and its bindings resolve against that row's participant
    /// object. root gives it access to the page's style lookup.
    /// </summary>
    private sealed class ParticipantTemplateScope
    {
        public PageWettkampf root;

        /// <summary>
        /// ein Teilnehmer: Name, Anzahl gültiger Ergebnisse, Ergebnis und Durchschnitt
        /// </summary>
        internal object LoadDataTemplate()
        {
            Grid gridTeilnehmer = new Grid { Style = root.StilAusRessourcen("Auflistung") };
            gridTeilnehmer.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            gridTeilnehmer.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            gridTeilnehmer.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            gridTeilnehmer.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

            Label labelName = new Label();
            labelName.SetBinding(Label.TextProperty, new Binding("Fullname"));
            gridTeilnehmer.Add(labelName, 0, 0);

            Label labelAnzahl = new Label { Margin = new Thickness(10, 0, 0, 0) };
            labelAnzahl.SetBinding(Label.TextProperty, new Binding("Anzahl_Ergebnisse", stringFormat: "Anzahl: {0}"));
            labelAnzahl.SetBinding(Label.TextColorProperty, new Binding("FarbeLableAnzahlErgebnisse"));
            gridTeilnehmer.Add(labelAnzahl, 1, 0);

            Label labelErgebnis = new Label { Margin = new Thickness(10, 0, 0, 0) };
            labelErgebnis.SetBinding(Label.TextProperty, new Binding("Ergebnis", stringFormat: "Ergebnis: {0}"));
            gridTeilnehmer.Add(labelErgebnis, 2, 0);

            Label labelDurchschnitt = new Label { Margin = new Thickness(10, 0, 0, 0) };
            // "0.##" keeps at most two decimals, so 8.456 shows as "Schnitt: 8.46" and 8 as
            // "Schnitt: 8", using the current culture's separator.
            labelDurchschnitt.SetBinding(Label.TextProperty, new Binding("ErgebnisDurchschnitt", stringFormat: "Schnitt: {0:0.##}"));
            gridTeilnehmer.Add(labelDurchschnitt, 3, 0);

            return gridTeilnehmer;
        }
    }

    /// <summary>
    /// Builds one row of the result list, with bindings that resolve against each result object.
    /// </summary>
    private sealed class ResultTemplateScope
    {
        public PageWettkampf root;

        /// <summary>
        /// ein Ergebnis: Runde, Datum, Punkte, Wertung, gültig und Info
        /// </summary>
        internal object LoadDataTemplate()
        {
            Grid gridErgebnis = new Grid { ColumnSpacing = 10, Style = root.StilAusRessourcen("Auflistung") };

            Label labelRunde = new Label();
            labelRunde.SetBinding(Label.TextProperty, new Binding("Runde", stringFormat: "Runde: {0}"));
            gridErgebnis.Add(labelRunde, 0, 0);

            Label labelDatum = new Label();
            // "d" is the current culture's short date pattern.
            labelDatum.SetBinding(Label.TextProperty, new Binding("DatumDate", stringFormat: "{0:d}"));
            gridErgebnis.Add(labelDatum, 1, 0);

            Label labelPunkte = new Label();
            labelPunkte.SetBinding(Label.TextProperty, new Binding("Punkte", stringFormat: "Punkte: {0}"));
            gridErgebnis.Add(labelPunkte, 2, 0);

            Label labelWertung = new Label();
            labelWertung.SetBinding(Label.TextProperty, new Binding("Wertung", stringFormat: "Wertung: {0}"));
            gridErgebnis.Add(labelWertung, 3, 0);

            Label labelGueltig = new Label();
            labelGueltig.SetBinding(Label.TextProperty, new Binding("Eintrag_OK_String", stringFormat: "Gültig: {0}"));
            gridErgebnis.Add(labelGueltig, 4, 0);

            Label labelInfo = new Label();
            labelInfo.SetBinding(Label.TextProperty, new Binding("Info"));
            gridErgebnis.Add(labelInfo, 5, 0);

            return gridErgebnis;
        }
    }
}
