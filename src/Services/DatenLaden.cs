using System.Net;

using System.Collections.Specialized;
using System.Text;
using WettkampfVereinAPP.Models;
using System.Text.Json;


namespace WettkampfVereinAPP.Services;
public static class DatenLaden
{    /// <summary>
     /// holt Daten vom Server
     /// </summary>
     /// <param name="verein">der Server benötigt eine Id für den Verein; die Tabellen enthalten die Id des Vereins im Namen; verein ersetzt den Vereinsnamen in der Sql-Abfrage </param>
     /// <param name="sqlText">der Sql-Abfrage-String</param>
     /// <returns>die Nachricht vom Server als String</returns>
    public static string ladeMitSql(int verein, string sqlText)
    {
        string nachrichtAnApp;
        
        using (WebClient client = new WebClient())
        {
            string url = HilfProgramme.ServerAdresse("https://vereinsdaten.example/wettkampf_verein/php/sqlLaden.php");

            NameValueCollection values = new NameValueCollection();
            values.Add("action", "allesLaden");
            values.Add("sqlText", sqlText);
            values.Add("Id_verein", verein.ToString());
            values.Add("Id_anwender", "0");
            values.Add("password", "");

            // This blocks until the server answers. The fields are sent url-encoded.
            byte[] response2 = client.UploadValues(url, "POST", values);

            string responseInString = Encoding.UTF8.GetString(response2, 0, response2.Length);
            // UTF8.GetString keeps a leading byte order mark as U+FEFF. A first character above
            // 65000 is taken as that mark and dropped. The length check keeps an empty reply from
            // throwing.
            if (responseInString.Length > 0 && Convert.ToInt32(responseInString[0]) > 65000)
            {
                nachrichtAnApp = responseInString.Remove(0, 1).TrimStart();    // UNICODE FEFF wird entfernt
            }
            else
            {
                nachrichtAnApp = responseInString.TrimStart();
            }
            return nachrichtAnApp;
        }
    }
}
