<?php
// Club server stand-in: the connection to MariaDB (local socket) and the club check that the
// three scripts share.
mysqli_report(MYSQLI_REPORT_ERROR | MYSQLI_REPORT_STRICT);

const VEREIN_FALSCH = 'Verein oder Benutzername oder Passwort falsch';

function verbindung(): mysqli
{
    $db = mysqli_init();
    $db->options(MYSQLI_OPT_INT_AND_FLOAT_NATIVE, true);
    $db->real_connect('localhost', 'root', '', 'wettkampf_verein');
    $db->set_charset('utf8mb4');
    return $db;
}

// the club number the app posts; when no club of ver_verein has it, the answer is the text the
// app checks for, and nothing else runs
function verein(mysqli $db): int
{
    $abfrage = $db->prepare('SELECT Id_Verein FROM ver_verein WHERE Id_Verein = ?');
    $nummer = (int)($_POST['Id_verein'] ?? 0);
    $abfrage->bind_param('i', $nummer);
    $abfrage->execute();
    if (!$abfrage->get_result()->fetch_row()) {
        echo VEREIN_FALSCH;
        exit;
    }
    return $nummer;
}

function zeilenAlsJson(mysqli_result $ergebnis): string
{
    return json_encode($ergebnis->fetch_all(MYSQLI_ASSOC), JSON_UNESCAPED_UNICODE);
}
