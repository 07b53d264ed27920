<?php
// Club server stand-in: runs the posted statement (sqlText) for club Id_verein and answers what
// MariaDB said of it.
require __DIR__ . '/../../verbindung.php';

$db = verbindung();
verein($db);
try {
    $db->query($_POST['sqlText'] ?? '');
    echo "OK: {$db->affected_rows} Zeile(n)";
} catch (mysqli_sql_exception $fehler) {
    echo $fehler->getMessage();
}
