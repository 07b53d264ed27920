namespace WettkampfVereinAPP.Services
{
    public static class HilfProgramme
    {
        public static bool IntZuBool(int zahl)
        {
            bool aktiv = false;
            // Only exactly 1 is true, so 0, 2 and negative numbers all give false.
            if(zahl == 1)
            {
                aktiv = true;
            }
            return aktiv;
        }

        /// <summary>
        /// Ist die Umgebungsvariable WETTKAMPF_SERVER gesetzt (z. B. http://127.0.0.1:8089),
        /// ersetzt sie Schema und Host der Serveradresse.
        /// </summary>
        public static string ServerAdresse(string url)
        {
            string server = Environment.GetEnvironmentVariable("WETTKAMPF_SERVER");
            if (string.IsNullOrEmpty(server))
            {
                return url;
            }
            return server.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

    }
}
