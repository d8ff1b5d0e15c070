/*
 * Menu and event handlers of the Sudoku main form: hints and single solving steps, showing the
 * full solution, turning the grid into a puzzle with givens, file open, save, import and export,
 * clipboard copy and paste, options, and startup and shutdown persistence. Several handlers run
 * only while the cursor is the default one, and the long-running ones set the wait cursor
 * meanwhile, so clicks during a job are ignored. Solution counts come from SUD_ITERATIV_LOESEN on
 * CheckBoard, a copy filled by ARRAY_SPEICHERN, and are kept in iAnzLoesungen, which later
 * handlers read. The status label also carries state: lblStatus_TextChanged sets its colour and
 * the hint button's mode from its text, and the paste handler decides from it whether to keep an
 * import. Frm_Closing writes options, candidate display kind and last folder to FadoGu.dat, which
 * Frm_Load reads back before restoring the autosaved puzzle.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ZendaRix;
using MitaRex;
using SudoGuCls3;
using SudoGuCls4;

namespace SudoGu {
  public partial class FrmSudoGu : Form {
    #region Lösen und Lösungshilfe

    /// <summary>
    /// Asks the board for its next solving step; with bSchrittAusführen the step is applied,
    /// otherwise only shown, and with bNurTippAnzeige just the cell and technique name are shown
    /// instead of highlighting the cells. It does nothing beyond the layout reset while
    /// fFEHLER_HINWEIS reports a problem.
    /// </summary>
    void fLOESUNG_TIPP_SCHRITT(bool bSchrittAusführen, bool bNurTippAnzeige) {
      this.Cursor = Cursors.WaitCursor;
      fLAYOUT_RESET();
      if (!fFEHLER_HINWEIS()) {
        lblStatus.Text = "moomento..";
        btnAbbruch.Focus();
        // The step mode follows the caller only during this call; it is set back to true at the
        // end whatever the outcome.
        bSchrittBetrieb = bSchrittAusführen;
        bAbbruch = false;
        board.bAbbruch = false;
        BackupBoard.bAbbruch = false;
        board.ZM_MEHR_KANDIDATEN = 0;
        // Abort flags on the form and both boards are cleared first, so a step search cancelled
        // earlier does not stop at once.
        if (board.NAECHSTER_LOESUNGSSCHRITT(bSchrittAusführen, false)) {
          iTippAnz++;
          // The status texts set here also switch the hint button: lblStatus_TextChanged reads
          // "Tipp: " and "Lösungstipp:" to choose its next mode.
          if (!bSchrittAusführen) lblStatus.Text = "Tipp: ";
          if (bNurTippAnzeige) {
            fZEIG_INDEX_FARBIG();
            lblStatus.Text = "Lösungstipp:" + T_NAME(board.Technik,false);
          } else ZELLEN_HERVORHEBEN();
          // With the hover option on, the last changed cell index is stored as its own key in
          // HtStrgTaste; ZEIG_MEHR_KANDI_LOESCHEN later reads whether that table has entries.
          if (bOpti[SudokuConstants.optMausHoverEff]) HtStrgTaste[board.ZM_INDEX_LETZTER] = board.ZM_INDEX_LETZTER;
        }
        else {
          // When no step is found, fERGEBNIS_ZEIGEN gets the chance to report the finished puzzle;
          // only if it does not is "no more tips" shown.
          if (!fERGEBNIS_ZEIGEN()) {
            lblStatus.Text = "kein Tipp mehr";
            // Unsolved cells left while no technique applies suggest that only guessing would go
            // on.
            if (board.ANZAHL_UNGELOEST() > 0) lblStatus.Text += "...(evtl. Trial+Error)";
          }
        }
        // The warning is appended to whatever status was set, including the error hint path being
        // skipped.
        if (!board.MitLoesung) lblStatus.Text += $"      ...Sudoku noch nicht als Vorgabe geprüft!!";
      }
      bSchrittBetrieb = true;
      bStrgTaste = false;
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Fills the grid with its solution; if the puzzle has a checked solution its stored results
    /// are copied, otherwise a uniqueness check on CheckBoard decides whether a solution may be
    /// shown. The elapsed time is shown on success.
    /// </summary>
    private void mI_LoesZei_Click(object sender, EventArgs e) {
      if(this.Cursor==Cursors.Default) {
        this.Cursor = Cursors.WaitCursor;
        fLAYOUT_RESET();
        lblStatus.Text = "moomento..";
        bSchrittBetrieb = false;
        DateTime Z = DateTime.Now;
        if (board.MitLoesung) {
          // With a checked solution the Ergebnis values already hold the answer, so they are
          // copied into Wert and the count is set to 1 for the status message.
          iAnzLoesungen = board.SUD_ITERATIV_LOESEN(3);
          for (short i = 0; i < cellCount; i++) board.Zelle[i].Wert = board.Zelle[i].Ergebnis;
          iAnzLoesungen = 1;
          stepper.SchrittHinzufuegen(board);
          board.ZM_INDEX = new int[0];
        }
        else {
          iAnzLoesungen = 0;
          ARRAY_SPEICHERN(board, CheckBoard);
          // The search only runs when fewer than 65 cells are unsolved; for an empty grid with 81
          // open cells the count stays 0 and the status reads "keine eindeutige Lösung".
          if (board.ALL_IX_MIT_UNGELOEST().Length < 65) iAnzLoesungen = CheckBoard.SUD_ITERATIV_LOESEN(2);
          if (iAnzLoesungen == 1) {
            // Only a unique result is written into both Wert and Ergebnis; recording it in the
            // stepper makes the filled grid a step of its own.
            for (short i = 0; i < cellCount; i++) board.Zelle[i].Wert = board.Zelle[i].Ergebnis = CheckBoard.Zelle[i].Ergebnis;
            stepper.SchrittHinzufuegen(board);
            board.ZM_INDEX = new int[0];
          }
        }
        LADE_IN_UCS();
        lblStatus.Text = String.Empty;
        // Z was taken before solving, so the shown time covers copying or searching.
        if (iAnzLoesungen == 1) lblStatus.Text += "Sudoku gezeigt..." + FormatZeit(DateTime.Now.Subtract(Z));
        else lblStatus.Text += "...keine eindeutige Lösung";
        this.Cursor = Cursors.Default;
      }
    }
    #endregion
    #region Datei
    /// <summary>
    /// Loads a puzzle only when the chosen file's extension matches FileExtensions[5] exactly by
    /// ordinal, case-sensitive comparison; the folder is remembered for later dialogs.
    /// </summary>
    private void mI_Döffnen_Click(object sender, EventArgs e) {
      if(this.Cursor==Cursors.Default) {
        if(DATEI_DIALOG(2)) {
          if(Path.GetExtension(DlgDatei.FileName).Equals(SudokuConstants.FileExtensions[5])) {
            DATEI_LESEN(DlgDatei.FileName, ref board);
            sLetztPfad = Path.GetDirectoryName(DlgDatei.FileName);
          }
        }
        DlgDatei = null;
      }
    }
    private void mI_Dvorgabe_Click(object sender, EventArgs e) {
      if(this.Cursor==Cursors.Default) {
        this.Cursor = Cursors.WaitCursor;
        lblStatus.Text = String.Empty;
        bAbbruch = false;
        board.bAbbruch = false;
        BackupBoard.bAbbruch = false;
        // The givens are only fixed when fFEHLER_HINWEIS reports no conflict in the grid.
        if (!fFEHLER_HINWEIS()) {
          bSchrittBetrieb = false;
          for (int x = 0; x < cellCount; x++) if (board.Zelle[x].Wert == 0) board.Zelle[x].Wert = 0;
          // Step mode is off while impossible candidates are removed across the grid, and switched
          // on again afterwards.
          board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
          bSchrittBetrieb = true;
          fLAYOUT_RESET();
          lblStatus.Text = "moomento..";
          // Relies on iAnzLoesungen from an earlier uniqueness check; Ergebnis is taken from CheckBoard,
          // which that check solved.
          if (iAnzLoesungen == 1) {
            board.MitLoesung = true;
            // Each filled cell becomes a given, and its result comes from CheckBoard's solved
            // copy, so Ergebnis and Vorgabe describe the same puzzle.
            for (int i = 0; i < cellCount; i++) {
              board.Zelle[i].Ergebnis = CheckBoard.Zelle[i].Ergebnis;
              board.Zelle[i].Vorgabe = board.Zelle[i].Wert;
            }
            TECH_THREAD_START(1);
            stepper = new SudoGuSchrittweise(board);
            LADE_IN_UCS();
            // The start time is stored as text in the clock label's Tag; clockTimer_Tick parses it
            // to show the running time.
            clockLabel.Tag =DateTime.Now.ToString();
            lblStatus.Text = "Prüfung beendet; Sudoku eindeutig!";
          }
        }
        this.Cursor = Cursors.Default;
      }
    }
    /// <summary>
    /// Makes a puzzle from the grid as entered: all filled cells become givens, the copy is checked
    /// for solutions, and with more than one, cells are removed by RemoveSelfSymmetric before the
    /// givens are fixed again.
    /// </summary>
    private void mI_DerstellenAusVorg_Click(object sender, EventArgs e) {
      if(this.Cursor==Cursors.Default) {
        try {
          this.Cursor = Cursors.WaitCursor;
          lblStatus.Text = "moomento..";
          bAbbruch = false;
          board.bAbbruch = false;
          BackupBoard.bAbbruch = false;
          bSchrittBetrieb = false;
          //berechneten Schritt als Vorgabe prüfen   PRÜFUNG  1
          for (short i = 0; i < cellCount; i++) board.Zelle[i].Vorgabe = board.Zelle[i].Wert;
          ARRAY_SPEICHERN(board, CheckBoard);
          // The limit 2 is enough to tell none, one or several solutions apart.
          iAnzLoesungen = CheckBoard.SUD_ITERATIV_LOESEN(2);
          if (iAnzLoesungen == 0) {
            fFEHLER_HINWEIS();
            // The return still runs the finally block, so cursor, logo and step mode are restored
            // on this path too.
            return;
          }
          // Several solutions: the board is restored from CheckBoard and RemoveSelfSymmetric runs with
          // 65.
          if (iAnzLoesungen > 1) {
            ARRAY_SPEICHERN(CheckBoard, board);
            RemoveSelfSymmetric(65);
          }
          CsStart = null;
          board.Technik = 0;
          // Givens are taken again because RemoveSelfSymmetric may have changed the grid since the
          // first pass.
          for (short i = 0; i < cellCount; i++) {
            board.Zelle[i].Vorgabe = board.Zelle[i].Wert;
            if (board.Zelle[i].Wert == 0) board.Zelle[i].Wert = 0;
          }
          board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
          TECH_THREAD_START(1);
          stepper = new SudoGuSchrittweise(board);
          LADE_IN_UCS();
          lblStatus.Text = "Sudoku aus Vorgabe erstellt...";
          clockLabel.Tag = DateTime.Now.ToString();
        }
        catch { }
        finally {
          // The logo is replaced by the form icon as a bitmap after disposing the rotated image
          // the timer has been turning.
          logoTimer.Stop();
          logoBox.Image.Dispose();
          logoBox.Image = Icon.ToBitmap();
          board.Technik = 0;
          bSchrittBetrieb = true;
          ZEIG_MOOMENTO_FORM(false);
          this.Cursor = Cursors.Default;
        }
      }
      this.Cursor = Cursors.Default;
    }
    private void mI_Dspeichern_Click(object sender, EventArgs e) {
      if(this.Cursor==Cursors.Default) {
        SaveFileDialog DlgDat = new SaveFileDialog();
        DlgDat.Title = "Sudoku speichern unter:";
        DlgDat.InitialDirectory = sLetztPfad;
        DlgDat.Filter = "suG-Dateien (*.suG)|*.suG";
        // Example: a title "FadoGu - Test.suG" has " - " at index 6, so Remove(0, 9) leaves
        // "Test.suG" and the proposed name is "Test".
        int i = this.Text.IndexOf(" - ");
        // Takes the file name in the window title after " - ", without extension; the dialog adds .suG.
        if (i > -1) DlgDat.FileName = Path.GetFileNameWithoutExtension(this.Text.Remove(0, i + 3));
        if (DlgDat.ShowDialog() == DialogResult.OK) {
          bool bMitLoesung; MenuItem thisMenu = sender as MenuItem;
          // A menu item whose text begins with 'A' passes true; any other item, and a button
          // click, pass false.
          if (thisMenu != null) bMitLoesung = thisMenu.Text[0] == 'A';
          else bMitLoesung = false;//aus Buttonaktion
          DATEI_SCHREIBEN(DlgDat.FileName, bMitLoesung, false);
          sLetztPfad = Path.GetDirectoryName(DlgDat.FileName);
        }
        DlgDat = null;
      }
    }
    private void mI_Dbildspeichern_Click(object sender, EventArgs e) {
      MenuItem thisMenu = sender as MenuItem;
      // "Als Bild kopieren" holds "op" and copies the picture; the other item saves it.
      // sender must be a MenuItem.
      SCREENSHOT(thisMenu.Text.IndexOf("op") == -1);
    }
    /// <summary>
    /// Imports a puzzle file through DATEI_IMPORT_3x3 and remembers its folder; the dialog field is
    /// cleared afterwards either way.
    /// </summary>
    private void mI_Dimport_Click(object sender, EventArgs e) {
      if(this.Cursor==Cursors.Default) {
        if(DATEI_DIALOG(3)) {
          DATEI_IMPORT_3x3(DlgDatei.FileName);
          sLetztPfad = Path.GetDirectoryName(DlgDatei.FileName);
        }
        DlgDatei = null;
      }
    }
    /// <summary>
    /// Text export passing true as second argument; Menu_DexportKandi_Click below differs only in
    /// passing false and offering just the text filter.
    /// </summary>
    private void mI_Dexport_Click(object sender, EventArgs e) {
      if(this.Cursor==Cursors.Default) {
        SaveFileDialog DlgDat = new SaveFileDialog();
        DlgDat.Title = "Sudoku in Txt-Datei exportieren:";
        DlgDat.InitialDirectory = sLetztPfad;
        DlgDat.Filter = "Text-Dateien (*.txt)|*.txt|Sudoku-Dateien (*.Alle Dateien (*.*)|*.*";
        DlgDat.FilterIndex = 1;
        if (DlgDat.ShowDialog() == DialogResult.OK) {
          DATEI_SCHREIBEN(DlgDat.FileName, true, true);
          sLetztPfad = Path.GetDirectoryName(DlgDat.FileName);
        }
        DlgDat = null;
      }
    }
    private void Menu_DexportKandi_Click(object sender, EventArgs e) {
      if(this.Cursor==Cursors.Default) {
        SaveFileDialog DlgDat = new SaveFileDialog();
        DlgDat.Title = "Sudoku in Txt-Datei exportieren:";
        DlgDat.InitialDirectory = sLetztPfad;
        DlgDat.Filter = "Text-Dateien (*.txt)|*.txt";
        DlgDat.FilterIndex = 1;
        if (DlgDat.ShowDialog() == DialogResult.OK) {
          DATEI_SCHREIBEN(DlgDat.FileName, false, true);
          sLetztPfad = Path.GetDirectoryName(DlgDat.FileName);
        }
        DlgDat = null;
      }
    }
    private void mI_DKopieren_Click(object sender, EventArgs e) {
      Clipboard.SetDataObject("", false);
      lblStatus.Text = "";
      string sSudoku = String.Empty;
      // One character per cell from Int_ToString, with each '0' then written as '.', gives a
      // single-line grid text.
      for (int i = 0; i < cellCount; i++) sSudoku += Int_ToString(board.Zelle[i].Wert);
      sSudoku = sSudoku.Replace("0", ".");
      Clipboard.SetDataObject(sSudoku, true);
      lblStatus.Text = "Sudoku in ZwischenAblage kopiert";
    }

    private void mI_DEinfuegen_Click(object sender, EventArgs e) {
      // The current board, its solution flag and its stepper are kept so that a failed paste can
      // put them back.
      SudokuBoard Save = new SudokuBoard(board.Name + "C", board.BoxRows, board.BoxCols, board.SudokuTyp);
      ARRAY_SPEICHERN(board, Save);
      Save.MitLoesung = board.MitLoesung;
      SudoGuSchrittweise SaveCs = stepper;
      // Clipboard text goes into a file FadoGuZA in the program folder so that the file importer
      // can read it; Frm_Closing deletes these files.
      String sPfad = sProgrPfad + "FadoGuZA", sStatus = "Fehler bei Import aus ZwischenAblage!   Eingabe UNGÜLTIG...";
      IDataObject iData = Clipboard.GetDataObject();
      if (iData.GetDataPresent(DataFormats.Text)) {// wenn die Daten auf der Zwischenablage im Textformat vorliegen
        string sText = (string)iData.GetData(DataFormats.Text);
        if (sText.Length > 5) {
          // Until the import replaces it, the status holds a text containing "UNGÜLTIG", which
          // marks the paste as failed at the end.
          lblStatus.Text = sStatus.Substring(10);
          // The extension is chosen from the content: '{' or 'u' gives .sdx, "-+-" or a long dash
          // run gives .ss, a leading '#' gives .sdk, anything else gets none.
          if (sText.IndexOf("{") > -1|| sText.IndexOf("u") > -1) sPfad += ".sdx";
          else if (sText.IndexOf("-+-") > -1) sPfad += ".ss";
          else if (sText.IndexOf("-----------") > -1) sPfad += ".ss";
          else if (sText[0] == '#') sPfad += ".sdk";
          FileInfo fil = new FileInfo(sPfad);
          try {
            fil.Delete();
            fil.Refresh();
            // Each text character is written as a single byte.
            Stream sWriteStreem = fil.OpenWrite();
            for (int i = 0; i < sText.Length; i++) sWriteStreem.WriteByte((byte)sText[i]);
            sWriteStreem.Close();
            DATEI_IMPORT_3x3(sPfad);
            // An importer status containing "Error" is turned back into the invalid-input text, so
            // the restore below runs.
            if (lblStatus.Text.IndexOf("Error") > -1) lblStatus.Text = sStatus;// Fehler
            try { fil.Delete(); } catch { }
          }
          catch { lblStatus.Text = sStatus; }//PfadFehler
          fil = null;
        }
        else lblStatus.Text = sStatus + ".";//keine Daten vorhanden            
      }//if getData
      else lblStatus.Text = sStatus + "..";//Inhalt ZwSp. kein Text
      // With "UNGÜLTIG" still in the status, the saved board and stepper are put back and every
      // cell control is redrawn; a status that also contains "importiert" keeps the import and
      // only clears CsStart when the puzzle is not unique.
      if (lblStatus.Text.IndexOf("UNGÜLTIG") > -1) {//alles bleibt wie vorher
        if (lblStatus.Text.IndexOf("importiert") > -1) {
          if (iAnzLoesungen != 1) CsStart = null;
        }
        else {
          Save.Name = "C";
          SUD_INIT(Save.BoxRows, Save.BoxCols, Save.SudokuTyp);
          bSchrittBetrieb = false;
          ARRAY_SPEICHERN(Save, board);
          stepper = SaveCs;
          fSCHRITT_U_STAND_ZEIGEN();
          bSchrittBetrieb = true;
          board.MitLoesung = Save.MitLoesung;
          for (short i = 0; i < cellCount; i++) {
            cellControls[i].AKTUELL(board.Zelle[i], bOpti[SudokuConstants.optKandiAnzeige], bBleistiftModus, icKandiArt);
            cellControls[i].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], false);
          }
        }
      }
    }//paste
    /// <summary>
    /// Without the help file, or on any exception, the About box is shown instead.
    /// </summary>
    private void mI_HilfeZeigen_Click(object sender, System.EventArgs e) {
      try {
        iLetzInd = -1;
        string Pfad = sProgrPfad + "FadoGu.chm";
        if (File.Exists(Pfad)) {
          System.Windows.Forms.Form F = new Form();
          F.CreateControl();
          F = null;
        }
        else mI_Über_Click(sender, e);
      }
      catch { mI_Über_Click(sender, e); }
    }

    #endregion
    #region Optionen
    private void pBxLogo_Click(object sender, EventArgs e) => mI_Über_Click(sender, e);
    private void mI_Über_Click(object sender, EventArgs e) => MessageBox.Show(this,
$@"Dieses Programm ist Freeware und aus diesem Grund wird
für den Gebrauch keinerlei Gewähr und Haftung übernommen.

Wir würden uns über Email's freuen, um die Meinungen
zu diesem Programm, Hinweise oder Kritiken kennen zu lernen.

C#-Programmierer: puzzlemaker "+Convert.ToChar(64)+@" mail.example

FadoGu © Puzzlemaker2013", "FadoGu V1.4 [C#-2010/13]"
, MessageBoxButtons.OK, MessageBoxIcon.Information);

    /// <summary>
    /// Copies the current options and candidate display kind into the options dialog, shows it
    /// modally and takes the values back only when the dialog's Tag is "Ok".
    /// </summary>
    private void mI_Option_Click(object sender, EventArgs e) {
      FrmOptionen.cBx1Check = bOpti[SudokuConstants.optKandiAnzeige];
      FrmOptionen.cBx2Check = bOpti[SudokuConstants.optFalschEingab];
      FrmOptionen.cBx3Check = bOpti[SudokuConstants.optMausHoverEff];
      FrmOptionen.cBx9Check = bOpti[SudokuConstants.optSudoLaufZeit];
      FrmOptionen.cBx11Check = bOpti[SudokuConstants.optBlockEingabe];
      FrmOptionen.cBx12Check = bOpti[SudokuConstants.optOhneSymmetri];
      FrmOptionen.rBtn1Check = icKandiArt == 1;
      FrmOptionen.rBtn2Check = icKandiArt == 2;
      FrmOptionen.rBtn3Check = icKandiArt == 3;
      FrmOptionen.ShowDialog();
      lblStatus.Text = String.Empty;
      if (FrmOptionen.Tag.Equals("Ok")) {
        // The hover effect is pushed to every cell control only when it has changed.
        if (bOpti[SudokuConstants.optMausHoverEff] != FrmOptionen.cBx3Check) {
          bOpti[SudokuConstants.optMausHoverEff] = FrmOptionen.cBx3Check;
          for (int x = 0; x < cellCount; x++) cellControls[x].MitHoverEffekt = bOpti[SudokuConstants.optMausHoverEff];
        }
        bOpti[SudokuConstants.optKandiAnzeige] = FrmOptionen.cBx1Check;
        bOpti[SudokuConstants.optFalschEingab] = FrmOptionen.cBx2Check;
        bOpti[SudokuConstants.optSudoLaufZeit] = FrmOptionen.cBx9Check;
        bOpti[SudokuConstants.optBlockEingabe] = FrmOptionen.cBx11Check;
        bOpti[SudokuConstants.optOhneSymmetri] = FrmOptionen.cBx12Check;
        // The candidate kind is only taken over while candidate display is switched on; otherwise
        // the previous kind stays.
        if (FrmOptionen.cBx1Check) {
          if (FrmOptionen.rBtn1Check) icKandiArt = 1;
          else if (FrmOptionen.rBtn2Check) icKandiArt = 2;
          else if (FrmOptionen.rBtn3Check) icKandiArt = 3;
        }
        // Turning on the wrong-input check runs it at once over the current grid; the grid is
        // reloaded into the controls in every case.
        if (bOpti[SudokuConstants.optFalschEingab]) fFEHLER_HINWEIS(); //PLausibilität überprüfen
      }
      LADE_IN_UCS();
    }//Option
    #endregion
    /// <summary>
    /// Close raises Frm_Closing, which may cancel it.
    /// </summary>
    private void mI_Dbeenden_Click(object sender, EventArgs e) => this.Close();
    private void Frm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
      try {
        //Datei-SaveDialog öffnen; Abbrechen lässt alles, wie es ist
        if (bOpti[SudokuConstants.optSpeichBeende] && stepper.SchrittMax > 0) {
          DialogResult DRes = fMESSAGEBOX("das aktuelle Sudoku speichern");
          if (DRes == DialogResult.Yes) mI_Dspeichern_Click(sender, e);
          if (DRes == DialogResult.Cancel) { e.Cancel = true; return; }
        }
        // Abort flags on the form and both boards stop running searches before the technique
        // thread is ended.
        bAbbruch = true;
        board.bAbbruch = true;
        BackupBoard.bAbbruch = true;
        TECH_THREAD_ENDE();
        //FadoGu.dat löschen und neu beschreiben
        string sFileNameODT = sProgrPfad + "FadoGu.dat";
        FileInfo file = new FileInfo(sFileNameODT);
        file.Delete();
        Stream sWriteStreem = file.OpenWrite();
        // Each option becomes one byte: a set option at position iAkt writes sZ[iAkt], a cleared
        // one sZ[iAkt+1]; Frm_Load tests only for sZ[iAkt].
        char Z = 'S';
        const string sZ = "FadoGuFadoGuFadoGuFadoGu";
        int iAkt = 0;
        for (; iAkt < bOpti.Length; iAkt++) {
          if (bOpti[iAkt]) Z = sZ[iAkt];
          else Z = sZ[iAkt + 1];
          sWriteStreem.WriteByte(Convert.ToByte(Z));
        }
        // The three candidate kinds use the same scheme, one byte each for kinds 1, 2 and 3, so
        // exactly one of them matches on reading.
        if (icKandiArt == 1) Z = sZ[iAkt]; else Z = sZ[iAkt + 1];
        sWriteStreem.WriteByte(Convert.ToByte(Z)); iAkt++;
        if (icKandiArt == 2) Z = sZ[iAkt]; else Z = sZ[iAkt + 1];
        sWriteStreem.WriteByte(Convert.ToByte(Z)); iAkt++;
        if (icKandiArt == 3) Z = sZ[iAkt]; else Z = sZ[iAkt + 1];
        sWriteStreem.WriteByte(Convert.ToByte(Z));
        // Filling continues with sZ characters while the counter is below 18, then with '#' (35)
        // until it reaches 50.
        for (; iAkt < 18; iAkt++) sWriteStreem.WriteByte(Convert.ToByte(sZ[iAkt]));
        for (; iAkt < 50; iAkt++) sWriteStreem.WriteByte(35);
        // Byte 207 separates the fixed part from the folder path; Frm_Load searches for it to find
        // where the path starts.
        sWriteStreem.WriteByte(207);
        // Each path char is written as one byte; a path with a char above 255 does not fit and is
        // left out.
        if (Array.TrueForAll(sLetztPfad.ToCharArray(), c => c <= 255))
          for (iAkt = 0; iAkt < sLetztPfad.Length; iAkt++)
            sWriteStreem.WriteByte(Convert.ToByte(sLetztPfad[iAkt]));
        sWriteStreem.Close();
        file = null;
        sWriteStreem = null;
        DATEI_ZEIT_SETZEN(sFileNameODT);
        //-------Datei abspeichern beim Beenden -----------
        if (!board.MitLoesung) for (iAkt = 0; iAkt < cellCount; iAkt++) if (board.Zelle[iAkt].Vorgabe == 0) board.Zelle[iAkt].Wert = 0;
        DATEI_SCHREIBEN(sProgrPfad + "FadoGu.suG", !board.MitLoesung, false);
        //Zwischenablage löschen
        sFileNameODT = sProgrPfad + "FadoGuZA";
        // The temporary paste files for the first four extensions are removed; a missing file is
        // ignored.
        for (iAkt = 0; iAkt < 4; iAkt++) {
          try { File.Delete(sFileNameODT + SudokuConstants.FileExtensions[iAkt]); }
          catch { }
        }
      }
      catch {
        bAbbruch = true;
        board.bAbbruch = true;
        BackupBoard.bAbbruch = true;
      }
    }//Closing    
    private void Frm_Load(object sender, EventArgs e) {
      // Reads FadoGu.dat as Frm_Closing writes it; without the file the defaults stay.
      string sFileNameODT = sProgrPfad + "FadoGu.dat";
      if (File.Exists(sFileNameODT)) {
        byte[] arrDat = File.ReadAllBytes(sFileNameODT);
        const string sZ = "FadoGuFadoGuFadoGuFadoGu";
        int iAkt = 0;
        // The file must be longer than the option count plus three so that the three candidate
        // bytes can be read.
        if (arrDat.Length > bOpti.Length + 3) {
          for (; iAkt < bOpti.Length; iAkt++) bOpti[iAkt] = arrDat[iAkt] == sZ[iAkt];
          // Each of the three positions that matches sets icKandiArt to its kind 1 to 3; the last
          // match wins.
          for (byte k = 1; k <= 3; k++, iAkt++) if (arrDat[iAkt] == sZ[iAkt]) icKandiArt = k;
          // IndexOf returns -1 when no 207 is found, making the start 0, which the loop condition
          // rejects, so no path is read; otherwise every byte after the marker is appended to
          // sLetztPfad as a character.
          for (iAkt = Array.IndexOf(arrDat, (byte)207) + 1; iAkt > 0 && iAkt < arrDat.Length; iAkt++)
            sLetztPfad += Convert.ToChar(arrDat[iAkt]);
        }
      }
      Tag = String.Empty;
      // The grid is set up as 3 by 3 boxes before any puzzle is loaded.
      SUD_INIT(3, 3, 124);
      // A command-line file takes precedence over the autosave; if neither leaves a stepper, a new
      // puzzle is generated.
      if (bArgusDa) DATEI_IMPORT_3x3(sArgument[0]);
      else if (File.Exists(sProgrPfad + "FadoGu.suG")) DATEI_LESEN(sProgrPfad + "FadoGu.suG", ref board);
      if (stepper == null) GenerateNewPuzzle(true);
      ZEIG_MOOMENTO_FORM(false);
    }//Load
    /// <summary>
    /// Places the candidate input box next to cell iIndex, offset by one cell size minus 9 pixels;
    /// if its right edge at 208 pixels would reach the number buttons, it moves left by one cell
    /// width plus 190.
    /// </summary>
    private void ZEIG_MEHR_KANDI_LOESCHEN(int iIndex) {
      if (HtStrgTaste.Count > 0) bStrgTaste = true;
      gBmehr.Location = new Point(gBRahmen.Left + cellControls[0].Width + cellControls[iIndex].Left - 9, gBRahmen.Top + cellControls[0].Height + cellControls[iIndex].Top - 9);
      if (gBmehr.Left + 208 > gBNrButton.Left) gBmehr.Left -= cellControls[0].Width + 190;
      // The cell index goes into the text box's Tag, and input is limited to DigitCount
      // characters.
      moreCandidatesTextBox.Tag = iIndex; moreCandidatesTextBox.Text = String.Empty; moreCandidatesTextBox.MaxLength = DigitCount;
      gBmehr.Text = "  Zu löschende Kandidaten eingeben: "; gBmehr.Visible = true; gBmehr.BringToFront(); moreCandidatesTextBox.Focus();
      bStrgTaste = false;
    }
    /// <summary>
    /// Removes from every marked cell each candidate whose display digit occurs in the text box,
    /// recording each removal with ZM_SPEICHERN first; a blocked input ends the method, and the
    /// finally block still hides the box.
    /// </summary>
    private void btnOkmehr_Click(object sender, EventArgs e) {
      try {
        if (gBmehr.Visible) gBmehr.Visible = false;
        // The box title tells which action the OK button confirms; only the candidate-deletion
        // prompt is handled here.
        if (gBmehr.Text.Equals("  Zu löschende Kandidaten eingeben: ")) {
          board.Technik = (byte)LoesTechn.Mouseclick;
          int[] MarkIndex = fALLE_MARKIERTEN_ZELLEN(iLetzInd);
          foreach (int i in MarkIndex) {
            foreach (int Kandi in board.Zelle[i].fAlleKandidatenAusZelle()) {
              if (moreCandidatesTextBox.Text.IndexOf(Int_ToString_Anzeige(Kandi)) > -1) {
                if (EINGABE_BLOCKIERT(Kandi, i, false)) return;
                board.ZM_SPEICHERN(Kandi, -1, i, new int[0]);
                board.Zelle[i].fLoeschKandidatInZelle(Kandi, true, true);
              }
            }
            cellControls[i].AKTUELL(board.Zelle[i], bOpti[SudokuConstants.optKandiAnzeige], bBleistiftModus, icKandiArt);
          }
          // Cells still holding candidates are marked again after all removals.
          foreach (int i in MarkIndex)
            if (board.Zelle[i].KandidatAnzahl > 0) cellControls[i].MARKIERT(bOpti[SudokuConstants.optKandiAnzeige]);
        }
      }
      catch { lblStatus.Text = String.Format("Error {0}...", "BO6"); }
      finally { gBmehr.Visible = false; bSchrittBetrieb = true; this.Cursor = Cursors.Default; }
    }
    /// <summary>
    /// Clears the status, abort flags and all cell highlighting, so each action starts from a plain
    /// grid.
    /// </summary>
    private void fLAYOUT_RESET() {
      lblStatus.Text = string.Empty;
      // Refresh paints the cleared status at once, before the long work that usually follows.
      lblStatus.Refresh();
      bAbbruch = false;
      board.bAbbruch = false;
      BackupBoard.bAbbruch = false;
      if (gBmehr.Visible) gBmehr.Visible = false;
      for (int i = 0; i < cellCount; i++) {
        cellControls[i].FARBE = Color.White;
        cellControls[i].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], true);
      }
      // Number buttons without an image get the template image and white text again.
      foreach (Button Btn in gBNrButton.Controls)
        if (Btn.Image == null) {
          Btn.Image = TemplateButton.Image;
          Btn.ForeColor = Color.White;
        }
      gBNrButton.Tag = 0;
      iLetzInd = -1;
    }
    /// <summary>
    /// Lists the candidates in the given value as display digits separated by commas, using a
    /// temporary cell to read them; for example candidates 3 and 7 give "3,7".
    /// </summary>
    private string fELIM_KANDI_TOSTRING(int iKandidaten) {
      string S = String.Empty;
      ClsSudZelle ZreK = new ClsSudZelle();
      ZreK.Kandidaten = iKandidaten;
      for (int i = 1; i <= ZreK.KandidatAnzahl; i++) {
        if (i > 1) S += ',';
        S += Int_ToString_Anzeige(ZreK.KandidatNr(i));
      }
      ZreK = null;
      return S;
    }//ELIM Kandis
    /// <summary>
    /// Each tick turns the logo a quarter turn.
    /// </summary>
    private void logoTimer_Tick(object sender, EventArgs e) {
      logoBox.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
      logoBox.Refresh();
    }//90 Grad quadrat-Drehung
    /// <summary>
    /// While lblRest has text and the runtime option is on, shows the time since the start stored
    /// in clockLabel's Tag; it also cycles the colours of the wait form's marked labels.
    /// </summary>
    private void clockTimer_Tick(object sender, EventArgs e) {//moomento Animation
      if (!lblRest.Text.Equals(String.Empty)) {
        if (bOpti[SudokuConstants.optSudoLaufZeit]) {
          if (clockLabel.Tag.ToString().Length > 0) { //Laufuhr
            TimeSpan Ts = DateTime.Now.Subtract(DateTime.Parse(clockLabel.Tag.ToString()));
            string S;
            if (Ts.TotalSeconds > 0) {
              // Example: 1 h 2 min 5 s gives "02:05" and, with the hours, "01:02:05"; only whole
              // components are used, so days are not shown.
              S = Ts.Minutes.ToString("0#:") + Ts.Seconds.ToString("0#");
              if (Ts.Hours > 0) S = Ts.Hours.ToString("0#:") + S;
              clockLabel.Text = S;
            }
          }
          else clockLabel.Text = String.Empty;
        }
        else clockLabel.Text = String.Empty;
      }
      if (FrmMomento != null) {
        foreach (Control Ct in FrmMomento.Controls) { // Farbänderung MomentoLabel
          // Only controls placed at Top -1 cycle through white, peach, orange red, tomato and
          // wheat.
          if (Ct.Top == -1) { //wohldefinierter Wert
            if (Ct.ForeColor == Color.White) Ct.ForeColor = Color.PeachPuff;
            else if (Ct.ForeColor == Color.PeachPuff) Ct.ForeColor = Color.OrangeRed;
            else if (Ct.ForeColor == Color.OrangeRed) Ct.ForeColor = Color.Tomato;
            else if (Ct.ForeColor == Color.Tomato) Ct.ForeColor = Color.Wheat;
            else if (Ct.ForeColor == Color.Wheat) Ct.ForeColor = Color.White;
          }
          // The counter in logoBox's Tag rises once per control on each tick; at 30 it starts
          // again and the wait form is brought to the front.
          if (logoBox.Tag.ToString() == "") logoBox.Tag = 0;
          logoBox.Tag =Convert.ToInt32(logoBox.Tag) + 1;
          if (logoBox.Tag.ToString() == "30") {
            logoBox.Tag = 0;
            FrmMomento.BringToFront();
          }
        }
      }
    }

    /// <summary>
    /// Red text marks invalid input; the hint button's Tag and image are set from the status text,
    /// "??" for a shown tip, "&gt;&gt;" for a step ready to apply, "?" otherwise.
    /// </summary>
    private void lblStatus_TextChanged(object sender, EventArgs e) {
      if (lblStatus.Text.IndexOf("UNGÜLTIG") > -1) lblStatus.ForeColor = Color.Red;
      else lblStatus.ForeColor = Color.Navy;
      if (lblStatus.Text.IndexOf("Lösungstipp:") > -1) {
        btnLoesungsTipp.Tag = "??";
        btnLoesungsTipp.Image = hintIconDouble.Image;
        toolTip.SetToolTip(btnLoesungsTipp, "einen " + mI_LoesSchrittZeigen.Text);
      }
      else if (lblStatus.Text.IndexOf("Tipp: ") > -1) {
        btnLoesungsTipp.Tag = ">>";
        btnLoesungsTipp.Image = hintIconTriple.Image;
        toolTip.SetToolTip(btnLoesungsTipp, "den angezeigten " + mI_LoesSchritt.Text);
      }
      else {
        btnLoesungsTipp.Tag = "?";
        btnLoesungsTipp.Image = hintIconPlain.Image;
        toolTip.SetToolTip(btnLoesungsTipp, "einen " + mI_LoesTipp.Text);
      }
    }
  }//Form Class
}//ns
