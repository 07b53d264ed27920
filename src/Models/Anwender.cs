/*
 * Models one club user as a bindable object, builds SQL text to save it and loads the club's user
 * list from a server as JSON. Setters keep paired values in step: Aktiv drives AktivBool, Rechte
 * drives RechteEnum, Datum_Anmeldung drives Datum_AnmeldungDate, and a marked Pwort fills
 * Pwort_anzeigen. Table names and requests take the club number from the shared
 * BaseViewModel.vereinWahl, not from Id_Verein. anwender_speichern only returns the statement and
 * does not send it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using WettkampfVereinAPP.Services;
using WettkampfVereinAPP.ViewModels;

namespace WettkampfVereinAPP.Models;

public partial class Anwender : BaseViewModel
{
    private string _name;
    private string _vorname;
    private int _id_verein;
    private int _id_anwender;
    private int _aktiv;
    private bool _aktivBool;
    private int _rechte;
    private string _rechte_string;
    private string _pwort;
    private string _pwort_anzeigen;
    private DateTime datum_anmeldungDate;
    private string datum_anmeldung;

    [ObservableProperty]
    private string vereinName;

    [ObservableProperty]
    private List<Mitglied> listeVereinMitglieder;

    [ObservableProperty]
    private Rechte_enum rechteEnum;

    public Anwender()
    {
        listeVereinMitglieder = new List<Mitglied>();
    }
   /// <summary>
   /// Prepares a new, unsaved user: Neuer_Eintrag makes the first anwender_speichern call build an
   /// INSERT, and rights start at Lesen.
   /// </summary>
   public Anwender(int verein)
    {
        Neuer_Eintrag = true;
        Id_Verein = verein;
        Id_Anwender = 0;
        Name = string.Empty;
        Vorname = string.Empty;
        AktivBool = true;
        Rechte = (int)Rechte_enum.Lesen;
        Pwort = string.Empty;
        Login_Fehler = 0;
        Datum_Anmeldung = DateTime.Now.ToLongDateString();
        // The Datum_Anmeldung setter parses a long date string, which has no time part, so setting
        // Datum_AnmeldungDate again adds the current time of day.
        Datum_AnmeldungDate = DateTime.Now;
        listeVereinMitglieder = new List<Mitglied>();
    }

    public bool Neuer_Eintrag { get; set; }
    public int Id { get; set; }

    public int Id_Verein
    {
        get => _id_verein;
        set
        {
            if (_id_verein != value)
            {
                _id_verein = value;
                OnPropertyChanged();
            }
        }
    }
    /// <summary>
    /// Unlike Id_Verein, this setter and those of Name and Vorname raise no change notification.
    /// </summary>
    public int Id_Anwender
    {
        get => _id_anwender;
        set
        {
            if (_id_anwender != value)
            {
                _id_anwender = value;

            }
        }
    }
    public string Name
    {
        get => _name;
        set
        {
            if (_name != value)
            {
                _name = value;
            }
        }
    }
    public string Vorname
    {
        get => _vorname;
        set
        {
            if (_vorname != value)
            {
                _vorname = value;
            }
        }
    }
    public int Aktiv
    {
        get => _aktiv;
        set
        {
            if (_aktiv != value)
            {
                _aktiv = value;
                // AktivBool follows Aktiv one way: 1 gives true and any other number gives false.
                // Setting AktivBool does not change Aktiv.
                AktivBool = HilfProgramme.IntZuBool(value);
                OnPropertyChanged("AktivBool");
            }
        }
    }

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

    public int Rechte
    {
        get => _rechte;
        set
        {
            if (_rechte != value)
            {
                _rechte = value;
                // 10 maps to Lesen, 20 to Schreiben, and any other value, such as 50, to Admin.
                // Because of the inequality check, assigning 0 to a fresh object leaves RechteEnum
                // at its default.
                if (Rechte == (int)Rechte_enum.Lesen)
                { RechteEnum = Rechte_enum.Lesen; }
                else if (Rechte == (int)Rechte_enum.Schreiben)
                { RechteEnum = Rechte_enum.Schreiben; }
                else { RechteEnum = Rechte_enum.Admin; }
            }
        }
    }

    public enum Rechte_enum
    {
        Lesen = 10,
        Schreiben = 20,
        Admin = 99,
    }
    public string Rechte_string
    {
        get
        {
            // Reads RechteEnum, not Rechte. If RechteEnum is none of the three members, the last
            // text built is returned, which is null before any text has been built.
            if (RechteEnum == Rechte_enum.Lesen)
            {
                _rechte_string = "Recht: Lesen";
            }
            else if (RechteEnum == Rechte_enum.Schreiben) 
            {
                _rechte_string = "Recht: Schreiben"; 
            }
            else if (RechteEnum == Rechte_enum.Admin)
            {
                _rechte_string = "Recht: Admin"; 
            }
            return _rechte_string;
        }
    }    
    public object Pwort
    {
        get => _pwort;
        set
        {
            // The value is stored as its string form and returned typed as object. A JSON string
            // read by JsonSerializer arrives here as an element whose ToString gives its text.
            if (_pwort != value.ToString())
            {
                _pwort = value.ToString();
                if (_pwort.Contains("!1verein"))
                {
                    // Drops the last 8 characters, which is the marker's length: "abc!1verein"
                    // gives "abc". Without the marker, Pwort_anzeigen keeps its old value.
                    Pwort_anzeigen = _pwort.Substring(0, _pwort.Length - 8);
                }
            }
        }
    }
    public string Pwort_anzeigen
    {
        get => _pwort_anzeigen;
        set
        {
            if (_pwort_anzeigen != value)
            {
                _pwort_anzeigen = value;
            }
        }
    }
    public int Login_Fehler { get; set; }
    public string Datum_Anmeldung
    {
        get => datum_anmeldung;

        set
        {
            // Non-null text must be a date that DateTime.Parse accepts in the current culture, or
            // the setter throws. Null is replaced by today's long date and the current time.
            if (value != null)
            {
                datum_anmeldung = value;
                Datum_AnmeldungDate = DateTime.Parse(datum_anmeldung);
            }
            else
            {
                datum_anmeldung = DateTime.Now.ToLongDateString();
                Datum_AnmeldungDate = DateTime.Now;
            }
        }
    }

    public DateTime? Datum_AnmeldungDate
    {
        get => datum_anmeldungDate;
        set
        {
            if (value != null)
            {
                datum_anmeldungDate = (DateTime)value;
            }
            else
            {
                datum_anmeldungDate = DateTime.Now;
            }
        }
    }
    #region Datenbanken
    private static string sqlWert(object wert)
    {
        // Doubles backslashes and single quotes so the text can sit inside a quoted SQL string:
        // it's becomes it''s. Null gives null, which interpolates as empty text.
        return wert?.ToString().Replace("\\", "\\\\").Replace("'", "''");
    }
    public string anwender_speichern()
    {
        string sqlText = string.Empty;
        if (string.IsNullOrWhiteSpace(Name)
            || string.IsNullOrWhiteSpace(Vorname)
            ) // alle Pflichteingaben
        {
            // Empty text means that Name or Vorname is missing or only whitespace.
            return "";
        }
        int recht = 0;
        recht = (int)RechteEnum;
        // This local hides the field of the same name, so the stored date is always the save time
        // in the sortable form yyyy-MM-ddTHH:mm:ss.
        string datum_anmeldung = DateTime.Now.ToString("s");
        // INSERT
        if (Neuer_Eintrag)
        {
            // AktivBool is written as True or False, and rights are written as the RechteEnum
            // number, such as 20 for Schreiben. Clearing Neuer_Eintrag makes the next call build
            // an UPDATE.
            sqlText = $"INSERT INTO `ver_anwender_{BaseViewModel.vereinWahl.Nummer}`(`Id_Verein`, `Id_Anwender`, `Name`, `Vorname`, `Aktiv`, `Pwort`, `Login_Fehler`, `Datum_Anmeldung`,`Rechte`) VALUES({BaseViewModel.vereinWahl.Nummer}, {Id_Anwender}, '{sqlWert(Name)}', '{sqlWert(Vorname)}', {AktivBool}, '{sqlWert(Pwort)}', {Login_Fehler}, '{datum_anmeldung}', {recht} );";
            Neuer_Eintrag = false;
        }
        // UPDATE
        else
        {
            // Selects the row by Id, which changes only through its public setter, for example
            // when JsonSerializer fills it.
            sqlText = $"UPDATE `ver_anwender_{BaseViewModel.vereinWahl.Nummer}` SET `Id_Verein`={BaseViewModel.vereinWahl.Nummer},`Id_Anwender`={Id_Anwender},`Name`='{sqlWert(Name)}',`Vorname`='{sqlWert(Vorname)}',`Aktiv`={AktivBool},`Pwort`='{sqlWert(Pwort)}',  `Login_Fehler`={Login_Fehler},`Datum_Anmeldung`='{datum_anmeldung}', Rechte={recht} WHERE Id = {Id};";
        }
        return sqlText;
    }
    public static void anwender_laden(Anwender anwender)
    {
        
    }
    public static List<Anwender> anwenderListeLaden()
    {
        List<Anwender> anwenderLaden = new List<Anwender>();
        string jsonText;
        using var client = new System.Net.WebClient();
        var values = new System.Collections.Specialized.NameValueCollection();
        string uri = HilfProgramme.ServerAdresse("https://vereinsserver.example/wettkampf_verein/php/sqlAnwender.php");

        values.Add("action", "allesLaden");
        values.Add("Id_verein", BaseViewModel.vereinWahl.Nummer.ToString());
        values.Add("Id_anwender", "0");
        values.Add("password", "");

        byte[] response = client.UploadValues(uri, "POST", values);
        string responseString = Encoding.UTF8.GetString(response, 0, response.Length);
        // A leading character whose code is above 65000 is cut off: a reply starting with U+FEFF
        // (65279) loses it, while one starting with "[" is only trimmed.
        if (responseString.Length > 0 && Convert.ToInt32(responseString[0]) > 65000)
        {
            jsonText = responseString.Remove(0, 1).TrimStart();
        }
        else
        {
            jsonText = responseString.TrimStart();
        }
        // With default options, keys must match property names exactly, including case. Each
        // object passes through the setters above, so Rechte also sets RechteEnum.
        anwenderLaden = JsonSerializer.Deserialize<List<Anwender>>(jsonText);
        return anwenderLaden;
    }
#endregion
    /// <summary>
    /// Teste ob mindestens ein aktiver Admin vorhanden ist
    /// </summary>
    public static bool anwender_check_admin_vorhanden(System.Collections.ObjectModel.ObservableCollection<Anwender> anwenders)
    {
        foreach (Anwender item in anwenders)
        {
            if (item.RechteEnum == Rechte_enum.Admin && item.AktivBool)
            {
                return true;
            }
        }
        return false;
    }
}
