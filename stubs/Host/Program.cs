// Stand-in for the MAUI platform (host program): starts the app, draws the current page as text
// and reads one input line at a time until the input ends.
using WettkampfVereinAPP.Host;

var geraet = new Geraet();
geraet.Starten();
while (true)
{
    Console.Write(geraet.Zeichnen());
    Console.Write("> ");
    string zeile = Console.ReadLine();
    if (zeile == null)
    {
        break;
    }
    geraet.Eingabe(zeile);
}
