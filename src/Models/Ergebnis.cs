using System.Globalization;
using System.Runtime.CompilerServices;
using WettkampfVereinAPP.Services;
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Models
{
    /// <summary>
    /// Klasse für das Wettkampf-Ergebnis des jeweiligen Mitglied im jeweiligen Wettkampf
    /// </summary>
    public class Ergebnis : BaseViewModel
    {
        /// <summary>
        /// Neuer_Eintrag stays false here, so ergebnis_speichern builds an UPDATE keyed on Id for
        /// objects made this way.
        /// </summary>
        public Ergebnis()
        {
            Info = string.Empty;
            Eintrag_OK_String = "Nein";
            Geaendert_Von = null;
        }

        /// <summary>
        /// For a new result: Neuer_Eintrag makes ergebnis_speichern build an INSERT, and Id is -1
        /// until the caller sets a real one.
        /// </summary>
        public Ergebnis(int id_mitglied, int id_wettbewerb, int id_gruppe, int runde)
        {
            Id = -1;
            Info = string.Empty;
            Geaendert_Von = null;
            Neuer_Eintrag = true;
            DatumDate = DateTime.Today;
            Punkte = 0;
            // The field starts false, so this setter fires and sets Eintrag_OK_String to "Ja". It
            // does not touch the int Eintrag_OK.
            Eintrag_OKBool = true;
            Eintrag_OK_String = "Ja";
            Id_mitglied = id_mitglied;
            Id_wettbewerb = id_wettbewerb;
            Runde = runde;
            // This must follow the Runde assignment. The Runde setter stores the old _runde, which
            // is 0 here, so this line resets it to the starting round.
            RundeVorAendern = runde;
            Id_gruppe = id_gruppe;
        }

        #region Felder + Eigenschaften

        private int _eintrag_ok;
        private bool _eintrag_okBool;
        private double _punkte;
        private double _wertung;
        private int _runde;

        private DateTime _datumDate;
        private DateTime _datum_letzte_AenderungDate;

        /// <summary>
        /// Flag ob es sich um einen neuen Eintrag handelt
        /// </summary>
        public bool Neuer_Eintrag { get; set; }

        /// <summary>
        /// Id des Ergebnis
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Id des Wettbewerb
        /// </summary>
        public int Id_wettbewerb { get; set; }

        /// <summary>
        /// Id der Gruppe hier als Zusatz  für die spätere Prozedur die die namentlichen Listen mit Punkten, Rang ... macht
        /// </summary>
        public int Id_gruppe { get; set; }

        /// <summary>
        /// Id des Mitglied
        /// </summary>
        public int Id_mitglied { get; set; }

        private string _name = "";

        private string _datum = "";
        /// <summary>
        /// Datum datum im SQLite Datumsformat für die Sortierung bzw. Abfragen
        /// </summary>
        public string Datum
        {
            get
            {
                return _datum;
            }

            set
            {
                if (_datum != value)
                {
                    _datum = value;
                    OnPropertyChanged(nameof(Datum));
                    // Zusätzlich noch das Datum als Datumfeld setzen
                    DatumDate = DateTime.Parse(_datum);
                    OnPropertyChanged(nameof(DatumDate));
                }
            }
        }

        /// <summary>
        /// Wettkampfdatum Auswahl beim Datepicker
        /// </summary>
        public DateTime DatumDate
        {
            get
            {
                return _datumDate;
            }

            // Setting DatumDate does not update the Datum string. ergebnis_speichern writes
            // DatumDate only.
            set
            {
                if (_datumDate != value)
                {
                    _datumDate = value;
                    OnPropertyChanged(nameof(DatumDate));
                }
            }
        }


        /// <summary>
        /// Gültige Punktzahl
        /// </summary>
        public double Punkte
        {
            get
            {
                return _punkte;
            }

            set
            {
                if (_punkte != value)
                {
                    _punkte = value;
                    OnPropertyChanged(nameof(Punkte));
                }
            }
        }

        /// <summary>
        /// Punktzahl mit Faktor / Wertungsgewicht ist _punkte * Wettbewerb.Wertung_Gewicht
        /// </summary>
        public double Wertung
        {
            get
            {
                return _wertung;
            }

            set
            {
                if (_wertung != value)
                {
                    _wertung = value;
                    OnPropertyChanged(nameof(Wertung));
                }
            }
        }

        private string _info = "";
        /// <summary>
        /// Info frei
        /// </summary>
        public string Info
        {
            get
            {
                return _info;
            }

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
        /// Eintrag ist OK für die Wertung Ganzzahl 1 = OK / 0 = nicht OK
        /// </summary>
        public int Eintrag_OK
        {
            get
            {
                return _eintrag_ok;
            }

            set
            {
                if (_eintrag_ok != value)
                {
                    _eintrag_ok = value;
                    OnPropertyChanged(nameof(Eintrag_OK));
                    // Eintrag_OK drives the bool, and through it Eintrag_OK_String. The reverse
                    // direction is not written back, so after the view changes Eintrag_OKBool the
                    // two can differ.
                    Eintrag_OKBool = HilfProgramme.IntZuBool(value);
                    OnPropertyChanged(nameof(Eintrag_OKBool));
                }
            }
        }

        /// <summary>
        /// Eintrag ist OK für die Wertung bool
        /// </summary>
        public bool Eintrag_OKBool
        {
            get
            {
                return _eintrag_okBool;
            }

            set
            {
                if (_eintrag_okBool != value)
                {
                    _eintrag_okBool = value;
                    OnPropertyChanged(nameof(Eintrag_OKBool));
                    if (value)
                    {
                        Eintrag_OK_String = "Ja";
                    }
                    else
                    {
                        Eintrag_OK_String = "Nein";
                    }
                    OnPropertyChanged(nameof(Eintrag_OK_String));
                }
            }
        }

        /// <summary>
        /// This has no change notification of its own. The Eintrag_OKBool setter raises it.
        /// </summary>
        public string Eintrag_OK_String { get; set; }

        public int Runde
        {
            get
            {
                return _runde;
            }

            set
            {
                if (_runde != value)
                {
                    // Keeps the previous round, and only when the value really changes. For
                    // example, Runde 2 set to 3 gives RundeVorAendern 2.
                    RundeVorAendern = _runde;
                    _runde = value;
                    OnPropertyChanged(nameof(Runde));
                }
            }
        }

        public int RundeVorAendern { get; set; }

        private string _datum_letzte_Aenderung = "";
        /// <summary>
        /// Datum der letzen Änderung datum im SQLite Datumsformat für die Sortierung bzw. Abfragen
        /// </summary>
        public string Datum_letzte_Aenderung
        {
            get
            {
                return _datum_letzte_Aenderung;
            }

            set
            {
                if (_datum_letzte_Aenderung != value)
                {
                    _datum_letzte_Aenderung = value;
                    OnPropertyChanged(nameof(Datum_letzte_Aenderung));
                    // Zusätzlich noch das Datum als Datumfeld setzen
                    Datum_letzte_AenderungDate = DateTime.Parse(_datum_letzte_Aenderung);
                    OnPropertyChanged(nameof(Datum_letzte_AenderungDate));
                }
            }
        }

        /// <summary>
        ///  Letzte Änderung Auswahl beim Datepicker
        /// </summary>
        public DateTime Datum_letzte_AenderungDate
        {
            get
            {
                return _datum_letzte_AenderungDate;
            }

            set
            {
                if (_datum_letzte_AenderungDate != value)
                {
                    _datum_letzte_AenderungDate = value;
                    OnPropertyChanged(nameof(Datum_letzte_AenderungDate));
                }
            }
        }

        public string? Geaendert_Von { get; set; }

        #endregion

        #region SQL Aktionen
        /// <summary>
        /// Ergebnis speichern
        /// </summary>
        /// <param name="wettbewerb">Wettbewerb</param>
        /// <returns>SQL</returns>
        public string ergebnis_speichern(Wettbewerb wettbewerb)
        {
            string _sql = "";
            // The "s" format is culture independent and sortable (yyyy-MM-ddTHH:mm:ss), so the
            // dates compare correctly as text.
            string _datum_Date = DatumDate.ToString("s");
            string _datum_letzte_Aenderung_Date = Datum_letzte_AenderungDate.ToString("s");
            if (Neuer_Eintrag)
            {
                // The table name ends with the selected club's number in {10}. Text values are
                // quoted and escaped, numbers are unquoted, and the bool is formatted as True or
                // False.
                _sql = "INSERT INTO `ver_ergebnis_{10}`(`Id_wettbewerb`, `Id_mitglied`, `Datum`, `Punkte`,    `Info`, `Eintrag_OK`, `Datum_letzte_Aenderung`, `Geaendert_Von`, Runde, Id_Gruppe) VALUES({0}, {1}, '{2}', {3}, '{4}', {5}, '{6}', '{7}', {8}, {9});";
                _sql = string.Format(_sql,
                    Id_wettbewerb,
                    Id_mitglied,
                    _datum_Date,
                    Punkte.ToString("F4", CultureInfo.InvariantCulture),
                    SqlText(Info),
                    Eintrag_OKBool,
                    _datum_letzte_Aenderung_Date,
                    SqlText(Geaendert_Von),
                    Runde,
                    Id_gruppe,
                    BaseViewModel.vereinWahl.Nummer);
                // The flag flips when the statement is built, not when it runs. Any later call
                // yields an UPDATE keyed on the current Id.
                Neuer_Eintrag = false;
            }
            else
            {
                // The ids for the competition, the member and the group are not part of the
                // UPDATE, so they cannot be changed through it.
                _sql = "UPDATE `ver_ergebnis_{8}` SET    `Datum`='{0}', `Punkte`={1}, `Info`='{2}', `Eintrag_OK`={3},  `Datum_letzte_Aenderung`='{4}', `Geaendert_Von`='{5}', Runde={6}   WHERE Id = {7};";
                _sql = string.Format(_sql,                    
                    _datum_Date,
                    Punkte.ToString("F4", CultureInfo.InvariantCulture),
                    SqlText(Info),
                    Eintrag_OKBool,
                    _datum_letzte_Aenderung_Date,
                    SqlText(Geaendert_Von),
                    Runde,
                    Id,
                    BaseViewModel.vereinWahl.Nummer);
            }
            return _sql;
        }

        /// <summary>
        /// Text für ein SQL-Literal in einfachen Anführungszeichen maskieren
        /// </summary>
        private static string SqlText(string? value)
        {
            // Doubling backslashes and single quotes keeps the text inside its SQL literal, so
            // it's becomes it''s and a\b becomes a\\b. Null becomes an empty literal.
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
        }

        #endregion
    }
}
