using WettkampfVereinAPP.Services;
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Models
{
    /// <summary>
    /// Klasse für das Mitglied des Vereins z. B. für die Gruppen (Mannschaft)
    /// </summary>
    public class Mitglied : BaseViewModel
    {
        /// <summary>
        /// Neuer_Eintrag stays false, so mitglied_speichern builds an UPDATE keyed on Id.
        /// </summary>
        public Mitglied()
        {
            _name = string.Empty;
            _vorname = string.Empty;
            _info = string.Empty;
        }

        /// <summary>
        /// Name, Vorname and Info are written to the fields directly, so no change notifications
        /// are raised. Only AktivBool is set, and the int Aktiv stays 0.
        /// </summary>
        public Mitglied(bool Neuer_Eintrag, int Id, string Name, string Vorname, string Info, bool Aktiv)
        {
            this.Id = Id;
            _name = Name;
            _vorname = Vorname;
            _info = Info;
            AktivBool = Aktiv;
            this.Neuer_Eintrag = Neuer_Eintrag;
        }

        #region Felder + Eigenschaften
        private string _name;
        private string _vorname;
        private string _info;
        private int _aktiv;
        private bool _aktivBool;

        public bool Neuer_Eintrag { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Name des Mitglied
        /// </summary>
        public string Name { get => _name; 
            set 
            { if (_name != value) 
                { _name = value; 
                    OnPropertyChanged(nameof(Name));
                    // Fullname is computed from both names, so the Name and Vorname setters raise
                    // its change as well.
                    OnPropertyChanged(nameof(Fullname)); 
                } 
            } 
        }

        /// <summary>
        /// Vorname des Mitglied
        /// </summary>
        public string Vorname { get => _vorname; 
            set 
            { if (_vorname != value) 
                {
                   _vorname = value;                   
                   OnPropertyChanged(nameof(Vorname));
                    OnPropertyChanged(nameof(Fullname));
                }
            } 
        }

        /// <summary>
        /// Zusartz Info
        /// </summary>
        public string Info
        {
            get => _info;
            set
            {
                if (_info != value)
                {
                    _info = value;
                    OnPropertyChanged(nameof(Info));
                }
            }
        }

        /// <summary>
        /// Ist aktiv, z. Z. nicht gebraucht int für die Datenbank
        /// </summary>
        public int Aktiv { get => _aktiv; 
            set 
            { if (_aktiv != value) 
                { _aktiv = value; 
                    OnPropertyChanged(nameof(Aktiv));
                    // Liste mit dem Combobox bool aktualisieren
                    AktivBool = HilfProgramme.IntZuBool(value);
                    OnPropertyChanged(nameof(AktivBool));
                }
            } 
        }

        /// <summary>
        /// Ist aktiv, z. Z. nicht gebraucht bool für die Ansicht
        /// </summary>
        public bool AktivBool
        {
            get => _aktivBool;
            set
            {
                if (_aktivBool != value)
                {
                    _aktivBool = value;
                    OnPropertyChanged(nameof(AktivBool));
                }
            }
        }

        /// <summary>
        /// Name + Vorname
        /// </summary>
        public string Fullname => _name + " " + _vorname;

        #endregion

        #region SQL Aktionen
        /// <summary>
        /// Mitglied speichern
        /// </summary>
        public string mitglied_speichern()
        {
            string _sql = "";
            if (Neuer_Eintrag)
            {
                // {0} fills both the table suffix and the quoted Verein column. Aktiv is written
                // as True or False.
                _sql = "INSERT INTO `ver_mitglied_{0}`(`Verein`, `Name`, `Vorname`, `Info`, `Aktiv`) VALUES('{0}', '{1}', '{2}', '{3}', {4});";
                _sql = string.Format(_sql, BaseViewModel.vereinWahl.Nummer, SqlText(Name), SqlText(Vorname), SqlText(Info), AktivBool);
                // Nicht vergessen
                Neuer_Eintrag = false;
            }
            else
            {
                // Verein is rewritten on every UPDATE with the currently selected club number,
                // which is also the table suffix.
                _sql = "UPDATE `ver_mitglied_{0}` SET Verein='{0}', `Name`='{1}', `Vorname`='{2}', `Info`='{3}', `Aktiv`={4} WHERE Id = {5};";
                _sql = string.Format(_sql, BaseViewModel.vereinWahl.Nummer, SqlText(Name), SqlText(Vorname), SqlText(Info), AktivBool, Id);
            }
            return _sql;
        }

        /// <summary>
        /// Text für ein SQL-Literal in einfachen Anführungszeichen maskieren
        /// </summary>
        private static string SqlText(string? value)
        {
            // Doubling backslashes and single quotes keeps the text inside its SQL literal. Null
            // becomes an empty literal.
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
        }

        #endregion
    }
}
