/*
 * Holds compile-time constants for a Sudoku program: German interface texts and tooltips,
 * composite format strings, file-dialog filters, colour and option indexes, grid characters and
 * byte codes for solving techniques. Most values are const, so the compiler copies them into every
 * caller, and a caller compiled against an older value keeps it until it is rebuilt. The three
 * arrays are public static and not readonly, so any code can replace an element or the whole
 * array. Some texts are built from private parts at compile time, so editing a part changes every
 * text built from it.
 */
namespace SudoGuCls4
{
  /// <summary>
  /// KONSTANTEN
  /// </summary>
  public class SudokuConstants
  {

    /*** TEXTE:  ********************************************/

    public const string CharacterTable = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ!()[]{}´^`'#~.:%=+*-µ_ÇüéâäàåçêëèïîìÄÅÉæÆôöòûùÿÖÜøØƒáíóúñÑ@²³º¿®¬½¼¡«»ÁÂÀ©¢¥ãÃ¤ðÐÊËÈiÍÎÏ¦ÌÓßÔÒõÕµþÞÚÛÙýÝ";
    /// <summary>
    /// The cTXT numbers have gaps and are not in file order, so a number says nothing about
    /// position or grouping.
    /// </summary>
    public const string cTXT0 = "FadoGu";
    public const string cTXT1 = "FadoGu © PuzzleWriter2013";
    public const string cTXT9 = "FadoGu V1.4 [C#-2010/13]";
    public const string cTXT2 = "Sudoku ";
    public const string cTXT3 = "...";
    const string cTXT4 = " ";
    public const string cTXT5 = "moomento..";
    public const string cTXT10 = " - ";
    public const string cTXT11 = "Suche:  ";
    public const string cTXT12 = "... ";
    public const string cTXT13 = " beendet";
    public const string cTXT14 = "UNGÜLTIG";
    const string cTXT23 = "FadoGu.";
    const string cTXT24 = " eingeben: ";
    public const string cTXT15 = "  Zu löschende Kandidaten eingeben: ";
    public const string cTXT17 = "Nr: #";
    /// <summary>
    /// These four names share one base and differ only by extension; the .suG one matches
    /// FileExtensions[5] and the pattern in cTXT31.
    /// </summary>
    public const string cTXT6 = "FadoGu.chm";
    public const string cTXT8 = "FadoGu.jpg";
    public const string cTXT18 = "FadoGu.dat";
    public const string cTXT20 = "FadoGu.suG";
    /// <summary>
    /// This literal has the same text as cTXT5 + cTXT3 + cTXT11, that is "moomento.." + "..." +
    /// "Suche:  ". Being written out, it does not follow edits to those three.
    /// </summary>
    public const string cTXT25 = "moomento.....Suche:  ";
    public const string cTXT26 = " suchen?";
    public const string cTXT27 = " PuzzleWriter ";
    public const string cTXT28 = " web.de";
    /// <summary>
    /// In a regular string, \n is a single line-feed character, not a carriage return and line
    /// feed.
    /// </summary>
    public const string cTXT29 = "\n";
    public const string cTXT30 = "...Anzahl Lösungen: ";
    /// <summary>
    /// A .NET file-dialog filter alternates description and pattern, separated by '|'. The '|'
    /// count must therefore be odd; here there is one, giving a single pair.
    /// </summary>
    public const string cTXT31 = "suG-Dateien (*.suG)|*.suG";
    public const string cTXT32 = @"|Sudoku-Dateien (*.";
    public const string cTXT320 = @"Text-Dateien (*.txt)|*.txt";
    /// <summary>
    /// The compiler joins these pieces into one constant, so editing cTXT32 also changes this
    /// filter.
    /// </summary>
    public const string cTXT33 = @"Text-Dateien (*.txt)|*.txt" + cTXT32 + @"Alle Dateien (*.*)|*.*";
    /// <summary>
    /// {0} is a composite-format placeholder for string.Format; a literal brace in these texts
    /// would have to be written as {{ or }}.
    /// </summary>
    public const string cTXT34 = @"Error {0}...";
    /// <summary>
    /// This is not a verbatim string, so \n\n becomes two line feeds after the placeholder has been
    /// filled in.
    /// </summary>
    public const string cTXT37 = "(auch '{0}')\n\n";
    public const string cTXT38 = @"   ";
    public const string cTXT39 = @" ...Sudoku UNGÜLTIG!";
    /// <summary>
    /// This is a .NET custom numeric format and not literal text. "0#" pads to at least two digits;
    /// for example, 7.ToString("0#") gives "07".
    /// </summary>
    public const string cTXT42 = @"0#";
    public const string cTXT43 = @" u. a.";
    public const string cTXT44 = @"ZwischenAblage";
    public const string cTXT45 = "entspricht:";
    public const string cTXT46 = @"   Eingabe UNGÜLTIG...";
    /// <summary>
    /// This gives at least three digits: 7 becomes "007", 42 becomes "042", and 1234 stays "1234".
    /// </summary>
    public const string cTXT47 = @"00#";
    public const string cTXT48 = @"entfernt '";
    public const string cTXT49 = @"-Datei:";
    public const string cTXT50 = @"Sudoku auf A4";
    const string cTXT500 = @"Lösung";
    const string cTXT501 = @"Lösungen";
    public const string cTXT51 = @"Letztes Sudoku ";
    public const string cTXT56 = @"Lade FadoGu-Datei:";
    public const string cTXT57 = @"Importiere 3x3-Sudoku-Datei:";
    public const string cTXT59 = @" löschen";
    public const string cTXT62 = @"setzen";
    public const string cTXT70 = @"keine '{0}' vorhanden...";
    const string cTXT71 = @"Mausklick zeigt ";
    public const string cTXT710 = @"Lösungstipp";
    public const string cTXT73 = @"Datei wird gelesen...";
    public const string cTXT74 = "geprüft...";
    /// <summary>
    /// Because this string is verbatim, the backslash before {0} is a literal character and is not
    /// an escape.
    /// </summary>
    public const string cTXT75 = @"Sudoku '...\{0}' importiert;   ";
    public const string cTXT76 = @"...evtl. zurücksetzen!";
    const string cTXT77 = @"Fehler! ";
    public const string cTXT78 = @"ImportFehler! ";
    public const string cTXT79 = @" DoppelFehler! ";
    public const string cTXT80 = @"Sudoku '...\{0}' geladen;   ";
    public const string cTXT81 = @"Sudoku wird gespeichert...";
    public const string cTXT82 = @"Sudoku ist gespeichert...";
    public const string cTXT83 = @"Sudoku zurückgesetzt...";
    public const string cTXT84 = @"...keine Lösung! ...Sudoku UNGÜLTIG!";
    /// <summary>
    /// The count goes in through {0}, whereas cTXT120 has its limit of 300 fixed in the text.
    /// </summary>
    public const string cTXT85 = @"...zu viele mögliche Lösungen (mind. {0})! ...Sudoku UNGÜLTIG!";
    public const string cTXT86 = @"keine Lösung! ";
    public const string cTXT87 = @"...Lösungssuche";
    public const string cTXT88 = @" abgebrochen...";
    public const string cTXT89 = @"Wollen Sie ";
    public const string cTXT90 = @"...So nicht lösbar...";
    public const string cTXT91 = @"Sudoku gelöst...";
    /// <summary>
    /// Each of these two takes a count through {0}, and an "x" follows the count.
    /// </summary>
    public const string cTXT92 = @"   Lösungstipps: {0}x";
    public const string cTXT93 = @"   Fehler: {0}x";
    public const string cTXT94 = @"Lösungstipp ausgeführt...";
    public const string cTXT95 = @"Tipp: ";
    public const string cTXT96 = "OHNE Lösung!";
    public const string cTXT97 = @"mit mehreren Lösungen!";
    /// <summary>
    /// cTXT101 opens a parenthesis and a quote, and cTXT102 closes both, so the two are only
    /// balanced when used as a pair.
    /// </summary>
    public const string cTXT101 = @"(hier '";
    public const string cTXT102 = @"')";
    public const string cTXT103 = @" entfernt Kandidat: ";
    public const string cTXT104 = @" liefert Wert: ";
    public const string cTXT106 = @"Turbot Fish";
    /// <summary>
    /// This starts with a closing quote and ends with an opening one, so it reads correctly only
    /// between quoted names. For example, "'" + cTXT106 + cTXT107 + "'" gives "'Turbot Fish' oder
    /// '2-String Kite'", and cTXT108 works the same way.
    /// </summary>
    public const string cTXT107 = @"' oder '2-String Kite";
    public const string cTXT108 = @"' oder 'Sky Scraper";
    public const string cTXT114 = @" sind in ";
    public const string cTXT115 = @"' und '";
    public const string cTXT116 = @"ALS-XY-Wing";
    public const string cTXT117 = @"Sudoku erstellt...";
    public const string cTXT120 = @"...zu viele mögliche Lösungen! (>300) ...Sudoku UNGÜLTIG!";
    public const string cTXT121 = @"Lösungstipp:";
    public const string cTXT122 = @"kein Tipp mehr";
    public const string cTXT123 = @"...(evtl. Trial+Error)";
    public const string cTXT124 = @"Sudoku gezeigt...";
    public const string cTXT125 = @"...keine eindeutige Lösung";
    public const string cTXT126 = @"Prüfung beendet; Sudoku eindeutig!";
    public const string cTXT127 = @"Sudoku aus Vorgabe erstellt...";
    public const string cTXT128 = @"Sudoku speichern unter:";
    public const string cTXT129 = @"Sudoku in Txt-Datei exportieren:";
    public const string cTXT130 = @"Sudoku in ZwischenAblage kopiert";
    public const string cTXT131 = @"Fehler bei Import aus ZwischenAblage!   Eingabe UNGÜLTIG...";
    public const string cTXT132 = @"das aktuelle Sudoku speichern";
    public const string cTXT137 = @"Suche beendet";
    public const string cTXT138 = @"liefert '";
    public const string cTXT140 = @"deaktiviert......";
    public const string cTXT141 = @"aktiviert...";
    public const string cTXT142 = @"Alle Lösungen";
    public const string cTXT143 = " in ";
    public const string cTXT144 = "Mehrere Kandidaten";
    public const string cTXT145 = @" Zellen";
    public const string cTXT146 = "zwei Zellen";
    public const string cTXT147 = "<>";
    public const string cTXT149 = @"      »»";
    public const string cTXT150 = @"   es kann auch länger dauern...";
    public const string cTXT151 = @"prüfen...";
    public const string cTXT153 = @"einen ";
    public const string cTXT154 = "den angezeigten ";
    public const string cTXT156 = @"      ...Sudoku noch nicht als Vorgabe geprüft!!";

    const string c_ = " ";
    const string cs0 = "Kandidaten";
    /// <summary>
    /// Joining two pieces that both carry a space leaves a double space: cs1 is "es Sudoku
    /// erstellen", and the two tips below get the same gap.
    /// </summary>
    const string cs1 = "es Sudoku " + " erstellen";
    const string cs2 = " aktuelles Sudoku ";
    const string cs3 = " des aktuellen Sudoku ";
    const string cs4 = @"wenn vorhanden, ein Lösungsschritt ";
    public const string EmptySudokuTip = @"leeres Sudoku " + " erstellen";
    public const string NewSudokuTip = @"neues Sudoku " + " erstellen";
    /// <summary>
    /// Since cs2 begins with a space, this tooltip begins with one too.
    /// </summary>
    public const string CheckUniqueTip = cs2 + @"auf eindeutige Lösung prüfen und Lösungstechniken zeigen";
    public const string ComputerSolveTip = cs2 + @"vom Computer lösen lassen";
    /// <summary>
    /// The tooltip ends with the trailing space from cs3, "Neustart des aktuellen Sudoku ".
    /// </summary>
    public const string RestartTip = "Neustart" + cs3;
    public const string ResetTip = @"Rücksetzen" + cs3;
    public const string CancelSearchTip = @"Suchlauf abbrechen";
    /// <summary>
    /// Both step tooltips start with cs4, so changing it rewords both of them.
    /// </summary>
    public const string UndoStepTip = cs4 + @"zurück";
    public const string RedoStepTip = cs4 + @"vor oder vollständiger Lösungstipp";
    public const string StepCountTip = @"Anzahl Lösungsschritte";
    public const string SolvedTotalTip = @"Gelöst + Ungelöst = Gesamt";
    public const string ClearColorMarksTip = @"löscht FarbMarkierungen";
    public const string ShowCandidatePairsTip = @"zeigt alle Kandidatenpaare";
    /// <summary>
    /// {0} takes the value whose candidates are shown, such as 5 giving "'5'-Kandidaten".
    /// </summary>
    public const string ShowPossibleCandidatesTip = "zeigt alle möglichen '{0}'-Kandidaten";

    /// <summary>
    /// There are eight entries, indexes 0 to 7. The last is cTXT147 and not a level name.
    /// </summary>
    public static string[] DifficultyNames = { "Harmlos",
                                  "Einfach",
                                  "Leicht",
                                  "Mittel",
                                  "Schwer",
                                  "Extrem",
                                  "Diabolisch", cTXT147 };
    /// <summary>
    /// Index 0 holds the empty string, so the four letter codes sit at indexes 1 to 4.
    /// </summary>
    public static string[] RegionCodes = { "", "Z", "S", "B", "D" };
    /// <summary>
    /// Each extension includes its dot, so a base name plus an entry forms a file name, as "x" +
    /// FileExtensions[5] gives "x.suG". Index 0 adds nothing.
    /// </summary>
    public static string[] FileExtensions = { "", ".ss", ".sdx", ".sdk", ".txt", ".suG" };

    /*** FARBTÖNE:  ********************************************/
    /// <summary>
    /// Colour codes are contiguous byte values from 0 to 17. Code that indexes a table by them
    /// relies on there being no gaps, so a new colour should take 18.
    /// </summary>
    public const byte cfWEISS = 0;
    public const byte cfPALETURQUOISE = 1;
    public const byte cfMOCCASSIN = 2;
    public const byte cfSILVER = 3;
    public const byte cfGOLD = 4;
    public const byte ColorKhaki = 5;
    public const byte cfNAVAJOWHITE = 6;
    public const byte cfTAN = 7;
    public const byte cfPINK = 8;
    public const byte cfLIGHTGREEN = 9;
    public const byte cfDEEPSKYBLUE = 10;
    public const byte cfSPRINGGREEN = 11;
    public const byte cfTOMATO = 12;
    public const byte cfLIGHTPINK = 13;
    public const byte cfWHEAT = 14;
    public const byte cfSALMON = 15;
    public const byte cfPERU = 16;
    /// <summary>
    /// 17 is the highest colour code, so a table indexed by colour needs 18 entries.
    /// </summary>
    public const byte cfYELLOW = 17;

    /*** OPTIONEN:  ********************************************/
    /// <summary>
    /// These are option slot indexes and not flags. Indexes 5 to 7 are unused here, so new options
    /// can take them without moving existing ones.
    /// </summary>
    public const int optKandiAnzeige = 0;
    public const int optFalschEingab = 1;
    public const int optMausHoverEff = 2;
    public const int optSpeichBeende = 3;
    public const int optTechnikTipps = 4;
    public const int optSudoLaufZeit = 8;
    public const int optTippVariante = 9;
    public const int optBlockEingabe = 10;
    public const int optOhneSymmetri = 11;
    /// <summary>
    /// The highest slot is 12, so an array indexed by these options needs at least 13 elements.
    /// </summary>
    public const int optTechEinblend = 12;

    /*** GITTER:  ********************************************/
    public const string CodeTag = "Crek";
    public const string LetterC = "C";
    /// <summary>
    /// '0' to '9' are consecutive in Unicode, so subtracting DigitZero gives a digit's value: '7' -
    /// DigitZero is 7.
    /// </summary>
    public const char DigitZero = '0';
    public const char DigitOne = '1';
    public const char DigitTwo = '2';
    public const char DigitThree = '3';
    public const char DigitFour = '4';
    public const char DigitFive = '5';
    public const char DigitSix = '6';
    public const char DigitSeven = '7';
    public const char DigitEight = '8';
    public const char DigitNine = '9';
    public const char SymbolDot = '.';
    public const char SymbolUnderscore = '_';
    public const char SymbolAt = '@';
    public const char SymbolSpace = ' ';
    public const char SymbolQuestion = '?';
    public const char SymbolTilde = '~';
    public const char SymbolExclamation = '!';
    public const char SymbolLetterX = 'X';
    public const char SymbolColon = ':';
    public const char SymbolComma = ',';
    public const char SymbolSemicolon = ';';
    public const char SymbolSlash = '/';
    public const char SymbolDash = '-';
    public const char SymbolPlus = '+';
    public const char SymbolAsterisk = '*';
    public const char SymbolHash = '#';
    public const char SymbolPipe = '|';
    public const char SymbolDollar = '$';
    public const char SymbolAmpersand = '&';
    /// <summary>
    /// '§', '´' and '°' are single non-ASCII characters. '´' (acute accent) is a different
    /// character from SymbolApostrophe and SymbolBacktick, so an input compare against one of them
    /// does not match the others.
    /// </summary>
    public const char SymbolSection = '§';
    public const char SymbolAcute = '´';
    public const char SymbolBacktick = '`';
    public const char SymbolApostrophe = '\'';
    public const char SymbolPercent = '%';
    public const char SymbolOpenParen = '(';
    public const char SymbolCloseParen = ')';
    public const char SymbolEquals = '=';
    public const char SymbolDegree = '°';
    public const char SymbolLess = '<';
    public const char SymbolGreater = '>';
    /// <summary>
    /// Inside a char literal, the backslash and the apostrophe must be escaped, which is why they
    /// are written '\\' and '\''.
    /// </summary>
    public const char SymbolBackslash = '\\';
    public const char SymbolQuote = '"';
    public const char SymbolOpenBracket = '[';
    public const char SymbolCloseBracket = ']';
    public const char SymbolCaret = '^';
    const string csSP1 = @"SPALTE";
    const string csZE1 = @"ZEILE";
    const string csQU1 = @"BLOCK";
    /// <summary>
    /// The plural labels come from the private singular plus "N", giving "SPALTEN" and "ZEILEN".
    /// BlocksLabel is a separate literal, so changing csQU1 does not affect it.
    /// </summary>
    public const string ColumnsLabel = csSP1 + "N";
    /// <summary>
    /// Each prefix ends with a space so that a number can be appended directly, as RowLabelPrefix +
    /// 3 gives "ZEILE 3". These prefixes are literals and do not follow csSP1, csZE1 or csQU1.
    /// </summary>
    public const string ColumnLabelPrefix = @"SPALTE ";
    public const string RowsLabel = csZE1 + "N";
    public const string RowLabelPrefix = @"ZEILE ";
    public const string BlocksLabel = @"BLÖCKEN";
    public const string BlockLabelPrefix = @"BLOCK ";

