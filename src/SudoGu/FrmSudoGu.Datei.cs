/*
 * Loads, imports, saves and resets 9x9 Sudoku puzzles for the form, and keeps the shared board,
 * the CheckBoard copy, the stepper and the solution count iAnzLoesungen in step. DATEI_IMPORT_3x3
 * handles text files. It skips comment and separator lines, reads one character per cell or digit
 * runs as candidate lists, then solves a copy to count solutions. For the program's own format it
 * hands off to DATEI_LESEN. DATEI_LESEN reads a 3-byte header and 81 cell bytes, then replays
 * 5-byte step records. DATEI_SCHREIBEN writes that format or text exports. Both load paths save
 * and restore the candidate-display option and end with LADE_IN_UCS and
 * fDATEI_IMPORT_LESEN_FERTIG.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MitaRex;
using SudoGuCls4;

namespace SudoGu
{
  public partial class FrmSudoGu : Form
  {

    #region private Methoden
    //====================
    //====================

    private byte fLEVEL_AUS_TECHNIKEN_ERMITTELN(SortedList SlTechListe) // Level setzen ('Schwierigkeitsgrad')
    {
      // Starts at 8, so an empty technique list yields the hardest level.
      byte DifficultLevel = 8;
      if (SlTechListe.Count > 0)
      {  // → maximale Wert aus der Techniken-Liste:
        // A SortedList keeps its keys in order, so the last key is the highest technique number
        // used. For example, keys 3, 12 and 45 give LevelTech 45, which falls into the "< 60"
        // branch and gives level 6.
        int LevelTech = Convert.ToInt32(SlTechListe.GetKey(SlTechListe.Count - 1));

        // For example, LevelTech 3 keeps level 1 only when the board is already at level 1; with
        // board.Level 5 the same LevelTech 3 gives level 2.
        if (LevelTech < 4 && board.Level == 1)
          DifficultLevel = 1; // Level=1 bleibt erhalten, wenn 'leicht' (kleiner als 4)
        else
          if (LevelTech < 4) // 2… 4
            DifficultLevel = 2; // 'leicht'
          else
            if (LevelTech < 20)
              DifficultLevel = 3; // 'mechanisch'
            else
              if (LevelTech < 30)
                DifficultLevel = 4; // 'mittel'
              else
                if (LevelTech < 40)
                  DifficultLevel = 5; // 'mittel / schwer'
                else
                  if (LevelTech < 60)
                    DifficultLevel = 6; // 'schwer'
                  else
                    if (LevelTech < 150)
                      DifficultLevel = 7; // 'sehr schwer'
                    else
                      DifficultLevel = 8; // 'Herdenbrenner'
      }

      return DifficultLevel;
    }//sub

    /// <summary>
    /// Returns the whole file as bytes, or null when the file is missing or reading throws. The
    /// callers read Length on the result directly, so a null ends up in their catch blocks.
    /// </summary>
    private byte[] fDateiLoad(string sPfad_Datei) // Datei in ein ByteArray laden
    {
      byte[] Bufer = null;
      FileStream fsIn = null;
      BinaryReader brIn = null;

      try
      {
        if (!File.Exists(sPfad_Datei)) return Bufer;
        fsIn = new FileStream(sPfad_Datei, FileMode.Open, FileAccess.Read, FileShare.Read);
        brIn = new BinaryReader(fsIn);
        // Reads the full stream length in one call; the int cast limits this to files below 2 GB.
        Bufer = brIn.ReadBytes((int)fsIn.Length);
        brIn = null;
      }
      catch (Exception)
      {
        return Bufer;
      }
      finally
      {
        // Runs on every path, including the early return for a missing file and the catch, so the
        // file handle is released each time.
        if (fsIn != null)
        {
          fsIn.Close();
          fsIn = null;
        }
        if (brIn != null) brIn = null;
      }
      return Bufer;
    }//f

    /// <summary>
    /// Shared finishing step for both load paths. It shows the frame and refreshes the labels. It
    /// starts the technique thread only for a unique solution with unsolved cells left; otherwise
    /// it appends the invalid-input marker. It then resets Technik, enables step mode and restores
    /// the cursor.
    /// </summary>
    private void fDATEI_IMPORT_LESEN_FERTIG()
    {
      gBRahmen.Visible = true;
      fLABEL_FUELLEN();
      if (iAnzLoesungen > 0) ZEIG_TITEL_LEVEL(false);

      // iAnzLoesungen is set by the load path that ran; only exactly 1 counts as a valid puzzle
      // here.
      if (iAnzLoesungen == 1) // Lösung gefunden
      {
        if (board.ALL_IX_MIT_UNGELOEST().Length > 0)
          TECH_THREAD_START(1); // 1. Technik ermitteln und speichern
      }
      else
        lblStatus.Text += "   Eingabe UNGÜLTIG...";

      board.Technik = 0;
      bSchrittBetrieb = true;

      this.Cursor = Cursors.Default;
    }//f



    /// <summary>
    /// Precondition: arr holds at least 3 + 81 bytes, which DATEI_LESEN checks before calling. Cell
    /// IX is read from byte IX + 3. For example, byte 55 ('7') gives 7, byte 66 ('B') gives 66 - 55
    /// = 11, and any other byte gives an empty cell.
    /// </summary>
    private bool DATEI_ARRAY_EINLESEN(ref SudokuBoard CDL, byte[] arr)
    {
      int IX, i;
      // With 3x3 boxes this is 3 * 3 * 3 * 3 = 81 cells.
      int iLenSollArray = CDL.BoxRows * CDL.BoxCols * CDL.BoxRows * CDL.BoxCols; // 81 der Sollwert

      IX = 0;
      do
      {
        i = arr[IX + 3]; // 3 Byte Dateikopf überspringen

        if (i >= 49 && i <= 57) // '1' … '9'
          CDL.Zelle[IX].Vorgabe = i - '0';
        else if (i >= 65 && i <= 80) // 'A' … 'P' für Werte ab 10 (A=10,…)
          CDL.Zelle[IX].Vorgabe = i - 55;
        else
          CDL.Zelle[IX].Vorgabe = 0;

        // The current value starts equal to the given, so givens show as filled cells.
        CDL.Zelle[IX].Wert = CDL.Zelle[IX].Vorgabe;
        IX++;
      }
      while (IX < iLenSollArray);//R

      return true;
    }//f

    /// <summary>
    /// Text import. It finds where the grid starts and decides between one character per cell and
    /// candidate lists by counting cell characters. It fills the board and solves a copy to count
    /// solutions. Own-format files are passed to DATEI_LESEN instead.
    /// </summary>
    private void DATEI_IMPORT_3x3(string sPfadDatei) // lädt das 9x9 - Sudoku
    {
      FileInfo fi = null;
      int IX = 0; // Character-Zeiger im Dateibyte-Array
      int iCou = 0; // Element-Zeiger im Zellenarray 0...80
      int iZeichen = 0; // aktuelles Zeichen
      int iStart = 0; // Startposition nach Kommentar bzw. Trennlinie
      int iPrev = 0;
      int iNext = 0;
      // Saved here so the finally block can restore the option on every exit path.
      bool bOpti_Speich = bOpti[SudokuConstants.optKandiAnzeige];

      bOpti[SudokuConstants.optKandiAnzeige] = false; // Zeitoptimierung ausschalten

      string sDateiOhnePfad = Path.GetFileName(sPfadDatei);
      // A name containing this marker is shown as clipboard; the window title later omits it.
      if (sDateiOhnePfad.IndexOf("FadoGuZA") > -1)
        sDateiOhnePfad = "ZwischenAblage";

      try
      {
        Cursor = Cursors.WaitCursor;
        // Stops the technique thread before the board is reset and refilled.
        TECH_THREAD_ENDE();
        fLAYOUT_RESET();
        bAbbruch = false;
        board.bAbbruch = false;
        BackupBoard.bAbbruch = false;
        bSchrittBetrieb = false;

        lblStatus.Text = "Datei wird gelesen...";
        lblStatus.Refresh();

        // Cleared first; the start time is set again only when a solution is found.
        clockLabel.Tag = string.Empty; // Bestimmung des Lösezeitpunktes

        if (File.Exists(sPfadDatei))
        {
          fi = new FileInfo(sPfadDatei);

          // Files in the program's own format go to DATEI_LESEN, which has its own finally with the
          // finish routine; the return here still runs this method's finally, which then skips it.
          if (fi.Extension.Equals(SudokuConstants.FileExtensions[5])) // * .suG
          {
            DATEI_LESEN(sPfadDatei, ref board); // * .suG
            return;
          }

          byte[] arrFile = fDateiLoad(sPfadDatei);

          // Fewer than 81 bytes cannot hold a grid; the finally block still restores the option
          // and runs the finishing step.
          if (arrFile.Length < 81)
          {
            lblStatus.Text = string.Format("Error {0}...", "DI7");
            return;
          }

          C_INIT();
          // Reinitialises the board for 3x3 boxes with type 124, the same values DATEI_LESEN uses
          // for 9x9.
          SUD_INIT(3, 3, 124);

          //====================
          // AUTOMATISCHE ZEICHEN-ERKENNUNG
          // 1.   ERMITTLUNG wo die Daten beginnen
          //====================
          iCou = 0;
          IX = 0; // Position im Byte-Array
          iStart = 0;


          //===================
          // 0 - Kommentare überspringen
          //===================
          int n = 0;
          iStart = 0;
          // Scans the whole file and keeps the position after the last '#', so several comment
          // lines are all skipped. For "# a\n# b\n53..", iStart lands after the second '#' and IX
          // then moves to the '\n' ending that line.
          for (n = 0; n < arrFile.Length; n++)
          { // letztes '#' suchen
            if (arrFile[n] == Convert.ToChar("#"))
            {
              iStart = n + 1; // 1. Wert nach dem letzten Kommentarzeichen
            }
          }//n
          if (iStart > 0) // vorhandenen Kommentar überspringen
          { // Liniendelimiter \n:
            IX = iStart;
            while (IX < arrFile.Length)
              if (arrFile[IX] == Convert.ToChar("\n")) // Linienumbruch
                break;
              else
                IX++;
          }


          //===================
          // 1 - Trennlinie '.-' überspringen
          //===================
          iStart = 0;
          // Starts at IX and takes only the first ".-" pair. The rest of that line is then
          // skipped, so a separator line before the grid is ignored.
          for (n = IX; n < arrFile.Length - 1; n++)
          {
            if (arrFile[n] == Convert.ToChar("."))
            {
              if (arrFile[(n + 1)] == Convert.ToChar("-"))
              {
                iStart = n + 1;
                break;
              }
            }
          }//n
          if (iStart > 0) // vorhandene Trennlinie überspringen
          { // Liniendelimiter \n:
            IX = iStart;
            while (IX < arrFile.Length)
              if (arrFile[IX] == Convert.ToChar("\n")) // Linienumbruch
                break;
              else
                IX++;
          }


          //===================
          // 2 - Anzahl der Zeichen [. X 0 1 2 3 4 5 6 7 8 9] zählen
          //===================
          int _iEle = 0;
          // Counts every possible cell character after the header. Exactly 81 means one character
          // per cell; any other count is read as a grid with candidate lists.
          for (n = IX; n < arrFile.Length; n++)
          { // Anzahl der Zeichen '.' 'X' '0' '1' '2' '3' '4' '5' '6' '7' '8' '9' im Quelltext ermitteln:
            if ((arrFile[n] >= Convert.ToChar("0") && arrFile[n] <= Convert.ToChar("9")) || arrFile[n] == Convert.ToChar(".") || arrFile[n] == Convert.ToChar("X"))
              _iEle++;
          }//n

          if (_iEle == 81) // 81 Zeichen, also ohne Kandidaten → 9x9
          {
            do
            {
              iZeichen = arrFile[IX]; // z.B. char 48 .. 57

              // '1' to '9' become givens, and '0', '.' and 'X' become empty cells. Anything else,
              // such as spaces, '|', '-' or line breaks, is passed over without advancing iCou.
              if (iZeichen > Convert.ToChar("0") && iZeichen <= Convert.ToChar("9"))
              {
                board.Zelle[iCou].Wert = iZeichen - '0';
                board.Zelle[iCou].Vorgabe = iZeichen - '0';
                iCou++;
              }
              else if (iZeichen == Convert.ToChar("0") || iZeichen == Convert.ToChar(".") || iZeichen == Convert.ToChar("X"))
              {
                board.Zelle[iCou].Wert = 0;
                board.Zelle[iCou].Vorgabe = 0;
                iCou++;
              }

              IX++;
            }
            while (iCou < cellCount); // bis Element-Ende
          }
          else // muss dann 9x9 mit Kandidaten sein, ohne Technik-Kode
          {
            do
            {
              iZeichen = arrFile[IX]; // z.B. char 48 .. 57

              // In candidate layout, a digit with no neighbouring digit 1 to 9 is a single value,
              // and a run of digits is a candidate list. For example, " 5 " sets value 5, while "
              // 139 " leaves Wert 0 with candidates 1, 3 and 9.
              if (iZeichen > Convert.ToChar("0") && iZeichen <= Convert.ToChar("9"))
              { // Sudoku-Zelle: ein- oder mehrwertig?

                // 99 lies outside the character codes 49 to 57, so the array edges count as
                // non-digits.
                if (IX > 0) iPrev = arrFile[IX - 1]; else iPrev = 99; // Feld davor
                if (IX + 1 < arrFile.Length) iNext = arrFile[IX + 1]; else iNext = 99; // Feld danach
                if (!((iPrev >= Convert.ToChar("1") && iPrev <= Convert.ToChar("9"))
                  || (iNext >= Convert.ToChar("1") && iNext <= Convert.ToChar("9")))) // einzelne Ziffer = Wert
                {
                  board.Zelle[iCou].Wert = iZeichen - '0';
                  board.Zelle[iCou].Vorgabe = iZeichen - '0';
                  // Together with the IX++ at the loop end, this also steps over the following
                  // byte, which the neighbour check has shown is not a digit 1 to 9.
                  IX++;
                  iCou++;
                }
                else
                {
                  board.Zelle[iCou].Wert = 0; // Kandidaten
                  board.Zelle[iCou].Vorgabe = 0;
                  board.Zelle[iCou].Kandidaten = 0; // 1. Kandidat-Reset reicht

                  // Stops at the first non-digit and leaves IX on it; the loop-end increment then
                  // moves past it.
                  do
                  {
                    if (arrFile[IX] > Convert.ToChar("0") && arrFile[IX] <= Convert.ToChar("9"))
                      board.Zelle[iCou].fSetzKandidatInZelle(arrFile[IX] - '0');
                    else
                      break;
                    IX++;
                  } while (IX < arrFile.Length);//R3

                  iCou++; // nächste Zelle
                }
              }
              else if (iZeichen == Convert.ToChar("0") || iZeichen == Convert.ToChar(".") || iZeichen == Convert.ToChar("X"))
              {
                board.Zelle[iCou].Wert = 0;
                board.Zelle[iCou].Vorgabe = 0;
                iCou++;
              }
              IX++;
            }
            while (iCou < cellCount); // bis Element-Ende
          }

          // Lösungserkennung

          lblStatus.Text += "geprüft...";
          lblStatus.Refresh();
          // Array kopieren
          board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
          ARRAY_SPEICHERN(board, CheckBoard);

          // Solves CheckBoard with a limit of 300 and leaves board itself unchanged. A result of
          // exactly 300 is shown as ">300".
          iAnzLoesungen = CheckBoard.SUD_ITERATIV_LOESEN(300);
          if (iAnzLoesungen > 0)
          { // Lösung vorhanden

            lblStatus.Text = string.Format("Sudoku '...\\{0}' importiert;   ", sDateiOhnePfad) +
                              "...Anzahl Lösungen: ";
            if (iAnzLoesungen == 300) lblStatus.Text += ">" + ' '; // >300
            lblStatus.Text += iAnzLoesungen;

            // Ergebnis is copied even when several solutions exist, but MitLoesung is true only
            // for exactly one.
            for (short i = 0; i < cellCount; i++)
              board.Zelle[i].Ergebnis = CheckBoard.Zelle[i].Ergebnis;

            board.MitLoesung = iAnzLoesungen == 1;
            clockLabel.Tag = DateTime.Now.ToString(); // Start-Zeit
          }
          else
          {
            // Without a solution, Ergebnis falls back to the givens.
            for (short i = 0; i < cellCount; i++)
              board.Zelle[i].Ergebnis = board.Zelle[i].Vorgabe;
            board.MitLoesung = false;
            lblStatus.Text = "ImportFehler! ";
            // stepper still refers to the previous puzzle here; it is replaced only after this
            // block.
            if (stepper.SchrittMax > 0)
              lblStatus.Text += "...evtl. zurücksetzen!";
            // A duplicate in a row, column or box colours all cells and replaces the status text.
            if (board.SUD_DOPPLER_TESTEN()) // Doppelbelegung einer Zeile, Box oder Spalte!
            {
              for (short i = 0; i < cellCount; i++)
                IN_FARBE(i);
              lblStatus.Text = " DoppelFehler! "; // ist eindeutig genug
            }
          }

          this.Text = "MiraLor © Jan Muster";
          if (!sDateiOhnePfad.Equals("ZwischenAblage"))
            this.Text += " - " + sDateiOhnePfad;

          // A new stepper starts from the imported state, so step history from the earlier puzzle
          // is dropped.
          stepper = new SudoGuCls3.SudoGuSchrittweise(board);

          fSCHRITT_U_STAND_ZEIGEN();

          board.BoardNumber = 0;
        }
        else
          lblStatus.Text = string.Format("Error {0}...", "DI8");
      }
      catch
      {
        // Any exception, including one from a null file buffer, ends up here, and the finally
        // block still runs.
        lblStatus.Text = string.Format("Error {0}...", "DI9");
      }
      finally
      {
        // Restored before LADE_IN_UCS so the cells are drawn with the user's setting.
        bOpti[SudokuConstants.optKandiAnzeige] = bOpti_Speich; // Wert wieder herstellen

        LADE_IN_UCS(); // jetzt anzeigen...

        // fi is null when the file was missing or an exception came before it was set; the
        // finishing step still runs then. Own-format files skip it because DATEI_LESEN already ran
        // it.
        if (fi == null || !fi.Extension.Equals(SudokuConstants.FileExtensions[5]))
          fDATEI_IMPORT_LESEN_FERTIG();
        fi = null;
      }
    }//f

    /// <summary>
    /// File layout: bytes 0 to 2 are the header, bytes 3 to 83 are the 81 cells, and after that
    /// come step records. Only the first two header bytes are checked.
    /// </summary>
    private void DATEI_LESEN(string sPfadDatei, ref SudokuBoard CDL) // lädt das Zahlen-Sudoku
    {
      bool bOpti_Speich = bOpti[SudokuConstants.optKandiAnzeige];
      bOpti[SudokuConstants.optKandiAnzeige] = false; // Zeitoptimierung ausschalten

      try
      {
        Cursor = Cursors.WaitCursor;
        TECH_THREAD_ENDE();
        fLAYOUT_RESET();
        bAbbruch = false;
        board.bAbbruch = false;
        BackupBoard.bAbbruch = false;
        bSchrittBetrieb = false;

        lblStatus.Text = "Datei wird gelesen...";
        lblStatus.Refresh();

        clockLabel.Tag = string.Empty; // Bestimmung des Lösezeitpunktes

        byte h = 3; // Box-breite Zeile 
        byte i = 3; // Box-breite Spalte 
        byte iT = 124; // 9x9 Sudoku-Typ
        short iAnzStartLoesungen = 0; // Lösungen der Vorgabe
        byte[] arrFile = fDateiLoad(sPfadDatei);

        // 84 = 3 header bytes + 81 cell bytes.
        if (arrFile.Length < 84) // 3 Byte Kopf + 81 Zellen
        {
          lblStatus.Text = string.Format("Error {0}...", "DL1");
          return;
        }

        if (arrFile[0] == 82) // Kopf-Byte 1
          if (arrFile[1] == 200) // Kopf-Byte 2
          {
            iT = 124; h = 3; i = 3; // 9x9 Sudoku-Typ

            if (arrFile.Length < 84)
            {
              lblStatus.Text = string.Format("Error {0}...", "DL4");
              return;
            }

            // SUD_INIT runs only when the current dimensions or type differ; otherwise the
            // existing grid is reused.
            if (rowCount != h || columnCount != i || puzzleType != iT)
              SUD_INIT(h, i, iT); // Zelle, Kandiarten, Raster ermitteln


            iAnzLoesungen = 0;
            if (!DATEI_ARRAY_EINLESEN(ref board, arrFile)) return;


            board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
            ARRAY_SPEICHERN(board, CheckBoard);

            // Solves the givens alone with a limit of 3. This only decides whether Ergebnis and
            // MitLoesung can be filled, and it serves as the fallback count after replay.
            iAnzStartLoesungen = CheckBoard.SUD_ITERATIV_LOESEN(3);

            if (iAnzStartLoesungen > 0)
            {
              for (short ix = 0; ix < cellCount; ix++)
                board.Zelle[ix].Ergebnis = CheckBoard.Zelle[ix].Ergebnis;
              board.MitLoesung = true;
            }
            else
              board.MitLoesung = false;

            //-------------------------------

            stepper = new SudoGuCls3.SudoGuSchrittweise(board); // Ausgangszustand merken

            bSchrittBetrieb = true;

            // gespeicherte Schritte nachspielen

            int KM;
            int _IX;

            // Each record is 5 bytes: marker, value, row, column and technique, each stored as 'A'
            // plus a number. Stopping at Length - 4 keeps n + 4 inside the array. For example,
            // ">DCEA" with DigitCount 9 sets value 3 in cell 2 * 9 + 4 = 22 with technique 0.
            for (int n = 0; n < arrFile.Length - 4; n++)
            {
              if (arrFile[n] == '>') // Wert in Zelle gesetzt
              {
                KM = arrFile[n + 1] - 'A';
                _IX = (arrFile[n + 2] - 'A') * DigitCount + (arrFile[n + 3] - 'A');
                board.Technik = (byte)(arrFile[n + 4] - 'A');

                // The cell is marked while the change is applied and unmarked after the record.
                board.Zelle[_IX].FCfarbe = 1;
                // Value 0 means a value was removed; the removal is recorded only when the cell
                // actually holds a value.
                if (KM == 0) // Wert =0 in Zelle entfernt
                {
                  if (board.Zelle[_IX].Wert != 0) // Fehler in der Textdatei
                  {
                    board.ZM_SPEICHERN(board.Zelle[_IX].Wert, -1, _IX);
                    fWERT_LOESCHEN(_IX, 0);
                  }
                }
                else
                {
                  // Recorded with -1 in the first argument position, whereas the removals pass -1
                  // in the second. The candidates of the cell's peers are then pruned.
                  board.ZM_SPEICHERN(-1, KM, _IX); // Wert 'KM' in Zelle 'IX'
                  board.Zelle[_IX].Wert = KM;
                  board.LOESCHE_UNMOEGL_KANDIDATEN(_IX);
                }
                // Together with the loop's n++, this moves past all 5 bytes of the record.
                n += 4;
                board.Zelle[_IX].FCfarbe = 0;

              }
              else if (arrFile[n] == '<') // Kandidat gelöscht
              {
                KM = arrFile[n + 1] - 'A';
                _IX = (arrFile[n + 2] - 'A') * DigitCount + (arrFile[n + 3] - 'A');
                board.Technik = (byte)(arrFile[n + 4] - 'A');

                // Removes the candidate if it is present. If the cell instead holds KM as its
                // value, the value is cleared and recorded as a removal.
                if (board.Zelle[_IX].fIstKandidatInZelle(KM))
                {
                  board.ZM_SPEICHERN(KM, -1, _IX); // Kandidat 'KM' in Zelle 'IX'
                  board.Zelle[_IX].fLoeschKandidatInZelle(KM, true, true);
                }
                else if (board.Zelle[_IX].Wert == KM) // falsche Datei kann zu diesem Fall führen 
                {
                  board.ZM_SPEICHERN(KM, -1, _IX);
                  fWERT_LOESCHEN(_IX, 0);
                }
                n += 4;
                board.Zelle[_IX].FCfarbe = 0;
              }
            }

            // ------------------------------

            bSchrittBetrieb = false;

            lblStatus.Text += "geprüft...";
            lblStatus.Refresh();
            // Array kopieren
            ARRAY_SPEICHERN(board, CheckBoard);

            // Counts solutions again from the state after replay, with a limit of 300.
            iAnzLoesungen = CheckBoard.SUD_ITERATIV_LOESEN(300);

            bOpti[SudokuConstants.optKandiAnzeige] = bOpti_Speich; // Wert wieder herstellen
            LADE_IN_UCS();

            lblStatus.Text = string.Format("Sudoku '...\\{0}' geladen;   ", Path.GetFileName(sPfadDatei)) +
                             "...Anzahl Lösungen: ";
            if (iAnzLoesungen == 300) lblStatus.Text += ">" + ' '; // >300
            lblStatus.Text += iAnzLoesungen;

            if (iAnzLoesungen > 0)
              clockLabel.Tag = DateTime.Now.ToString(); // Start-Zeit
            else
            {
              // When the replayed state has no solution but the givens did, the givens' count (at
              // most 3) is kept. A count of 1 then avoids the invalid marker in the finishing step
              // and may start the technique thread.
              if (iAnzStartLoesungen > 0) iAnzLoesungen = iAnzStartLoesungen;
              if (board.SUD_DOPPLER_TESTEN()) // Doppelbelegung einer Zeile, Box oder Spalte!
              {
                for (short ix = 0; ix < cellCount; ix++)
                  IN_FARBE(ix);
                lblStatus.Text = " DoppelFehler! "; // ist eindeutig genug
              }
            }


            board.BoardNumber = 0;
            this.Text = "MiraLor © Jan Muster - " + Path.GetFileName(sPfadDatei);
          }
          else
            lblStatus.Text = string.Format("Error {0}...", "DL7");
        else
          lblStatus.Text = string.Format("Error {0}...", "DL8");
      }
      catch
      {
        lblStatus.Text = string.Format("Error {0}...", "DL9");
      }
      finally
      {
        // Runs on every path, including the early returns for short or unknown files.
        fDATEI_IMPORT_LESEN_FERTIG();
        bOpti[SudokuConstants.optKandiAnzeige] = bOpti_Speich; // Wert wieder herstellen
      }
    }//f

    /// <summary>
    /// Writes in one of three modes. Without bNurExportInTxt it writes the 3-byte header. With
    /// bNurExportInTxt and the candidate-text extension it writes a text grid, either givens only
    /// or values and candidates padded to a fixed width. For the own format it writes the 81 cell
    /// digits and then the step records. No catch here, so exceptions reach the caller after the
    /// finally.
    /// </summary>
    private void DATEI_SCHREIBEN(string sPfad_Datei, bool bNurAlsVorgabe, bool bNurExportInTxt)
    {
      this.Cursor = Cursors.WaitCursor;

      System.IO.FileInfo fi;
      System.IO.Stream _sout = null;

      try
      {
        fi = new System.IO.FileInfo(sPfad_Datei);
        lblStatus.Text = "Sudoku wird gespeichert...";
        lblStatus.Refresh();

        // Deleting first means OpenWrite starts with an empty file, so no bytes from a longer old
        // file remain.
        fi.Delete();  // delete
        fi.Refresh();

        _sout = fi.OpenWrite(); // zeichenweise


        int IX;
        int J;
        int iZ;

        if (!bNurExportInTxt) // Dateikopf schreiben
        {
          _sout.WriteByte(82);
          _sout.WriteByte(200);
          _sout.WriteByte(211);
        }
        else // txt-Export
        {
            if (Path.GetExtension(sPfad_Datei).Equals(SudokuConstants.FileExtensions[4])) // kandidat-txt
            {
              if (bNurAlsVorgabe)
              {
                IX = 0;
                do
                {
                  byte b;
                  iZ = board.Zelle[IX].Vorgabe;
                  // 46 is '.', used for empty cells.
                  if (iZ == 0)
                    b = 46;
                  else
                    b = Convert.ToByte(Convert.ToChar(Int_ToString(iZ)));

                  _sout.WriteByte(b);

                  J = IX + 1;
                  // For example, IX 8 gives J 9 and a CRLF. J 27 and J 54 add an 11-dash line, and
                  // J 81 does not because of J < 55. J 3 and J 6 within a row add '|'. A row looks
                  // like "53.|.7.|...".
                  if ((J % 9) == 0) // nach 9 Zellen ein Zeilenumbruch
                  {
                    _sout.WriteByte(13);
                    _sout.WriteByte(10);
                    if (J % 27 == 0 && J < 55) // nach 3 Zellreihen Trennlinie
                    {
                      for (int IX2 = 0; IX2 < 11; IX2++)
                        _sout.WriteByte(45); // '-'
                      _sout.WriteByte(13);
                      _sout.WriteByte(10);
                    }
                  }
                  else
                    if ((J % 3) == 0)
                      _sout.WriteByte(124); // '|'

                  IX++;
                } while (IX < cellCount); // 81

                _sout.WriteByte(70); // "FARB-SUDOKU"
                _sout.WriteByte(65);
                _sout.WriteByte(82);
                _sout.WriteByte(66);
                _sout.WriteByte(45);
                _sout.WriteByte(83);
                _sout.WriteByte(85);
                _sout.WriteByte(68);
                _sout.WriteByte(79);
                _sout.WriteByte(75);
                _sout.WriteByte(85);
              }
            }// end kandidat-txt

          // == Export mit Kandidaten
          if (Path.GetExtension(sPfad_Datei).Equals(SudokuConstants.FileExtensions[4]) && !bNurAlsVorgabe) // kandidat-txt
          {
            // verschiedene Kandidatenanzahl der Zellen ist möglich.
            int KixMax = 0;
            int KixCou = 0;
            IX = 0;
            J = 0;

            // KixMax is the largest candidate count of any cell; every cell is padded to that
            // width so the columns line up.
            for (; IX < cellCount; IX++) // 81
            {
              J = board.Zelle[IX].KandidatAnzahl;
              if (J > KixMax)
                KixMax = J;
            }

            // Sudoku:
            IX = 0;
            do
            {
              _sout.WriteByte(32); // ' '
              iZ = board.Zelle[IX].Wert;
              KixCou = 1;
              if (iZ == 0)
              {
                // KandidatNr is called with positions 1 to KandidatAnzahl and returns the
                // candidate digits.
                for (; KixCou <= board.Zelle[IX].KandidatAnzahl; KixCou++) // Kandidaten ausgeben
                  _sout.WriteByte(Convert.ToByte(Convert.ToChar(Int_ToString(board.Zelle[IX].KandidatNr(KixCou)))));
              }
              else
              { // nur den endgültigen Wert ausgeben
                _sout.WriteByte(Convert.ToByte(Convert.ToChar(Int_ToString(iZ))));
                // Set to 2 because one character was written. For example, with KixMax 3 a value
                // cell becomes " 5  " and a cell with candidates 1 and 9 becomes " 19 ".
                KixCou = 2;
              }
              for (; KixCou <= KixMax; KixCou++) // Restplatz auffüllen
                _sout.WriteByte(32);

              J = IX + 1;
              if ((J % 9) == 0) // nach 9 Zellen ein Zeilenumbruch
              {
                _sout.WriteByte(13);
                _sout.WriteByte(10);
                if (J % 27 == 0 && J < 55) // nach 3 Zellreihen Trennlinie
                {
                  _sout.WriteByte(43); // '+'
                  // Writes three dash segments, each KixMax * columnCount + _iSp + 1 dashes long
                  // with _iSp from 2 to 4, separated by '+'.
                  for (short _iSp = 2; _iSp < 5; _iSp++)
                  {
                    for (KixCou = 0; KixCou <= (KixMax * columnCount + _iSp); KixCou++)
                      _sout.WriteByte(45); // '-'
                    _sout.WriteByte(43);
                  }

                  _sout.WriteByte(13);
                  _sout.WriteByte(10);
                }
              }
              else
                if ((J % 3) == 0) // nach 3 Zellen ein Trenner
                {
                  _sout.WriteByte(32);
                  _sout.WriteByte(124); // '|'
                }
              IX++;
            } while (IX < cellCount); // 81


            _sout.WriteByte(96); // '`'
          } // end kandidat-txt

          _sout.WriteByte(70); // "FARB-SUDOKU"
          _sout.WriteByte(65);
          _sout.WriteByte(82);
          _sout.WriteByte(66);
          _sout.WriteByte(45);
          _sout.WriteByte(83);
          _sout.WriteByte(85);
          _sout.WriteByte(68);
          _sout.WriteByte(79);
          _sout.WriteByte(75);
          _sout.WriteByte(85);
        } // end txt-Export


        if ((!bNurExportInTxt && Path.GetExtension(sPfad_Datei).Equals(SudokuConstants.FileExtensions[4]))
          ||
           Path.GetExtension(sPfad_Datei).Equals(SudokuConstants.FileExtensions[5])
        )
        {
          IX = 0;
          do
          {
            // When bNurAlsVorgabe is set, the current values are written; otherwise the givens are
            // written.
            if (bNurAlsVorgabe) iZ = board.Zelle[IX].Wert;
            else iZ = board.Zelle[IX].Vorgabe;
            J = System.Convert.ToByte(Convert.ToChar(Int_ToString(iZ)));
            _sout.WriteByte((byte)J);

            // J and IX advance together, and J also ends the loop after cellCount cells.
            J = IX + 1;
            IX = J;
          } while (J < cellCount);//81
        }

        //========================
        // Speichern aller Schritte
        //========================
        if (!bNurAlsVorgabe && Path.GetExtension(sPfad_Datei).Equals(SudokuConstants.FileExtensions[5])
                            && stepper.SchrittMax > 0 && stepper.SchrittNr > 0)
        {
          //======================================
          // Technikliste bis zum aktuellen Zeitpunkt
          int iKix = 0;
          int IX2 = 0;
          int iWert = 0;
          IX = 1; // ab 1. Schritt...

          do
          {
            // Steps that changed no cell are skipped.
            if (stepper.SCHRITT(IX).ZM_INDEX.Length > 0)
            {
              IX2 = stepper.SCHRITT(IX).ZM_INDEX_LETZTER;
              iWert = stepper.SCHRITT(IX).Zelle[IX2].Wert;
              iKix = stepper.SCHRITT(IX).ZM_KANDIDAT;
              // ZM_KANDIDAT -1 marks a value placement, written as '>' and the value; otherwise
              // '<' and the removed candidate. Row, column and technique follow, which gives the
              // 5-byte record that DATEI_LESEN replays.
              if (iKix == -1)
              {
                _sout.WriteByte(62); // '>'
                fSCHREIB_BUCHSTABE(iWert, ref _sout);
              }
              else
              {
                _sout.WriteByte(60); // '<'
                fSCHREIB_BUCHSTABE(iKix, ref _sout);
              }
              fSCHREIB_BUCHSTABE(board.TabsZeile[IX2], ref _sout);
              fSCHREIB_BUCHSTABE(board.TabsSpalt[IX2], ref _sout);
              fSCHREIB_BUCHSTABE(stepper.SCHRITT(IX).Technik, ref _sout);
            }
            IX++;
          } while (IX <= stepper.SchrittNr);
        }

        // Closed before the timestamps are changed. The second Close in the finally is allowed for
        // streams.
        _sout.Close();
        // Files whose path contains this name get all three timestamps set from the executable.
        if (sPfad_Datei.IndexOf("FadoGu.suG") > -1)
          DATEI_ZEIT_SETZEN(sPfad_Datei);

        lblStatus.Text = "Sudoku ist gespeichert...";
        this.Text = "MiraLor © Jan Muster - " + Path.GetFileName(sPfad_Datei);
      }
      finally
      {
        fi = null;
        if (_sout != null) _sout.Close();
        _sout = null;
        this.Cursor = Cursors.Default;
      }
    }//f

    private void DATEI_ZEIT_SETZEN(string sPfad_Datei)
    {
      // Erstelldatum der Exe holen
      DateTime datum = File.GetCreationTime(Application.ExecutablePath);

      // Erstelldatum der Datei ändern
      File.SetCreationTime(sPfad_Datei, datum);

      // Änderungsdatum der Datei ändern
      File.SetLastWriteTime(sPfad_Datei, datum);

      // Zugriffsdatum der Datei ändern
      File.SetLastAccessTime(sPfad_Datei, datum);
    }//f
    /// <summary>
    /// Step mode is switched off while the cell controls are refreshed and restored afterwards.
    /// Cells with a value first prune their peers' candidates, and NORMAL receives true only while
    /// Technik is below 150.
    /// </summary>
    private void LADE_IN_UCS()
    {
      bool bSchritt_Speich = bSchrittBetrieb;
      bSchrittBetrieb = false;

      if (gBmehr.Visible)
        gBmehr.Visible = false;

      for (short ix = 0; ix < cellCount; ix++)
      {
        if (board.Zelle[ix].Wert != 0)
          board.LOESCHE_UNMOEGL_KANDIDATEN(ix);

        cellControls[ix].AKTUELL(board.Zelle[ix], bOpti[SudokuConstants.optKandiAnzeige], bBleistiftModus, icKandiArt);
        cellControls[ix].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], (board.Technik < 150));
      }
      fSCHRITT_U_STAND_ZEIGEN();

      bSchrittBetrieb = bSchritt_Speich;
    }//f

    private void fSCHRITT_U_STAND_ZEIGEN()
    {
      // stepper is null before the first load or clear, so the labels stay unchanged until then.
      if (stepper != null) // falls noch leer...
      {
        lblinfo.Text = stepper.ToString();
        lblRest.Text = board.STAND();
        // A status containing "+ 0" is hidden as empty.
        if (lblRest.Text.IndexOf("+ 0") > -1)
          lblRest.Text = string.Empty;
      }
    }//f
    private void SUD_RUECKSETZEN()
    {
      // A cursor other than Default means another operation is still running, so the call is
      // ignored.
      if (this.Cursor != Cursors.Default) return;

      this.Cursor = Cursors.WaitCursor;
      fLAYOUT_RESET();
      lblStatus.Text = "moomento..";

      bSchrittBetrieb = false;
      bAbbruch = false;
      board.bAbbruch = false;
      BackupBoard.bAbbruch = false;
      // Resets the board to the stepper's starting state, then redraws it and clears the hint and
      // error counters.
      stepper.SchrittNull(ref board);
      LADE_IN_UCS();
      iTippAnz = 0;
      iFehlerAnz = 0;
      bSchrittBetrieb = true;
      lblStatus.Text = "Sudoku zurückgesetzt...";

      this.Cursor = Cursors.Default;
      board.Technik = 0;
    }//f


    private void SUD_LEEREN()
    {
      if (this.Cursor != Cursors.Default) return;

      this.Cursor = Cursors.WaitCursor;

      this.Text = "MiraLor © Jan Muster";
      fLAYOUT_RESET();

      bSchrittBetrieb = false;
      clockLabel.Tag = string.Empty; // Bestimmung des Lösezeitpunktes, Start-Zeit
      clockLabel.Text = string.Empty;
      // Clears the board and starts a new stepper from the empty state, so the previous step
      // history and CsStart are dropped.
      C_INIT();
      stepper = new SudoGuCls3.SudoGuSchrittweise(board);
      CsStart = null;
      fLABEL_FUELLEN();

      lblStatus.Text = string.Empty;
      ZEIG_TITEL_LEVEL(false);

      for (short ix = 0; ix < cellCount; ix++)
        cellControls[ix].AKTUELL(board.Zelle[ix], bOpti[SudokuConstants.optKandiAnzeige], bBleistiftModus, icKandiArt);

      bSchrittBetrieb = true;

      this.Cursor = Cursors.Default;
      board.Technik = 0;
    }//f


    private void SUD_LOESG_SUCHE(int iMaxAnzahlLösungen)
    {
      if (this.Cursor != Cursors.Default) return;

      this.Cursor = Cursors.WaitCursor;
      fLAYOUT_RESET();
      logoTimer.Start();

      bAbbruch = false;
      board.bAbbruch = false;
      BackupBoard.bAbbruch = false;
      bSchrittBetrieb = true;
      iTippAnz = 0;
      iFehlerAnz = 0;
      btnAbbruch.Focus();
      DateTime deStart = System.DateTime.Now;

      // A board with every cell unsolved is rejected without running the solver.
      if (board.Zelle.Length == board.ANZAHL_UNGELOEST())
      {
        LADE_IN_UCS();
        lblStatus.Text = "...keine Lösung! ...Sudoku UNGÜLTIG!";
        bAbbruch = true;
      }
      else
      {
        ARRAY_SPEICHERN(board, CheckBoard);
        // Asks for one more solution than allowed so that too many can be detected. For example, a
        // maximum of 1 uses a limit of 2, and a result of 2 is reported as too many.
        iAnzLoesungen = CheckBoard.SUD_ITERATIV_LOESEN((short)(iMaxAnzahlLösungen + 1));
        if (iAnzLoesungen > iMaxAnzahlLösungen)
        {
          LADE_IN_UCS();
          lblStatus.Text = string.Format("...zu viele mögliche Lösungen (mind. {0})! ...Sudoku UNGÜLTIG!", iAnzLoesungen);
          bAbbruch = true;
        }
        else
          if (iAnzLoesungen > 0)
          {
            SUD_LOG_LOESG(false);
            if (!fERGEBNIS_ZEIGEN() && !bAbbruch && !board.SUD_DOPPLER_TESTEN())
              mI_LoesZei_Click(this, null);
            LADE_IN_UCS();
            fERGEBNIS_ZEIGEN();
          }
      }
      if (iAnzLoesungen == 0)
        lblStatus.Text += "keine Lösung! ";
      lblStatus.Text += "...Lösungssuche";
      if (bAbbruch) lblStatus.Text += " abgebrochen...";
      else
        lblStatus.Text += " beendet..." + FormatZeit(System.DateTime.Now.Subtract(deStart));

      logoTimer.Stop();
      // The timer is stopped first, then the animated logo image is disposed and replaced with the
      // form icon.
      logoBox.Image.Dispose();
      logoBox.Image = base.Icon.ToBitmap(); // wieder herstellen.

      // Abort flags are reset only after the status text has reported the abort.
      bAbbruch = false;
      board.bAbbruch = false;
      BackupBoard.bAbbruch = false;
      bSchrittBetrieb = true;
      this.Cursor = Cursors.Default;
    }//f

    private void ARRAY_SPEICHERN(SudokuBoard QuelleArray, SudokuBoard ZielArray)
    {
      // GetUpperBound(0) is the last index, so <= covers every cell. The target board must have at
      // least as many cells as the source.
      for (short ix = 0; ix <= QuelleArray.Zelle.GetUpperBound(0); ix++)
      {
        ZielArray.Zelle[ix].Wert = QuelleArray.Zelle[ix].Wert;
        ZielArray.Zelle[ix].Kandidaten = QuelleArray.Zelle[ix].Kandidaten;
        ZielArray.Zelle[ix].Ergebnis = QuelleArray.Zelle[ix].Ergebnis;
        ZielArray.Zelle[ix].Vorgabe = QuelleArray.Zelle[ix].Vorgabe;
        ZielArray.Zelle[ix].UCfarbe = QuelleArray.Zelle[ix].UCfarbe;
        ZielArray.Zelle[ix].FCfarbe = QuelleArray.Zelle[ix].FCfarbe;
      }
      ZielArray.BoardNumber = QuelleArray.BoardNumber;
      ZielArray.Titel = QuelleArray.Titel;
      ZielArray.Technik = QuelleArray.Technik;

      // Besides the cells, the step-record fields, title, technique and level are also carried
      // over to the target board.
      ZielArray.ZM_INDEX = QuelleArray.ZM_INDEX;
      ZielArray.ZM_WERT = QuelleArray.ZM_WERT;
      ZielArray.ZM_KANDIDAT = QuelleArray.ZM_KANDIDAT;
      ZielArray.ZM_ANZAHL = QuelleArray.ZM_ANZAHL;
      ZielArray.ZM_MEHR_KANDIDATEN = QuelleArray.ZM_MEHR_KANDIDATEN;
      ZielArray.TechZaehler = QuelleArray.TechZaehler;
      ZielArray.KandiArt = QuelleArray.KandiArt;
      ZielArray.ZM_INFO = QuelleArray.ZM_INFO;
      ZielArray.Level = QuelleArray.Level;
    }//f

    #endregion

  }//class
}//name
