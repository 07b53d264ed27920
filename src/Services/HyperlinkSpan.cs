/*
 * Shows a span as blue, underlined text that opens its Url when tapped. Url is a bindable
 * property, so it can come from data binding, and the tap command reads it only at tap time before
 * passing it to Launcher.OpenAsync.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace WettkampfVereinAPP.Services;
public class HyperlinkSpan : Span
{
    public static readonly BindableProperty UrlProperty =
        BindableProperty.Create(
            nameof(Url),
            typeof(string),
            typeof(HyperlinkSpan),
            default(string));

    public string Url
    {
        get => (string)GetValue(UrlProperty);
        set => SetValue(UrlProperty, value);
    }

    public HyperlinkSpan()
    {
        TextDecorations = Microsoft.Maui.TextDecorations.Underline; // underline
        TextColor = Colors.Blue;

        GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(async () =>
            {
                await Launcher.OpenAsync(Url);
            })
        });
    }
}
