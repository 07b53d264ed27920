<?php
// Club server stand-in: answers every user of club Id_verein as a JSON array.
require __DIR__ . '/../../verbindung.php';

$db = verbindung();
$verein = verein($db);
echo zeilenAlsJson($db->query("SELECT * FROM ver_anwender_{$verein} ORDER BY Name, Vorname"));