    /*** LÖSUNGS-/ERROR- *. TIPPS :  **************************************/
    public const byte ctVersteckt1er = 1;
    public const byte ctNackt1er = 3;
    public const byte ctBlockLine = 4;
    public const byte ctLineBlock = 6;
    public const byte ctCommonPeer = 8;
    public const byte ctCrossOv = 12;
    public const byte ctNackt2er = 22;
    public const byte ctXwing = 24;
    public const byte ctNackt3er = 29;
    public const byte ctVersteckt2er = 31;
    public const byte ctSwordFish = 32;
    public const byte ctColoringChain3er = 33;
    public const byte ctEmptyRect = 34;
    public const byte ctEmptyRectDual = 35;
    public const byte ctAvoidRect = 36;
    public const byte ctBUGI = 40;
    public const byte TechniqueBugII = 41;
    public const byte TechniqueBugIII = 42;
    public const byte ctNackt4er = 43;
    public const byte ctVersteckt3er = 44;
    public const byte TechniqueUniqueRectangleI = 45;
    public const byte TechniqueUniqueRectangleII = 46;
    public const byte ctUniqueloop = 47;
    public const byte ctXYwing = 48;
    public const byte ctXYZwing = 49;
    /// <summary>
    /// The numeric order of the UniqueRectangle codes does not follow their numerals: V is 50 and
    /// III is 51. A variant therefore cannot be worked out from the size of its code.
    /// </summary>
    public const byte TechniqueUniqueRectangleV = 50;
    public const byte TechniqueUniqueRectangleIII = 51;
    public const byte TechniqueUniqueRectangleIV = 52;
    public const byte TechniqueUniqueRectangleVI = 53;
    public const byte ctWwing = 54;
    public const byte TechniqueUniqueRectangleVII = 55;
    public const byte ctJellyFish = 56;
    public const byte ctFinnedXwing = 57;
    public const byte ctWXYZwing = 58;
    public const byte ctMultiValueXwing = 59;
    public const byte ctNackt5er = 60;
    public const byte ctRemotePair = 61;
    public const byte ctColoringChain5er = 62;
    public const byte ctSquirmbag = 63;
    public const byte ctBUGliteI = 64;
    public const byte ctBUGliteII = 65;
    public const byte ctGridAnalyse = 66;
    public const byte ctColoring = 67;
    public const byte ctMultiColoringI = 68;
    public const byte ctMultiColoringII = 69;
    public const byte ctMwing = 70;
    public const byte ctAlignedPairExclusionI = 71;
    public const byte ctAlignedPairExclusionII = 72;
    public const byte ctAlignedTripleExclusionI = 73;
    public const byte ctAlignedTripleExclusionII = 74;
    public const byte ctVersteckt4er = 76;
    public const byte ctNackt6er = 77;
    public const byte ctVersteckt5er = 78;
    public const byte ctNackt7er = 79;
    public const byte ctVersteckt6er = 80;
    public const byte ctNackt8er = 81;
    public const byte ctNackt9er = 82;
    public const byte ctColoringChain7er = 84;
    public const byte ctColoringChain = 85;
    public const byte ctXColoringI = 86;
    public const byte ctXColoringII = 87;
    public const byte ctXColoringIII = 88;
    public const byte ctFinnedFish = 90;
    public const byte TechniqueAlsPair = 91;
    public const byte TechniqueAlsTriple = 92;
    public const byte ctXYChain = 94;
    public const byte ct1erForcingChainI = 95;
    public const byte ct1erForcingChainII = 96;
    public const byte TechniqueSueDeCoq = 98;
    public const byte ctAlignedAlsExclusion = 99;
    public const byte ctNiceLoop = 101;
    public const byte ctUltraColoring = 102;
    public const byte ctSashimiFish = 108;
    public const byte ctFrankenFish = 109;
    public const byte ctMutantFish = 110;

    // Pattern Overlay Methode
    public const byte TechniquePatternOverlap = 144;
    public const byte ctPOMI = 145;
    public const byte ctPOMII = 146;
    public const byte ctPOMvulnerablePairs = 147;
    public const byte ctPOMsubstitution = 148;
    /// <summary>
    /// Trial-and-error, keyboard entry, mouse entry and 160 sit in the same byte range as the
    /// technique codes without colliding with any of them.
    /// </summary>
    public const byte ctTrialError = 150;
    public const byte ctTastEingabe = 151;
    public const byte ctMausEingabe = 152;
    public const byte ctNoName = 160;
    const string cN = "N";
  }
}
