/*
 * Builds the main page in code and binds every control to the binding context by property or
 * command name. The club login form is visible from the start; the other sections and two hidden
 * CheckBoxes, bound two-way to VereinLoginOk and AnwenderLoginOk, start hidden, and the
 * CheckBoxes' CheckedChanged handlers react to the login results. FindStyle looks up styles in the
 * page resources first, then in the application resources.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace WettkampfVereinAPP.Views;

public partial class MainPage : ContentPage
{
    private Grid BereichVereinLogin;
    private Entry EntryVerein;
    private Button LoginVerein;
    private VerticalStackLayout BereichVerein;
    private CheckBox cbLoginVereinOk;
    private Grid BereichAnwender;
    private Grid AnwenderPasswort;
    private Entry PasswortAnwenderEntry;
    private Button LoginAnwender;
    private CheckBox cbLoginAnwenderOk;
    private VerticalStackLayout BereichAnwenderwahl;
    private Grid BereichButtons;
    private Button PageAnwenderStarten;
    private Button PagePasswortStarten;
    private Button PageDokuStarten;

    /// <summary>
    /// MemberNotNull tells the nullability checker that all listed fields are assigned once this
    /// method returns, so it must run before any of them is read.
    /// </summary>
    [MemberNotNull(nameof(BereichVereinLogin), nameof(EntryVerein), nameof(LoginVerein), nameof(BereichVerein),
        nameof(cbLoginVereinOk), nameof(BereichAnwender), nameof(AnwenderPasswort), nameof(PasswortAnwenderEntry),
        nameof(LoginAnwender), nameof(cbLoginAnwenderOk), nameof(BereichAnwenderwahl), nameof(BereichButtons),
        nameof(PageAnwenderStarten), nameof(PagePasswortStarten), nameof(PageDokuStarten))]
    private void InitializeComponent()
    {
        SetBinding(TitleProperty, new Binding("Title"));

        var mainGrid = new Grid();
        mainGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        mainGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        mainGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        mainGrid.RowDefinitions.Add(new RowDefinition(new GridLength(30)));
        mainGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        mainGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        mainGrid.RowDefinitions.Add(new RowDefinition(new GridLength(50)));
        mainGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

        var webView = new WebView();
        webView.SetValue(Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.WebView.EnableZoomControlsProperty, true);
        webView.SetValue(Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.WebView.DisplayZoomControlsProperty, true);
        mainGrid.Children.Add(webView);

        // Vereinsanmeldung
        BereichVereinLogin = new Grid();
        Grid.SetRow(BereichVereinLogin, 0);
        Grid.SetColumn(BereichVereinLogin, 0);
        BereichVereinLogin.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        BereichVereinLogin.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        BereichVereinLogin.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        BereichVereinLogin.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        BereichVereinLogin.RowDefinitions.Add(new RowDefinition(new GridLength(30)));
        BereichVereinLogin.RowDefinitions.Add(new RowDefinition(new GridLength(40)));

        var vereinNummerLabel = new Label
        {
            Text = "Verein Nummer: ",
            Style = FindStyle("mittelgross"),
            Margin = new Thickness(10)
        };
        Grid.SetRow(vereinNummerLabel, 0);
        Grid.SetColumn(vereinNummerLabel, 0);
        BereichVereinLogin.Children.Add(vereinNummerLabel);

        EntryVerein = new Entry
        {
            Keyboard = Keyboard.Numeric
        };
        Grid.SetRow(EntryVerein, 0);
        Grid.SetColumn(EntryVerein, 1);
        EntryVerein.SetBinding(Entry.TextProperty, new Binding("VereinWahl.Nummer", BindingMode.TwoWay));
        EntryVerein.CursorPosition = 0;
        EntryVerein.SelectionLength = 1;
        BereichVereinLogin.Children.Add(EntryVerein);

        var vereinPasswortLabel = new Label
        {
            Text = "Verein Passwort: ",
            Style = FindStyle("mittelgross"),
            Margin = new Thickness(10)
        };
        Grid.SetRow(vereinPasswortLabel, 1);
        Grid.SetColumn(vereinPasswortLabel, 0);
        BereichVereinLogin.Children.Add(vereinPasswortLabel);

        var vereinPasswortEntry = new Entry
        {
            IsPassword = true,
            Keyboard = Keyboard.Default
        };
        Grid.SetRow(vereinPasswortEntry, 1);
        Grid.SetColumn(vereinPasswortEntry, 1);
        vereinPasswortEntry.SetBinding(Entry.TextProperty, new Binding("VereinWahl.Passwort", BindingMode.TwoWay));
        BereichVereinLogin.Children.Add(vereinPasswortEntry);

        var vereinLoginBorder = new Border
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Start,
            Style = FindStyle("BorderButton")
        };
        Grid.SetRow(vereinLoginBorder, 3);
        var vereinLoginStack = new HorizontalStackLayout();
        var vereinLoginImage = new ImageButton
        {
            WidthRequest = 30
        };
        vereinLoginImage.SetBinding(ImageButton.CommandProperty, new Binding("LoginVereinCommand"));
        vereinLoginImage.SetAppTheme<ImageSource>(ImageButton.SourceProperty, "login_hell.png", "login_dunkel.png");
        vereinLoginStack.Children.Add(vereinLoginImage);
        LoginVerein = new Button
        {
            Text = "Login Verein",
            Style = FindStyle("kleinerButtonOhneRundecken")
        };
        LoginVerein.SetBinding(Button.CommandProperty, new Binding("LoginVereinCommand"));
        vereinLoginStack.Children.Add(LoginVerein);
        vereinLoginBorder.Content = vereinLoginStack;
        BereichVereinLogin.Children.Add(vereinLoginBorder);
        mainGrid.Children.Add(BereichVereinLogin);

        // Vereinsdaten
        BereichVerein = new VerticalStackLayout
        {
            IsVisible = false
        };
        Grid.SetRow(BereichVerein, 0);
        Grid.SetColumn(BereichVerein, 0);
        Grid.SetColumnSpan(BereichVerein, 2);

        var vereinNameLabel = new Label
        {
            Style = FindStyle("SubHeadline"),
            HorizontalOptions = LayoutOptions.Center
        };
        vereinNameLabel.SetBinding(Label.TextProperty, new Binding("VereinWahl.Name"));
        BereichVerein.Children.Add(vereinNameLabel);

        var lizenzStack = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center
        };
        lizenzStack.Children.Add(new Label { Text = "Lizenz bis: " });
        var lizenzDatePicker = new DatePicker
        {
            IsEnabled = false,
            Margin = new Thickness(0, -15, 0, 0)
        };
        lizenzDatePicker.SetBinding(DatePicker.DateProperty, new Binding("VereinWahl.DatumLizenzEnde", BindingMode.TwoWay));
        lizenzStack.Children.Add(lizenzDatePicker);
        BereichVerein.Children.Add(lizenzStack);
        mainGrid.Children.Add(BereichVerein);

        cbLoginVereinOk = new CheckBox
        {
            Margin = new Thickness(0, -10, 0, 0),
            IsVisible = false
        };
        cbLoginVereinOk.SetBinding(CheckBox.IsCheckedProperty, new Binding("VereinLoginOk", BindingMode.TwoWay));
        cbLoginVereinOk.CheckedChanged += cbLoginVereinOkChecked;
        mainGrid.Children.Add(cbLoginVereinOk);

        // Anwenderauswahl
        BereichAnwender = new Grid
        {
            IsVisible = false
        };
        Grid.SetColumn(BereichAnwender, 0);
        Grid.SetRow(BereichAnwender, 2);
        BereichAnwender.RowDefinitions.Add(new RowDefinition(new GridLength(150)));
        BereichAnwender.RowDefinitions.Add(new RowDefinition(GridLength.Star));
        BereichAnwender.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));

        var anwenderListe = new CollectionView
        {
            SelectionMode = SelectionMode.Single
        };
        anwenderListe.SetBinding(ItemsView.ItemsSourceProperty, new Binding("AnwenderListe"));
        anwenderListe.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("AnwenderWahl"));
        Grid.SetColumn(anwenderListe, 0);
        Grid.SetRow(anwenderListe, 0);
        anwenderListe.SelectionChanged += AnwenderSelected;

        Resources.Add("Auflistung", FindStyle("Auflistung"));
        anwenderListe.ItemTemplate = LoadDataTemplate();
        BereichAnwender.Children.Add(anwenderListe);
        mainGrid.Children.Add(BereichAnwender);

        // Anwenderpasswort
        AnwenderPasswort = new Grid
        {
            Padding = new Thickness(0, -20, 0, 0),
            IsVisible = false
        };
        Grid.SetRow(AnwenderPasswort, 3);
        Grid.SetColumn(AnwenderPasswort, 0);
        AnwenderPasswort.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        AnwenderPasswort.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        AnwenderPasswort.RowDefinitions.Add(new RowDefinition(new GridLength(40)));
        AnwenderPasswort.RowDefinitions.Add(new RowDefinition(new GridLength(40)));
        AnwenderPasswort.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        AnwenderPasswort.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

        var anwenderPasswortLabel = new Label
        {
            Text = "Passwort vom Anwender: ",
            Padding = new Thickness(40)
        };
        Grid.SetRow(anwenderPasswortLabel, 0);
        Grid.SetColumn(anwenderPasswortLabel, 0);
        AnwenderPasswort.Children.Add(anwenderPasswortLabel);

        PasswortAnwenderEntry = new Entry
        {
            IsPassword = true,
            Keyboard = Keyboard.Default,
            Margin = new Thickness(30, -30, 0, 0)
        };
        Grid.SetRow(PasswortAnwenderEntry, 1);
        Grid.SetColumn(PasswortAnwenderEntry, 0);
        PasswortAnwenderEntry.SetBinding(Entry.TextProperty, new Binding("Passwort", BindingMode.TwoWay));
        AnwenderPasswort.Children.Add(PasswortAnwenderEntry);

        var anwenderLoginBorder = new Border
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Start,
            Style = FindStyle("BorderButton")
        };
        Grid.SetRow(anwenderLoginBorder, 3);
        Grid.SetColumn(anwenderLoginBorder, 0);
        var anwenderLoginStack = new HorizontalStackLayout();
        var anwenderLoginImage = new ImageButton
        {
            WidthRequest = 30
        };
        anwenderLoginImage.SetBinding(ImageButton.CommandProperty, new Binding("LoginAnwenderCommand"));
        anwenderLoginImage.SetAppTheme<ImageSource>(ImageButton.SourceProperty, "login_hell.png", "login_dunkel.png");
        anwenderLoginStack.Children.Add(anwenderLoginImage);
        LoginAnwender = new Button
        {
            Text = "Login Anwender",
            Style = FindStyle("kleinerButtonOhneRundecken")
        };
        LoginAnwender.SetBinding(Button.CommandProperty, new Binding("LoginAnwenderCommand"));
        anwenderLoginStack.Children.Add(LoginAnwender);
        anwenderLoginBorder.Content = anwenderLoginStack;
        AnwenderPasswort.Children.Add(anwenderLoginBorder);
        mainGrid.Children.Add(AnwenderPasswort);

        cbLoginAnwenderOk = new CheckBox
        {
            Margin = new Thickness(0, -10, 0, 0),
            IsVisible = false
        };
        cbLoginAnwenderOk.SetBinding(CheckBox.IsCheckedProperty, new Binding("AnwenderLoginOk", BindingMode.TwoWay));
        cbLoginAnwenderOk.CheckedChanged += cbLoginAnwenderOkChecked;
        mainGrid.Children.Add(cbLoginAnwenderOk);

        // Angemeldeter Anwender
        BereichAnwenderwahl = new VerticalStackLayout
        {
            IsVisible = false
        };
        Grid.SetRow(BereichAnwenderwahl, 3);
        Grid.SetColumn(BereichAnwenderwahl, 0);

        var anwenderNameLabel = new Label
        {
            Style = FindStyle("SubHeadline"),
            HorizontalOptions = LayoutOptions.Center
        };
        anwenderNameLabel.SetBinding(Label.TextProperty, new Binding("AnwenderName"));
        BereichAnwenderwahl.Children.Add(anwenderNameLabel);

        var anwenderRechteLabel = new Label
        {
            Style = FindStyle("SubHeadline"),
            HorizontalOptions = LayoutOptions.Center
        };
        anwenderRechteLabel.SetBinding(Label.TextProperty, new Binding("AnwenderWahl.Rechte_string"));
        BereichAnwenderwahl.Children.Add(anwenderRechteLabel);
        mainGrid.Children.Add(BereichAnwenderwahl);

        // Schaltflächen
        BereichButtons = new Grid
        {
            IsVisible = false
        };
        Grid.SetRow(BereichButtons, 5);
        Grid.SetColumn(BereichButtons, 0);
        BereichButtons.RowDefinitions.Add(new RowDefinition(new GridLength(30)));
        BereichButtons.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        BereichButtons.RowDefinitions.Add(new RowDefinition(new GridLength(30)));
        BereichButtons.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        BereichButtons.RowDefinitions.Add(new RowDefinition(new GridLength(30)));
        BereichButtons.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        BereichButtons.RowDefinitions.Add(new RowDefinition(new GridLength(100)));
        BereichButtons.RowDefinitions.Add(new RowDefinition(new GridLength(30)));

        PageAnwenderStarten = new Button
        {
            Text = "Anwender Verwalten",
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(PageAnwenderStarten, 1);
        PageAnwenderStarten.SetBinding(Button.CommandProperty, new Binding("PageAnwenderStartCommand"));
        BereichButtons.Children.Add(PageAnwenderStarten);

        PagePasswortStarten = new Button
        {
            Text = "Passwort Verwalten",
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(PagePasswortStarten, 3);
        PagePasswortStarten.SetBinding(Button.CommandProperty, new Binding("PagePasswortStartCommand"));
        BereichButtons.Children.Add(PagePasswortStarten);

        PageDokuStarten = new Button
        {
            Text = "Dokumentation",
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(PageDokuStarten, 5);
        PageDokuStarten.SetBinding(Button.CommandProperty, new Binding("PageDokuStartCommand"));
        BereichButtons.Children.Add(PageDokuStarten);

        var abmeldenBorder = new Border
        {
            HorizontalOptions = LayoutOptions.End,
            MaximumHeightRequest = 30,
            VerticalOptions = LayoutOptions.End,
            Style = FindStyle("BorderButton")
        };
        Grid.SetRow(abmeldenBorder, 7);
        Grid.SetColumn(abmeldenBorder, 0);
        var abmeldenStack = new HorizontalStackLayout();
        var abmeldenImage = new ImageButton
        {
            WidthRequest = 30
        };
        abmeldenImage.SetBinding(ImageButton.CommandProperty, new Binding("AbmeldenCommand"));
        abmeldenImage.SetAppTheme<ImageSource>(ImageButton.SourceProperty, "logout_hell.png", "logout_dunkel.png");
        abmeldenStack.Children.Add(abmeldenImage);
        var abmeldenButton = new Button
        {
            Text = "Abmelden",
            Style = FindStyle("kleinerButtonOhneRundecken")
        };
        abmeldenButton.SetBinding(Button.CommandProperty, new Binding("AbmeldenCommand"));
        abmeldenStack.Children.Add(abmeldenButton);
        abmeldenBorder.Content = abmeldenStack;
        BereichButtons.Children.Add(abmeldenBorder);
        mainGrid.Children.Add(BereichButtons);

        Content = mainGrid;
    }

    private Style? FindStyle(string key)
    {
        if (Resources.TryGetValue(key, out var localValue))
        {
            // If the key holds something other than a Style, `as` returns null.
            return localValue as Style;
        }
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var globalValue))
        {
            return globalValue as Style;
        }
        // With null, the control keeps its default look.
        return null;
    }
}
