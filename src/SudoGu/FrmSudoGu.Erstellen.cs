/*
 * Generates a new puzzle, grades its difficulty, applies one chosen solving technique, runs the
 * step solver and lays out the cell controls. GenerateNewPuzzle fills a grid and derives a target
 * count of empty cells from the level. It then calls DefineLevel, which repeatedly calls the
 * Remove* methods. Each of those proposes cells, and SYM_LOESCHEN_SETZEN checks uniqueness on
 * CheckBoard before clearing them on board. The shared state is board, BackupBoard, CheckBoard,
 * stepper, CsStart and bAbbruch, and bSchrittBetrieb is switched off around bulk copies and solver
 * runs.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MitaRex;
using SudoGuCls3;
using SudoGuCls4;
namespace SudoGu {
	/// <summary>
	/// Das FadoGu
	/// </summary>
    public partial class FrmSudoGu : Form {

        /// <summary>
        /// FELDINHALT_ZUORDNEN.
        /// </summary>
        private int ApplyTechnique(int iIndex, byte bLösungsTechnik) {
			// Runs one technique, selected by code, on a copy of the current solving step and
			// returns how many changes it made. The copy is written back into board only when that
			// count is positive.
			try {
                int iPos, i;
                int iZgl = 0;
                // Scratch board with the same dimensions and type, so board stays untouched when
                // the technique finds nothing.
                SudokuBoard CTEND = new SudokuBoard("Crek", rowCount, columnCount, puzzleType);
                // Uses the state before the current step; for example SchrittNr 3 reads
                // SCHRITT(2). At step 0 it falls back to SCHRITT(0).
                if (stepper.SchrittNr > 0)
                    ARRAY_SPEICHERN(stepper.SCHRITT(stepper.SchrittNr - 1), CTEND);
                else
                    ARRAY_SPEICHERN(stepper.SCHRITT(0), CTEND);
                // The pattern searches below work on candidate sets, so impossible candidates are
                // cleared first.
                CTEND.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
                i = -1;
                // Several codes share one call (71/72, 73/74, 40-42, 68/69, 86-88). A code not
                // listed here leaves iZgl at 0, so nothing is copied back.
                switch (bLösungsTechnik) {     // Index wird hart im Method angegeben
                    case 32:    // Preemptive Sets
                        iZgl = CTEND.GRID_ANALYSE(32, 0);
                        break;
                    case 56:    // Lokale Stop-Muster
                        iZgl = CTEND.GRID_ANALYSE(56, 0);
                        break;
                    case 63:    // Unverändert übernommene Kandidaten
                        iZgl = CTEND.GRID_ANALYSE(63, 0);
                        break;
                    case 3:    // Two Legals Last
                        iZgl = 0;
                        iPos = 0;
                        // Walks the priority list by increasing position until it returns -1 or a
                        // single is found. A cell is searched from when any of its row, column or
                        // block index lists has length 1.
                        do {
                            i = CTEND.fPRIORITÄTEN_LISTE(iPos++);
                            if (i > -1) {
                                if (CTEND.ALL_IX_AUS_ZEILE(i, false).Length == 1 || CTEND.ALL_IX_AUS_SPALTE(i, false).Length == 1 || CTEND.ALL_IX_AUS_BLOCK(i, false).Length == 1) {
                                    iZgl += CTEND.NACKTE_SUCHEN(i, 1, 0);
                                }
                            }
                        } while (iZgl == 0 && i > -1);
                        // When the prioritised pass found nothing, a search with -1 as start cell
                        // follows instead.
                        if (iZgl > 0)
                            break;
                        iZgl = CTEND.NACKTE_SUCHEN(-1, 1, 0);
                        break;
                    case 22:    // Naked Pair
                        // The second argument of NACKTE_SUCHEN is the set size, from 2 for pairs
                        // up to 9.
                        iZgl = CTEND.NACKTE_SUCHEN(-1, 2, 0);
                        break;
                    case 29:    // Naked Triple
                        iZgl = CTEND.NACKTE_SUCHEN(-1, 3, 0);
                        break;
                    case 43:    // Naked Quadruple
                        iZgl = CTEND.NACKTE_SUCHEN(-1, 4, 0);
                        break;
                    case 60:    // Naked Quintuple
                        iZgl = CTEND.NACKTE_SUCHEN(-1, 5, 0);
                        break;
                    case 77:    // Naked Sextuple
                        iZgl = CTEND.NACKTE_SUCHEN(-1, 6, 0);
                        break;
                    case 79:    // Naked Hepthuple
                        iZgl = CTEND.NACKTE_SUCHEN(-1, 7, 0);
                        break;
                    case 81:    // Naked Octuple
                        iZgl = CTEND.NACKTE_SUCHEN(-1, 8, 0);
                        break;
                    case 82:    // Naked Nonuple
                        iZgl = CTEND.NACKTE_SUCHEN(-1, 9, 0);
                        break;
                    case 1:    // Hidden Single
                        // VERSTECKTE_SUCHEN follows the same pattern, with set sizes 1 to 6.
                        iZgl = CTEND.VERSTECKTE_SUCHEN(-1, 1, 0, false);
                        break;
                    case 31:    // Hidden Pair
                        iZgl = CTEND.VERSTECKTE_SUCHEN(-1, 2, 0, false);
                        break;
                    case 44:    // Hidden Triple
                        iZgl = CTEND.VERSTECKTE_SUCHEN(-1, 3, 0, false);
                        break;
                    case 76:    // Hidden Quadruple
                        iZgl = CTEND.VERSTECKTE_SUCHEN(-1, 4, 0, false);
                        break;
                    case 78:    // Hidden Quintuple
                        iZgl = CTEND.VERSTECKTE_SUCHEN(-1, 5, 0, false);
                        break;
                    case 80:    // Hidden Sextuple
                        iZgl = CTEND.VERSTECKTE_SUCHEN(-1, 6, 0, false);
                        break;
                    case 4:    // Box Line Reduction (Lockout)
                        iZgl = CTEND.GRID_ANALYSE(4, 0);
                        break;
                    case 6:    // Naked Exclusion Pair
                        iZgl = CTEND.GRID_ANALYSE(6, 0);
                        break;
                    case 12:    // Hidden Exclusion Pair
                        iZgl = CTEND.GRID_ANALYSE(12, 0);
                        break;
                    case 24:    // Pointing Exclusion
                        iZgl = CTEND.GRID_ANALYSE(24, 0);
                        break;
                    case 48:    // XY (Y) WING (X-Chain)
                        iZgl = CTEND.XY_WING(0);
                        break;
                    case 49:    // XYZ-Wing (ZY-Wing)
                        iZgl = CTEND.XYZ_WING(0);
                        break;
                    case 58:    // WXYZ Wing
                        iZgl = CTEND.WXYZ_WING(0);
                        break;
                    case 54:    // W-Wing
                        iZgl = CTEND.W_WING(0);
                        break;
                    case 70:    // M-Wing
                        iZgl = CTEND.M_WING(0);
                        break;
                    case 59:    // MultiValue-X-Wing   XZ-x-Wing
                        iZgl = CTEND.MULTIVALUE_X_WING(0);
                        break;
                    case 71:    // Aligned Pair Exclusion
                    case 72:    // Aligned Pair Exclusion
                        iZgl = CTEND.AlmostPairElimination(0);
                        break;
                    case 73:    // Aligned Triple Exclusion
                    case 74:    // Aligned Triple Exclusion
                        iZgl = CTEND.AlmostTripleElimination(0);
                        break;
                    case 40:    // BUG
                    case 41:    // BUG
                    case 42:    // BUG
                        iZgl = CTEND.SolveBivalueUniversalGrave(123, 0);
                        break;
                    case 66:    // Empty Rectangle
                        iZgl = CTEND.GRID_ANALYSE(66, 0);
                        break;
                    case 108:    // Ant Mill
                        iZgl = CTEND.GRID_ANALYSE(108, 0);
                        break;
                    case 109:    // Franken-/ Mutant-Fish
                        iZgl = CTEND.FRANKEN_MUTANT_FISH(109, 0);
                        break;
                    case 110:    // Finned Franken-/ Mutant-Fish
                        iZgl = CTEND.FRANKEN_MUTANT_FISH(110, 0);
                        break;
                    case 45:    // UR 
                        iZgl = CTEND.FindUniquenessRectangle(45, 0);
                        break;
                    case 46:
                        iZgl = CTEND.FindUniquenessRectangle(46, 0);
                        break;
                    case 51:    //  (Reverse BUG)  'Type1
                        iZgl = CTEND.FindUniquenessRectangle(51, 0);
                        break;
                    case 52:    //  (Reverse BUG)  'Type3
                        iZgl = CTEND.FindUniquenessRectangle(52, 0);
                        break;
                    case 50:    //  (Reverse BUG)
                        iZgl = CTEND.FindUniquenessRectangle(50, 0);
                        break;
                    case 53:    //  (Reverse BUG)
                        iZgl = CTEND.FindUniquenessRectangle(53, 0);
                        break;
                    case 55:    // Hidden UR
                        iZgl = CTEND.FindUniquenessRectangle(55, 0);
                        break;
                    case 36:    // Aligned Reduction
                        iZgl = CTEND.FindAvoidableRectangle(123, 0);
                        break;
                    case 98:    // Sue de Coq
                        iZgl = CTEND.SolveSueDeCoq(0);
                        break;
                    case 33:    // 3-Coloring
                        iZgl = CTEND.COLORING_CHAIN(3, 0);
                        break;
                    case 62:    // 5-Coloring (Strängelänge 5  Advanced 2 Wrap-around example)
                        iZgl = CTEND.COLORING_CHAIN(5, 0);
                        break;
                    case 84:    // 7-Coloring
                        iZgl = CTEND.COLORING_CHAIN(7, 0);
                        break;
                    case 85:    // 9-Coloring
                        iZgl = CTEND.COLORING_CHAIN(9, 0);
                        break;
                    case 67:    // Turbuloides 2-Strang (Color Wrap)
                        iZgl = CTEND.COLORING(67, 0);
                        break;
                    case 68:    // Turbuloides 3-Strang (Color Wrap)
                    case 69:    // Turbuloides 3-Strang (Color Wrap)   (Two For Zahl oder Einer für (nur) eine andere Zahl)
                        iZgl = CTEND.COLORING(68, 0);
                        break;
                    case 86:    // Turbuloides 5-Strang (Color Wrap)
                    case 87:    // Turbuloides 5-Strang (Color Wrap)
                    case 88:    // Turbuloides 5-Strang (Color Wrap)
                        iZgl = CTEND.COLORING(86, 0);
                        break;
                    case 102:   // Unprätentiöse Cs   WXYZ-Wing erweitert
                        iZgl = CTEND.FindColorContradiction(0);
                        break;
                    case 34:    // Extended Rectangle 
                        iZgl = CTEND.FindStrongLinkPatterns(0);
                        break;
                    case 57:    // Finned X-Wing
                        iZgl = CTEND.FINNED_X_WING(0);
                        break;
                    case 90:    // ALS X-Chain
                        iZgl = CTEND.GRID_ANALYSE(90, 0);
                        break;
                    case 91:    // ALS 2-er
                        iZgl = CTEND.FindAlsPairs(0);
                        break;
                    case 92:    // ALS 3-er
                        iZgl = CTEND.FindThreeAlsPattern(0);
                        break;
                }
                // The copy back runs with bSchrittBetrieb off. Afterwards the flag is set to true,
                // not to its earlier value.
                if (iZgl > 0) {
                    bSchrittBetrieb = false;
                    ARRAY_SPEICHERN(CTEND, board);
                    bSchrittBetrieb = true;
                }
                return iZgl;
			} finally {
			}
		}
		/// <summary>
		/// FORMAT_ZEIT.
		/// </summary>
		string FormatZeit(TimeSpan ts) { return Math.Floor(ts.TotalSeconds).ToString("  ( 0:") + ts.Milliseconds.ToString("000'Sek. )'"); }
		/// <summary>
		/// CS_RESIZE.
		/// </summary>
		private void RESIZE() {
			// Tag "siz" is a re-entrancy guard: setting Size below can raise another resize, and
			// that nested call returns here. The guard is cleared near the end.
			if(Tag.Equals("siz"))
				return;
            if (Height < 44)
                return;
            if (DigitCount == 0)
                return;
			Tag = "siz";
			// Forces the window back to the stored width and height before measuring.
			Size = new Size(mFensterBreite, mFensterHoehe);
		    int i, iX, iBreit, ANW_links, ANW_rechts, ANW_hoch, ANW_runter;
			// The grid side is the smaller of height-215 and width-230. For example, an 800-wide,
			// 700-high window gives min(485, 570) = 485.
			int iGrdBreit = Height - 215;
			i = Width - 230;
			if (iGrdBreit > i)
                iGrdBreit = i;
			i = columnCount;
			if (rowCount > columnCount)
                i = rowCount;
			// Cell size is the grid side minus 8 px per block unit, divided by the digit count.
			// For example (485 - 3*8) / 9 = 51, using integer division.
			int iAbst = (iGrdBreit - i * 8) / DigitCount;
			pBFortSchritt.Width = 0;
			if(gBmehr.Visible) 
				gBmehr.Visible = false;
            // iX and iBreit add a 6 px gap per cell. iX is reset at each row start and iBreit
            // grows per row, so column c is offset by 3+6c and row r by 8+6r.
            iX = 3;
			iBreit = 2;
            short n;
            for (n = 0;n < cellCount; n++) {
				iX += 6;
				if(n % DigitCount == 0) {
					iX = 3;
					iBreit += 6;
				}
				// Each side whose neighbour lies in the same block grows by 2 px toward it. Cells
				// inside a block then sit closer, and block borders keep the wider gap.
				ANW_links = ANW_rechts = ANW_hoch = ANW_runter = 0;
				i = board.TabsBlock[n];
				if(n > 0 && i == board.TabsBlock[n-1])
					ANW_links = 2;
				if(n < cellCount - 1 && i == board.TabsBlock[n+1])
					ANW_rechts = 2;
				if(n >= DigitCount && i == board.TabsBlock[n-DigitCount])
					ANW_hoch = 2;
				if(n < cellCount - DigitCount && i == board.TabsBlock[n+DigitCount])
					ANW_runter = 2;
				cellControls[n].Location = new Point(n % DigitCount * iAbst + iX - ANW_links, 
					System.Math.Abs(n / DigitCount) * iAbst + iBreit - ANW_hoch);
                // The control gets the widened size for drawing and iAbst as base size, and
                // receives the cell by reference.
                cellControls[n].INIT(ref board.Zelle[n], puzzleType, iAbst + ANW_rechts + ANW_links, iAbst + ANW_hoch + ANW_runter, iAbst, bOpti[SudokuConstants.optKandiAnzeige], bOpti[SudokuConstants.optMausHoverEff], bBleistiftModus, bOptiBuchstabe, icKandiArt);
				// The last cell's position plus one cell and a 4 px margin gives the frame size.
				if(n == cellCount - 1)
					gBRahmen.Size = new Size(cellControls[n].Location.X + iAbst + 4, cellControls[n].Location.Y + iAbst + 4);
			}
			// The info strip, labels and right panel are sized from the client width and the frame
			// just computed.
			int iAnz = ClientRectangle.Width;
			gBInfos.Width = Width;
			lblRest.Width = iAnz - lblRest.Left;
			lblStatus.Width = iAnz - 4;
			clockLabel.Left = lblRest.Left + lblRest.Width - clockLabel.Width - 2;
			gBNrButton.Height = gBRahmen.Height;
			gBrechts.Height = gBRahmen.Height;
			gBrechts.Left = gBRahmen.Left + gBRahmen.Width + 49;
			gBrechts.Width = iAnz - gBrechts.Left - 40;
			logoBox.Top = gBInfos.Top - logoBox.Height;
			// Below 140 px the remaining-count text is hidden by using the background colour. The
			// clock shows only above 230 px.
			if(lblRest.Width > 140)
				lblRest.ForeColor = lblLevel.ForeColor;
			else
				lblRest.ForeColor = lblRest.BackColor;
			clockLabel.Visible = lblRest.Width > 230;
            Tag = "";
            // Restores focus to the last selected cell, if there is one.
            if(iLetzInd > -1)
                cellControls[iLetzInd].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
            Refresh();               
        }
        /// <summary>
        /// Es wird bis zum nächsten Schritt oder bis zur Lösung bzw.
        /// Abbruch durchgesucht
        /// </summary>
        private void SUD_LOG_LOESG(bool bAbbruchctXwing) {
			// Runs solving steps in a loop until a step finds nothing or the run is cancelled.
			bool bErtrag = true;
			Cursor = Cursors.WaitCursor;
            lblStatus.Text = string.Empty;
			pBFortSchritt.Width = 0;
			// The cancel flag is cleared on the form and on both boards before the loop.
			bAbbruch = false;
			board.bAbbruch	= false;
			BackupBoard.bAbbruch		= false;
			do {
				if(bAbbruchctXwing) {
                    bSchrittBetrieb = false;
                    bErtrag = board.NAECHSTER_LOESUNGSSCHRITT(false, false);
                    bSchrittBetrieb = true;
                    if(bErtrag && board.Technik >= 24)
						break;
				}
                else {
                    // Pumps messages so a UI cancel can set bAbbruch. The bar width is
                    // proportional to solved cells, for example 400 * (81-21) / 81 = 296.
                    Application.DoEvents();
                    if (bAbbruch)
                        break;
                    pBFortSchritt.Width = lblStatus.Width * (cellCount -  board.ANZAHL_UNGELOEST()) / cellCount;
                }
                bErtrag = board.NAECHSTER_LOESUNGSSCHRITT(true, false);
			} while(bErtrag && !bAbbruch);
			pBFortSchritt.Width = 0;
			Cursor = Cursors.Default;
		}
		/// <summary>
        /// CS_NEU. Erstellt das Sudoku !
		/// </summary>
		private void GenerateNewPuzzle(bool bNeuStart) {
            // The candidate display option is saved here and restored in finally, whatever happens
            // in between.
            bool bOpti0 = bOpti[SudokuConstants.optKandiAnzeige];
            Random r = new Random((int)System.DateTime.Now.Ticks);
            SudoGuSchrittweise stepperAlt, CsStartAlt; 
			try {
				Cursor = Cursors.WaitCursor;
                TECH_THREAD_ENDE();
				lblStatus.Text = "moomento..";
				logoTimer.Start();
				Text = "FadoGu © DortaVik2013";
				// The current board, stepper and CsStart are saved so a cancelled new start can
				// bring back the previous puzzle.
				ARRAY_SPEICHERN(board, BackupBoard);
				stepperAlt = stepper;  CsStartAlt = CsStart;
				stepper = new SudoGuSchrittweise(board);
				CsStart = null;
				C_INIT();
				HtStrgTaste.Clear();
				bStrgTaste = false;
				bSchrittBetrieb = false;
				lblinfo.Tag = string.Empty;
                // On a fresh start, and on the restart after a timeout, the wait form is shown and
                // the layout and labels are reset.
                if (!bNeuStart) {
                    ZEIG_MOOMENTO_FORM(true);
                    fLAYOUT_RESET();
                    fLABEL_FUELLEN();
                    clockLabel.Tag = clockLabel.Text = string.Empty;
                }
				lblStatus.Text = "moomento..";
				if(board.Level > 2)
					lblStatus.Text += " (es kann dauern...)";
				// Generation always uses these type and 3x3 block values, whatever the previous
				// puzzle used.
				puzzleType = 124;
				rowCount = 3;  columnCount = 3;
				Application.DoEvents();
                // Builds a filled grid that the removal methods then thin out.
                board.SUD_REKURSIV_NEU();
				bAbbruch = false;
				board.bAbbruch = BackupBoard.bAbbruch = false;
                int iLevelSave = board.Level;
                // Picks a random percentage of empty cells per level; Random.Next excludes its
                // upper bound. Levels outside 1-7 keep 50.
                int iMaxUngelöst = 50;
                switch (board.Level) {
                    case 1: iMaxUngelöst = r.Next(60, 66); break;
                    case 2: iMaxUngelöst = r.Next(68, 76); break;
                    case 3: iMaxUngelöst = r.Next(68, 78); break;
                    case 4: iMaxUngelöst = r.Next(70, 80); break;
                    case 5: iMaxUngelöst = r.Next(72, 80); break;
                    case 6: iMaxUngelöst = r.Next(74, 80); break;
                    case 7: iMaxUngelöst = r.Next(74, 80); break;
                }
                // Turns the percentage into a cell count; for example 75 * 81 / 100 = 60.
                iMaxUngelöst = (iMaxUngelöst * cellCount) / 100;
                DefineLevel(board.Level, iMaxUngelöst, true);
                // DefineLevel sets Level to 255 when its solving run exceeds 3 seconds. The level
                // is then restored and generation restarts from scratch.
                if (board.Level == 255) { // weiter suchn
                    board.Level = iLevelSave;
                    GenerateNewPuzzle(false);
                    return;
                }
				// CsStart was filled by DefineLevel with the recorded steps, and its technique
				// list becomes the technique counter.
				board.TechZaehler = CsStart.TECHNIK_LISTE();
                
				Cursor = Cursors.WaitCursor;
				board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
				ZEIG_TITEL_LEVEL(true);
		        SCHWIERIGKEIT_NEU(board.Level);

				// Every value still on the board becomes a given.
				for ( int n = 0;n < cellCount; n++)
					board.Zelle[n].Vorgabe = board.Zelle[n].Wert;
				board.Technik = 0;
				board.ZM_INDEX = new int[0];
				stepper = new SudoGuSchrittweise(board);
                // On cancel after a new start with an earlier puzzle, the backup board, old
                // steppers and level are restored. Otherwise the board is emptied and marked as
                // having no solution.
                if (bAbbruch) {
                    lblStatus.Text = "Abbruch...";
                    if (bNeuStart && stepperAlt != null) {
                        ARRAY_SPEICHERN(BackupBoard, board);
                        stepper = stepperAlt; CsStart = CsStartAlt;
                        board.Level = stepper.SCHRITT(0).Level;
                        ZEIG_TITEL_LEVEL(true);
                    }
                    else {
                        for (int n = 0; n < cellCount; n++) {
                            board.Zelle[n].Vorgabe = 0;
                            board.Zelle[n].Wert = 0;
                        }
                        board.MitLoesung = false;
                    }
                }
                else {
                    lblStatus.Text = "Sudoku erstellt...";
                    // The clock tag stores the creation time as a string.
                    clockLabel.Tag = System.DateTime.Now.ToString();
                }
                LADE_IN_UCS();
			} catch {    }
            finally {
                r = null;
				logoTimer.Stop();
                // The animated logo image is disposed and replaced by the window icon.
                logoBox.Image.Dispose();
                logoBox.Image = Icon.ToBitmap();
				board.Technik = 0;
				bOpti[SudokuConstants.optKandiAnzeige] = bOpti0;
				bSchrittBetrieb = true;
                ZEIG_MOOMENTO_FORM(false);
				Cursor = Cursors.Default;
			}
            // Subscribers are notified after the finally block, with board as sender.
            if (computationDone != null)
                computationDone(board, null);
        }
		/// <summary>
		/// CS_LEVEL_DEFINIEREN.
		/// </summary>
		private void DefineLevel(int iSchwGrd, int iMaxUngelöst, bool bMitSchrittSpeichern) {
            // COrg holds the board as it stood after the latest removal round, because the grading
            // run that follows fills cells in.
            SudokuBoard COrg  = new SudokuBoard("Crek", rowCount, columnCount, puzzleType);
		 
            // The same buffer goes to fSUD_MERKER, with true once before the loop and with false
            // after each rejected round.
            int[] FeldInhalt = new int[cellCount];
			// The caller's bSchrittBetrieb is saved here and restored in finally.
			bool SchrittBetrieb = bSchrittBetrieb;
			bSchrittBetrieb = false;
			try {
				int j = 0;
				int k = 0;
				int l = 0;
				ZEIG_MOOMENTO_FORM(true);
				DateTime dStart = System.DateTime.Now;
				lblinfo.Tag = string.Empty;
				ZEIG_TITEL_LEVEL(false);
				lblRest.Text = string.Empty;
				board.fSUD_MERKER(ref FeldInhalt, true);
				int m = 0;
				bool bBedingungen;
				// Each round removes more cells (for levels above 0), replays solving steps into
				// CsStart and then grades the result. Level 0 runs exactly one round, because the
				// loop condition requires iSchwGrd > 0.
				do {
					if(iSchwGrd > 0) { //das heißt Weiter... hier nicht neu...
						m++;
						if(m % 2 == 0) //es kommt Bewegung in die Sache...
							j = 0;  //...sonst würde es Ewigkeiten dauern!
                        // Each removal call runs only while fewer cells than the target are empty.
                        // Without symmetry, pairs are removed up to 30 and then single cells. With
                        // symmetry, four-cell groups go first and then pairs, and level 7 also
                        // removes single cells.
                        if (bOpti[SudokuConstants.optOhneSymmetri]) {
                            RemoveTwoFoldSymmetric(30);
                            if (iMaxUngelöst > board.ANZAHL_UNGELOEST())
                                RemoveSelfSymmetric(iMaxUngelöst); 
                        }
                        else {
                            if (iMaxUngelöst > board.ANZAHL_UNGELOEST())
                                RemoveFourFoldSymmetric(iMaxUngelöst);  
                            if (iMaxUngelöst > board.ANZAHL_UNGELOEST())
                                RemoveTwoFoldSymmetric(iMaxUngelöst);
                        }
                        if (iSchwGrd == 7 && iMaxUngelöst > board.ANZAHL_UNGELOEST())
                            RemoveSelfSymmetric(iMaxUngelöst); 
                    }
					board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
					ARRAY_SPEICHERN(board, COrg);
					// Remaining values are marked as givens so the solving run starts from this
					// state.
					if(iSchwGrd > 0) {
						for (int n = 0; n < cellCount; n++)
							board.Zelle[n].Vorgabe = board.Zelle[n].Wert;
					}
					CsStart = new SudoGuSchrittweise(this.board);
					bBedingungen = true;
					// Each successful step is recorded. The level's Technik ceiling ends the run,
					// and any Technik above 60 ends it at every level with " u. a." in the info
					// tag.
					do {
						Application.DoEvents();
						if(bAbbruch)
							break;
						bBedingungen = board.NAECHSTER_LOESUNGSSCHRITT(true, true);
						if(bAbbruch)
							break;
						if(bBedingungen) {
							CsStart.SchrittHinzufuegen(board);
							switch(iSchwGrd) {
							case 0:  /* macht nix */ break;
							case 1:  if(board.Technik >= 4 || board.ZM_INFO.IndexOf("ICFD") > 0) bBedingungen = false; break;
							case 2:  if(board.Technik >= 4 || board.ZM_INFO.IndexOf("ICFD") > 0) bBedingungen = false; break;
							case 3:  if(board.Technik >= 20) bBedingungen = false; break;
							case 4:  if(board.Technik >= 30) bBedingungen = false; break;
							case 5:  if(board.Technik >= 40) bBedingungen = false; break;
							case 6:  if(board.Technik >= 60) bBedingungen = false; break;
							case 7:  if(board.Technik >= 150) bBedingungen = false; break; // Brute Force
							}
							if(board.Technik > 60) {
								lblinfo.Tag = " u. a.";
								bBedingungen = false;
							}
							if(bBedingungen)
								board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
						}
                        // With a target set, a run longer than 3 s since dStart sets Level 255 and
                        // returns. The board is left as it stands, and finally still restores the
                        // step flag.
                        if (iMaxUngelöst > 0)
                            if (DateTime.Now.Subtract(dStart).TotalSeconds > 3) {
                                board.Level = 255;
                                return;
                            }
					} while(bBedingungen && !bAbbruch);
					j = 0;
					k = -1;
					// j is the unsolved count after the run. Unsolved cells below level 7 reject
					// the round, leaving k at -1, so the outer loop repeats.
					j = board.ANZAHL_UNGELOEST();
					if(board.ANZAHL_UNGELOEST() > 0 && iSchwGrd < 7)
                        board.fSUD_MERKER(ref FeldInhalt, false);
					else {
						//---- Erkennung der Schwierigkeit---------------
						j = 0;
						k = -1;
						if(bAbbruch)
							break;
						// SortedList keeps keys ordered, so the last key is the highest technique
						// used. The thresholds map it to j: below 4 is 2, below 20 is 3, below 30
						// is 4, below 40 is 5, below 60 is 6 and below 150 is 7.
						SortedList SL = CsStart.TECHNIK_LISTE();
						if(SL.Count > 0) {
							l = System.Convert.ToInt32(SL.GetKey(SL.Count - 1));
							if(l < 4) // 4 definiert die Grenze einfach/mittel
								j = 2;
							else if(l < 20)
								j = 3;
							else if(l < 30)
								j = 4;
							else if(l < 40)
								j = 5;
							else if(l < 60) 
								j = 6;
							else if(l < 150) 
								j = 7;
							//---- jetzt entsprechend eingeben
							if(iSchwGrd == 0)
								k = 0;
							else if(l < 4 && iSchwGrd == 1)
								k = 1;
							else if(l < 4 && iSchwGrd == 2)
								k = 2;
							else if(l < 20 && iSchwGrd == 3)
								k = 3;
							else if(l < 30 && iSchwGrd == 4)
								k = 4;
							else if(l < 40 && iSchwGrd == 5)
								k = 5;
							else if(l < 60 && iSchwGrd == 6)
								k = 6;
							else if(l < 150 && iSchwGrd == 7)
								k = 7;
							// Level 1 with only techniques below 4 would grade as 2. j is set to 1
							// so it matches k and the round is accepted.
							if(k == 1 && j == 2 && iSchwGrd == 1) // Hidden Single gegen weitersuchen
								j = 1;
							// A highest technique of 150 or more is rejected for any requested
							// level above 0.
							if(l >= 150 && iSchwGrd > 0)
								k = -1;
							// For example, requested level 4 with highest 25 gives j=4 and k=4,
							// which is accepted. Highest 15 gives j=3 but k=4, which is rejected,
							// so level 4 needs a technique from 20 to 29.
							if(j != k || k <= 0) {
								k = -1;
								board.fSUD_MERKER(ref FeldInhalt, false);
							}
						}
					}
				} while(j != k && k != iSchwGrd && iSchwGrd > 0 && !bAbbruch);
				// Undoes the grading run. Values from COrg become both values and givens again,
				// and empty cells get their candidates back.
				for(int i = 0;i < cellCount; i++) {
					board.Zelle[i].Wert = COrg.Zelle[i].Wert;
					board.Zelle[i].Vorgabe = COrg.Zelle[i].Wert;
					if(board.Zelle[i].Wert == 0)
						board.Zelle[i].Kandidaten = COrg.Zelle[i].Kandidaten;
				}
				ARRAY_SPEICHERN(board, CheckBoard);
				// CheckBoard is solved separately, and only when it reports 1 are its results
				// copied into each cell's Ergebnis.
				int iErg = CheckBoard.SUD_ITERATIV_LOESEN(3);
				if(iErg == 1)
					for(int i = 0;i < cellCount; i++)
                        board.Zelle[i].Ergebnis = CheckBoard.Zelle[i].Ergebnis;
				board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
				if(!bAbbruch) {
					// Level 0 takes the detected grade. When that is 0, because no technique was
					// listed or the highest was 150 or more, it becomes 6.
					if(iSchwGrd == 0) 
						board.Level = j;
					else
						board.Level = iSchwGrd;
					if(board.Level == 0) 
						board.Level = 6;
					SCHWIERIGKEIT_NEU(board.Level);
					fLABEL_FUELLEN();
				}
			} finally {
                // For levels above 0 the wait form is hidden by GenerateNewPuzzle, not here.
                if (iSchwGrd == 0)
                    ZEIG_MOOMENTO_FORM(false);
				Cursor = Cursors.Default;
				FeldInhalt = null;
				bSchrittBetrieb = SchrittBetrieb;
			}
        }
		/// <summary>
		/// CS_LOESCHEN_SYM4.
		/// </summary>
		private void RemoveFourFoldSymmetric(int iSollAnzUngelöst) {
			// Clears groups of four symmetric cells at random until the target count of empty
			// cells is reached or the pool runs low.
			int[] FeldInhalt;
            short n; int i, j;
			int k, l, m, o, p, q, r;
			Random z = new Random((int)System.DateTime.Now.Ticks);
			// The pool holds indices 0 to cellCount/2, which is 0 to 40 for 81 cells. i is its
			// live length.
			i = cellCount / 2 + 1;
			FeldInhalt = new int[i];
			for(n = 0; n < i; n++)
				FeldInhalt[n] = n;
			for(n = 0; n <= cellCount / 2; n++) {  // Index 0, 1, 2, 3 ....
				if(i < 2) 
					break;
				// Draws a random index from the live part of the pool.
				k = FeldInhalt[z.Next(0, i)];
				if (board.Zelle[k].Wert != 0) {
                    //  k und l  sind symmetrisch..
                    l = cellCount - 1 - k;
                    // o and p are the rows and q and r the columns of k and its point mirror l.
                    o = board.TabsZeile[k];
                    p = board.TabsZeile[l];
                    q = board.TabsSpalt[k];
                    r = board.TabsSpalt[l];
                    // When k and l share a row or column, the other two cells are transposed
                    // (column*DigitCount+row). Otherwise one cell's row is crossed with the
                    // other's column. For example k=1 and l=79 in a 9x9 grid give m=0*9+7=7 and
                    // j=8*9+1=73.
                    if(o == p || q == r){  
                        m = q * DigitCount + o;
                        j = r * DigitCount + p;
                    }else{
                        m = o * DigitCount + r;
                        j = p * DigitCount + q;
                    }
                    // The mirrored index still inside the pool gives its slot to the last entry,
                    // so it is not drawn again.
                    int iPlatz = Array.IndexOf(FeldInhalt, m < FeldInhalt.Length ? m : j, 0, i);
                    if(iPlatz > -1 && FeldInhalt[iPlatz] != k)						// i ist ja index des letzten Feldes
                        FeldInhalt[iPlatz] = FeldInhalt[--i];
                    int[] FeldIndexs = new int[4] { k, l, m, j };
                    // All four cells are cleared together or none. Once enough cells are empty,
                    // the method stops.
                    if(SYM_LOESCHEN_SETZEN(FeldIndexs) == 1) {						// diese Felder dürfen auf Null gesetzt werden
                        if(board.ANZAHL_UNGELOEST() >= iSollAnzUngelöst) {
                            break;
                        }
                    }
				}
				// Swap-with-last removal: the slot now holding the drawn index takes the last
				// entry, so the pool shrinks by one each pass.
				FeldInhalt[Array.IndexOf(FeldInhalt, k, 0, i)] = FeldInhalt[--i];
			} FeldInhalt = null;
		}
		/// <summary>
		/// CS_LOESCHEN_SYMM_2_WEG.
		/// </summary>
		private int RemoveTwoFoldSymmetric(int iSollAnzUngelöst) {
			// Uses board.Symmetrie both as pool divisor and as mode. Mode 1 mirrors within the
			// row, mode 2 mirrors through the centre, and any other value pairs a cell with
			// itself. Returns twice the number of accepted pairs.
			int[] FeldInhalt;
            int i, j, k;
            int iSym = 0;
			Random z = new Random((int)System.DateTime.Now.Ticks);
			int l = board.Symmetrie;
			// With Symmetrie 2 and 81 cells the pool is 0 to 39, so the centre cell is never
			// drawn.
			i = cellCount / l;
			FeldInhalt = new int[i];
            short n;
            for (n = 0; n < i; n++)
				FeldInhalt[n] = n;
			for(n = 0; n <= cellCount / l; n++) {
				if(i < 1) break;
				k = FeldInhalt[z.Next(0, i)];
                if(board.Zelle[k].Wert != 0) {
					switch(l) {
						case 1:
							int iSp = board.TabsSpalt[k];
							// Row mirror: for example k=20 (column 2) gives iq = 9-2-2-1 = 4, so
							// j=24, which is column 6 of the same row.
							int iq = DigitCount - iSp - iSp - 1;
							j = k + iq;
							break;
						case 2:
                            j = cellCount - 1 - k;
							break;
						default:
							j = k;
							break;
					}
                    int[] FeldIndexs = new int[2] { k, j };
                    if (SYM_LOESCHEN_SETZEN(FeldIndexs) == 1) {
						iSym += 2;
                        if (board.ANZAHL_UNGELOEST() >= iSollAnzUngelöst) 
							break;
					}
				}
				// Removes the drawn index by moving the last live entry into its slot.
				FeldInhalt[Array.IndexOf(FeldInhalt, k, 0, i)] = FeldInhalt[--i];
			} FeldInhalt = null;
            return iSym;
		}
		/// <summary>
		/// CS_LOESCHEN_SYM_X_WEG.
		/// </summary>
		private int RemoveSelfSymmetric(int iSollAnzUngelöst) {
            // Clears single cells at random from the index list returned by ALL_IX_MIT_GELOEST,
            // stopping at the target or on cancel. Returns how many cells were cleared.
            int[] FeldInhalt;
            int i, j, l;
            int iAnzSym = 0;
            Random z = new Random((int)System.DateTime.Now.Ticks);
			FeldInhalt = board.ALL_IX_MIT_GELOEST();
			i = FeldInhalt.Length;
			for(short n = 0; n < FeldInhalt.Length; n++) {
                // Pumps messages so a cancel from the UI can end the run early.
                Application.DoEvents();
                if (bAbbruch) return iAnzSym;
				l = z.Next(0, i);
				j = FeldInhalt[l];
				// Only cells whose Vorgabe is 0 are tried. Each drawn slot is then replaced by the
				// last live entry.
				if(board.Zelle[FeldInhalt[l]].Vorgabe == 0) {
                    int[] FeldIndexs = new int[1] { j };
                    if (SYM_LOESCHEN_SETZEN(FeldIndexs) == 1) {
                        iAnzSym++;
                        if (board.ANZAHL_UNGELOEST() >= iSollAnzUngelöst) 
							return iAnzSym;
					}
				}
				FeldInhalt[l] = FeldInhalt[--i];
			} FeldInhalt = null;
            return iAnzSym;
        }
		/// <summary>
        /// CS_LOESCHEN_SETZEN param: (i)
		/// iAnzLoesungen ist ein globaler Rückgabeparameter
		/// </summary>
		private short SYM_LOESCHEN_SETZEN(params int[] i) {
            // Works on the scratch board CheckBoard, so board is changed only after the uniqueness check
            // passes.
            ARRAY_SPEICHERN(board, CheckBoard);
			// For every empty cell of the copy, fSetzKandidatInZelle is called with the value of
			// each cell about to be cleared.
			for(int n = 0;n < cellCount; n++)
                if (CheckBoard.Zelle[n].Wert == 0) { // nur dann Einschränkung
                    for(int m = 0;m < i.Length; m++)
						CheckBoard.Zelle[n].fSetzKandidatInZelle(board.Zelle[i[m]].Wert);
				}
			// The candidate cells are cleared only on the copy, then candidates are recomputed and
			// the copy is solved.
			for(int n = 0;n < i.Length; n++)
                CheckBoard.Zelle[i[n]].Wert = 0;
			CheckBoard.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
			// The result is stored in the field iAnzLoesungen and also returned. Callers treat
			// exactly 1 as acceptance, and only then are the cells cleared on board.
			iAnzLoesungen = CheckBoard.SUD_ITERATIV_LOESEN(2);
			if(iAnzLoesungen == 1)
				for(int n = 0;n < i.Length; n++) {
					board.Zelle[i[n]].Wert = 0;
                    // For this puzzle type, cleared cells get one of two fixed candidate masks,
                    // chosen by whether their Ergebnis digit is even.
                    if (puzzleType == 2)
                        for (int m = 0; m < i.Length; m++)
                            if (board.Zelle[i[m]].Ergebnis % 2 == 0)
                                board.Zelle[i[m]].Kandidaten = 170;  // gerade
                            else
                                board.Zelle[i[m]].Kandidaten = 341;
				}
			return iAnzLoesungen;
		}
    }
} 
