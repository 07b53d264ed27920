<?php
// Club server stand-in: runs the posted SELECT (sqlText) for club Id_verein and answers its rows
// as a JSON array.
require __DIR__ . '/../../verbindung.php';

$db = verbindung();
verein($db);
try {
    echo zeilenAlsJson($db->query($_POST['sqlText'] ?? ''));
} catch (mysqli_sql_exception $fehler) {
    echo $fehler->getMessage();
}
