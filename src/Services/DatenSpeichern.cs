/*
 * Sends a finished SQL statement for a club to the server script as a POST form with the
 * insertUpdate action and returns the reply decoded as UTF-8, unchanged. The WebClient is disposed
 * after each call, and the reply content is not checked here.
 */
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace WettkampfVereinAPP.Services
{
    public static class DatenSpeichern
    {
        public static string speichernMitSql(int verein,string sqlText)
        {
            using (WebClient client = new WebClient())
            {

                var values = new NameValueCollection();

                string uri = HilfProgramme.ServerAdresse("https://vereinsserver.example/wettkampf_verein/php/sqlSpeichern.php");

                values.Add("action", "insertUpdate");
                values.Add("sqlText", sqlText);
                values.Add("Id_verein", verein.ToString());
                values.Add("Id_anwender", "0");
                values.Add("password", "");

                byte[] response = client.UploadValues(uri, "POST", values);
                string responseString = Encoding.UTF8.GetString(response,0,response.Length);
                return responseString;
            }
        }
    }
}
