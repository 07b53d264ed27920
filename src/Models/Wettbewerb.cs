/*
 * Holds one competition as a bindable object and turns its state into SQL text for the
 * club-specific tables. Each setter stores its value and raises PropertyChanged. Integer flags
 * read from storage (Aktiv, Gruppen, Sichtbar, SortUp) are mirrored into bool properties for
 * binding. The round counts are kept in order: Runden_min must not exceed Runden_max, and
 * Runden_wertung must lie between them. wettbewerb_speichern only returns an INSERT or UPDATE
 * statement, chosen by Neuer_Eintrag. wettbewerb_loeschen checks connectivity and then runs two
 * DELETE statements itself.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using WettkampfVereinAPP.Services;
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Models
{
    public class Wettbewerb : BaseViewModel
    {
        public Wettbewerb()
        {
            // Id stays -1 until a stored value is assigned. All three round counts start at 1, so
            // min ≤ wertung ≤ max holds before any setter runs.
            Id = -1;
            _runden_max = 1;
            _runden_min = 1;
            _runden_wertung = 1;
            _datum_startDate = DateTime.Now;
            _datum_endeDate = DateTime.Now;

            // This sets the field directly, so the SortUpBool setter does not run and RbSortUp and
            // RbSortDown both stay false until SortUp or SortUpBool is set.
            _sortupBool = true;
            DictionaryTeilnehmer = new Dictionary<int, Teilnehmer>();
        }
        public bool Neuer_Eintrag { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// A public field rather than a property, so replacing the dictionary raises no change
        /// notification.
        /// </summary>
        public Dictionary<int, Teilnehmer> DictionaryTeilnehmer;

        string _name;
        public string Name { get => _name; set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged();
                }
            } }

        string _info;
        public string Info { get => _info; set
            {
                if (_info != value)
                {
                    _info = value;
                    OnPropertyChanged();
                }
            }
        }

        int _runden_max;
        public int Runden_max { get => _runden_max; set
            {
                if (_runden_max != value)
                {
                    _runden_max = value;
                    OnPropertyChanged();

                    
                }
            }
        }

        int _runden_min;
        public int Runden_min
        {
            get => _runden_min; set
            {
                if (_runden_min != value)
                {
                    // Only an upper bound is checked here. A rejected value leaves the field
                    // unchanged, but PropertyChanged is still raised so a bound control reads the
                    // old value back. For example, with max 3, setting 5 keeps the previous
                    // minimum.
                    if (value > _runden_max)
                    {
                        OnPropertyChanged();
                        return;
                    }
                
                    _runden_min = value;
                    OnPropertyChanged();

                }
            }
        }

        int _runden_wertung;
        public int Runden_wertung
        {
            get => _runden_wertung; set
            {
                if (_runden_wertung != value)
                {
                    // Accepts only values in [Runden_min, Runden_max]. For example, with min 2 and
                    // max 4, setting 1 or 5 is rejected and the old value is re-announced. These
                    // checks run only in these setters, so later changes to min or max do not
                    // re-check this value.
                    if (value > _runden_max)
                    {
                        OnPropertyChanged();
                        return;
                    }

                    if (value < _runden_min)
                    {
                        OnPropertyChanged();
                        return;
                    }
                    _runden_wertung = value;
                    OnPropertyChanged();
                    

                }
            }
        }



        private string _datum_start;
        public string Datum_start
        {
            get => _datum_start;
            set
            {
                if (_datum_start != value)
                {
                    _datum_start = value;
                    

                    OnPropertyChanged();

                    // The string is parsed with DateTime.Parse under the current culture, and the
                    // result is pushed into the DateTime property. Text that cannot be parsed
                    // throws here, after the string field has already changed.
                    Datum_startDate = DateTime.Parse(_datum_start);
                    OnPropertyChanged(nameof(Datum_startDate));
                }
            }
        }

        
        
        private string _datum_ende;
        public string Datum_ende
        {
            get => _datum_ende;
            set
            {
                if (_datum_ende != value)
                {
                    _datum_ende= value;
                    
                    OnPropertyChanged();
                    // Same string-to-DateTime mirroring as Datum_start.
                    Datum_endeDate = DateTime.Parse(_datum_ende);
                    OnPropertyChanged(nameof(Datum_endeDate));
                }
            }
        }

        
        private DateTime _datum_startDate;
        public DateTime Datum_startDate
        {
            get => _datum_startDate;
            set
            {
                if (_datum_startDate != value)
                {
                    _datum_startDate = value;


                    OnPropertyChanged();
                    
                }
            }
        }
        
        private DateTime _datum_endeDate;
        public DateTime Datum_endeDate
        {
            get => _datum_endeDate;
            set
            {
                if (_datum_endeDate != value)
                {
                    _datum_endeDate = value;


                    OnPropertyChanged();

                }
            }
        }
        
        int _aktiv;
        public int Aktiv
        {
            get => _aktiv; set
            {
                if (_aktiv != value)
                {
                    _aktiv = value;
                    OnPropertyChanged();
                    // Keeps the bool mirror in step with the stored integer. Setting AktivBool
                    // directly does not write back to Aktiv.
                    AktivBool = HilfProgramme.IntZuBool(_aktiv);
                    OnPropertyChanged(nameof(AktivBool));

                }
            }
        }

        private bool _aktivBool;
        public bool AktivBool
        {
            get => _aktivBool;
            set
            {
                if (_aktivBool != value)
                {
                    _aktivBool = value;
                    OnPropertyChanged();
                }
            }
        }


        bool _rbsortup;
        /// <summary>
        /// This setter and RbSortDown's raise no notification themselves; SortUpBool raises them
        /// after assigning.
        /// </summary>
        public bool RbSortUp { get => _rbsortup; set { _rbsortup = value; }}
        

        bool _rbsortdown;
        public bool RbSortDown { get => _rbsortdown; set { _rbsortdown = value; } }
        

        int _sortup;
        /// <summary>
        /// Unlike most setters here, there is no equality check, so every assignment notifies. Only
        /// the value 1 means ascending; 0, 2 or any other number gives SortUpBool false.
        /// </summary>
        public int SortUp { get => _sortup; set 
            { 
                _sortup = value;
                OnPropertyChanged();

                if (_sortup==1)
                {
                    SortUpBool = true;
                    OnPropertyChanged(nameof(SortUpBool));
                }
                else
                {
                    SortUpBool = false;
                    OnPropertyChanged(nameof(SortUpBool));
                }
            } 
        }


        bool _sortupBool;
        public bool SortUpBool {  
            get => _sortupBool;
            set 
            { 
                _sortupBool = value;
                OnPropertyChanged();

                // Keeps the two radio-button flags mutually exclusive: exactly one of RbSortUp and
                // RbSortDown is true after each assignment.
                if (_sortupBool)
                {
                    RbSortUp = true;
                    OnPropertyChanged(nameof(RbSortUp));
                    RbSortDown = false;
                    OnPropertyChanged(nameof(RbSortDown));
                }
                else
                {
                    RbSortDown = true;
                    OnPropertyChanged(nameof(RbSortDown));
                    RbSortUp = false;
                    OnPropertyChanged(nameof(RbSortUp));
                }

                

            } 
        }

        int _gruppen;
        public int Gruppen
        {
            get => _gruppen; set
            {
                if (_gruppen != value)
                {
                    _gruppen = value;
                    OnPropertyChanged();
                    // Same int-to-bool mirroring as Aktiv. Gruppen_Anz_Werten has no such mirror
                    // and is stored as given.
                    GruppenBool = HilfProgramme.IntZuBool(_gruppen);
                    OnPropertyChanged(nameof(GruppenBool));

                }
            }
        }

        bool _gruppenBool;
        public bool GruppenBool
        {
            get => _gruppenBool;
            set
            {
                if (_gruppenBool != value)
                {
                    _gruppenBool = value;
                    OnPropertyChanged();
                }
            }
        }

        int _gruppen_anz_werten;
        public int Gruppen_Anz_Werten
        {
            get => _gruppen_anz_werten;
            set
            {
                if (_gruppen_anz_werten != value)
                {
                    _gruppen_anz_werten = value;
                    OnPropertyChanged();
                }
            }
        }


        int _sichtbar;
        public int Sichtbar
        {
            get => _sichtbar; set
            {
                if (_sichtbar != value)
                {
                    _sichtbar = value;
                    OnPropertyChanged();
                    SichtbarBool = HilfProgramme.IntZuBool(_sichtbar);
                    OnPropertyChanged(nameof(SichtbarBool));
                    // Sichtbar_string is computed from SichtbarBool, so it is re-announced
                    // whenever either visibility property changes.
                    OnPropertyChanged(nameof(Sichtbar_string));

                }
            }
        }

        bool _sichtbarBool;
        public bool SichtbarBool
        {
            get => _sichtbarBool;
            set
            {
                if (_sichtbarBool != value)
                {
                    _sichtbarBool = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(Sichtbar_string));
                }
            }
        }
        
        public enum Sichtbar_enum
        {
            Nicht_Sichtbar = 0,
            Sichtbar = 1,
            
        }
        public string Sichtbar_string
        {
            get
            {
                
                // Convert.ToInt32 maps false to 0 and true to 1, and the enum name is returned.
                // For example, true gives "Sichtbar" and false gives "Nicht_Sichtbar".
                Sichtbar_enum s = (Sichtbar_enum)Convert.ToInt32(SichtbarBool);
                return $"{s}";
            }
        }

        static string SqlText(string wert)
        {
            // Doubles backslashes and single quotes so the text can sit inside a single-quoted SQL
            // literal; for example, O'Neil becomes O''Neil. A null input stays null, and
            // interpolating null yields an empty string.
            return wert?.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Builds the statement but does not run it; the caller executes the returned text. The
        /// table name carries the selected club's Nummer.
        /// </summary>
        public string wettbewerb_speichern()
        {
            string speicherString = "";
            // The "s" format gives the sortable pattern yyyy-MM-ddTHH:mm:ss, independent of
            // culture.
            string starttime = Datum_startDate.ToString("s");
            string endtime = Datum_endeDate.ToString("s");
            if (Neuer_Eintrag == true)
            {
                // Bool properties are interpolated unquoted, so they appear as True or False.
                // Numeric fields are written unquoted, while text and dates are quoted.
                speicherString = $"INSERT INTO `ver_wettbewerb_{BaseViewModel.vereinWahl.Nummer}`(`Verein`, `Name`, `Info`,`Runden_max`, `Runden_min`, `Runden_wertung`, `Datum_start`, `Datum_ende`,  `Aktiv`, SortUp, Gruppen, Gruppen_Anz_Werten, Sichtbar) " +
                    $"VALUES('{BaseViewModel.vereinWahl.Nummer}', '{SqlText(Name)}', '{SqlText(Info)}', {Runden_max}, {Runden_min}, {Runden_wertung}, '{starttime}', '{endtime}', {AktivBool}, {SortUpBool}, {GruppenBool}, {Gruppen_Anz_Werten}, {SichtbarBool});";

                // The flag is cleared as soon as the INSERT text is built, so the next call
                // produces an UPDATE keyed by Id even if the caller never ran the INSERT.
                Neuer_Eintrag = false;
            }
            else 
            {
                // Every column is rewritten from current property values; only the row with this
                // object's Id is targeted.
                speicherString = $"UPDATE `ver_wettbewerb_{BaseViewModel.vereinWahl.Nummer}` SET Verein='{BaseViewModel.vereinWahl.Nummer}', `Name`='{SqlText(Name)}',   `Info`='{SqlText(Info)}', `Runden_max`={Runden_max}, " +
                    $"`Runden_min`={Runden_min}, `Runden_wertung`={Runden_wertung},  `Datum_start`='{starttime}', `Datum_ende`='{endtime}', `Aktiv`={AktivBool}, SortUp={SortUpBool}, " +
                    $"Gruppen={GruppenBool}, Gruppen_Anz_Werten={Gruppen_Anz_Werten}, Sichtbar={SichtbarBool} " +
                    $"WHERE Id = {Id};";
            }
            return speicherString;
        
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe exceptions it throws.
        /// </summary>
        public async void wettbewerb_loeschen()
        {
            string deleteString = "";

            // Without a connection, an alert is shown and nothing is deleted.
            if (TesteInternet.testeInternet() == false)
            {
                await Shell.Current.DisplayAlert("Kein Internet", "Bitte sorgen Sie für eine Internetverbindung", "Ok");
                return;
            }

            

            // The competition row is removed first; the next statement then deletes its result
            // rows, matched through Id_wettbewerb, from the same club's result table.
            deleteString = $"DELETE FROM `ver_wettbewerb_{BaseViewModel.vereinWahl.Nummer}` where Id={Id}";

            DatenSpeichern.speichernMitSql(BaseViewModel.vereinWahl.Nummer, deleteString);

            deleteString = $"DELETE FROM `ver_ergebnis_{BaseViewModel.vereinWahl.Nummer}` where Id_wettbewerb={Id}";

            DatenSpeichern.speichernMitSql(BaseViewModel.vereinWahl.Nummer, deleteString);
            

        }
    }

   
}
