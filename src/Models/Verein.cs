/*
 * Keeps a club's login and license data as observable properties, so bound views update when a
 * value changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Models
{
    public partial class Verein : BaseViewModel
    {
        [ObservableProperty]
        private int id;
        [ObservableProperty]
        private int nummer;
        [ObservableProperty]
        private string name;
        [ObservableProperty]
        private string email;
        [ObservableProperty]
        private string passwort;
        [ObservableProperty]
        private DateTime datumLizenzEnde;
        [ObservableProperty]
        private string preisEinJahr;
        [ObservableProperty]
        private string kontoInfo;
        [ObservableProperty]
        private string infoTextAusLogin;

        /// <summary>
        /// Name and password start as empty strings and the license end starts as the current local
        /// time, while email and the other text fields stay null.
        /// </summary>
        public Verein()
        {
            name = "";
            passwort = "";
            datumLizenzEnde = DateTime.Now;
        }
    }
}
