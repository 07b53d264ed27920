/*
 * Reports whether the device has internet access now, using MAUI Connectivity; only
 * NetworkAccess.Internet counts, so limited or local-only access gives false.
 */
using System.Net;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using WettkampfVereinAPP.Services;

namespace WettkampfVereinAPP.Services
{
    public static class TesteInternet
    {
        public static bool testeInternet()
        {
            bool online;

            if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet)
            {
                online = true;
            }
            else { online = false; }
            return online;
        }
    }
}
