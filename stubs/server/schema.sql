-- Club server stand-in: the club server's database, loaded afresh by ./start.
-- One seeded club 1001 (password vereinpw, licence until 2027-12-31) with one active admin user
-- Max Muster (password adminpw). Columns are named as the app's SQL writes them and spelled as the
-- model properties that read them (JSON names match case-sensitively).
DROP DATABASE IF EXISTS wettkampf_verein;
CREATE DATABASE wettkampf_verein CHARACTER SET utf8mb4;
USE wettkampf_verein;

CREATE TABLE ver_verein (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Id_Verein INT NOT NULL UNIQUE,
    Pwort VARCHAR(100) NOT NULL DEFAULT '',
    Name VARCHAR(100) NOT NULL DEFAULT '',
    Email VARCHAR(100) NOT NULL DEFAULT '',
    DatumLizenzEnde DATE NOT NULL
);

CREATE TABLE ver_anwender_1001 (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Id_Verein INT NOT NULL,
    Id_Anwender INT NOT NULL DEFAULT 0,
    Name VARCHAR(100) NOT NULL DEFAULT '',
    Vorname VARCHAR(100) NOT NULL DEFAULT '',
    Aktiv TINYINT NOT NULL DEFAULT 1,
    Pwort VARCHAR(100) NOT NULL DEFAULT '',
    Login_Fehler INT NOT NULL DEFAULT 0,
    Datum_Anmeldung DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    Rechte INT NOT NULL DEFAULT 10
);

CREATE TABLE ver_mitglied_1001 (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Verein INT NOT NULL,
    Name VARCHAR(100) NOT NULL DEFAULT '',
    Vorname VARCHAR(100) NOT NULL DEFAULT '',
    Info VARCHAR(255) NOT NULL DEFAULT '',
    Aktiv TINYINT NOT NULL DEFAULT 1
);

CREATE TABLE ver_wettbewerb_1001 (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Verein INT NOT NULL,
    Name VARCHAR(100) NOT NULL DEFAULT '',
    Info VARCHAR(255) NOT NULL DEFAULT '',
    Runden_max INT NOT NULL DEFAULT 1,
    Runden_min INT NOT NULL DEFAULT 1,
    Runden_wertung INT NOT NULL DEFAULT 1,
    Datum_start DATETIME NOT NULL,
    Datum_ende DATETIME NOT NULL,
    Aktiv TINYINT NOT NULL DEFAULT 1,
    SortUp TINYINT NOT NULL DEFAULT 1,
    Gruppen TINYINT NOT NULL DEFAULT 0,
    Gruppen_Anz_Werten INT NOT NULL DEFAULT 0,
    Sichtbar TINYINT NOT NULL DEFAULT 1
);

CREATE TABLE ver_ergebnis_1001 (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Id_wettbewerb INT NOT NULL,
    Id_mitglied INT NOT NULL,
    Id_gruppe INT NOT NULL DEFAULT -1,
    Datum DATETIME NOT NULL,
    Punkte DOUBLE NOT NULL DEFAULT 0,
    Info VARCHAR(255) NOT NULL DEFAULT '',
    Eintrag_OK TINYINT NOT NULL DEFAULT 1,
    Datum_letzte_Aenderung DATETIME NOT NULL,
    Geaendert_Von VARCHAR(200) NOT NULL DEFAULT '',
    Runde INT NOT NULL DEFAULT 1
);

INSERT INTO ver_verein (Id_Verein, Pwort, Name, Email, DatumLizenzEnde)
    VALUES (1001, 'vereinpw', 'Schützenverein Musterdorf', 'info@verein.example', '2027-12-31');
INSERT INTO ver_anwender_1001 (Id_Verein, Id_Anwender, Name, Vorname, Aktiv, Pwort, Rechte)
    VALUES (1001, 1, 'Muster', 'Max', 1, 'adminpw', 99);
