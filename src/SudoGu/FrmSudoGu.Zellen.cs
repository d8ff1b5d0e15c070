/*
 * Handles mouse and context-menu input on the Sudoku cell labels and shows what follows from it.
 * Double-clicks and menu entries set values or remove candidates on board. Mouse-down, mouse-up
 * and the Ctrl/Shift flags build a selection that is kept in HtStrgTaste and drawn through
 * cellControls. Setting a value and removing a candidate first pass EINGABE_BLOCKIERT, each change
 * is recorded with board.ZM_SPEICHERN before the cell changes, and fERGEBNIS_ZEIGEN then reports a
 * solved board or counts solutions on the copy CheckBoard. Step buttons move the stepper over
 * board, and two screenshot routines copy the grid frame gBRahmen to the clipboard or a file.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MitaRex;
using SudoGuCls3;
using SudoGuCls4;

namespace SudoGu
{
    public partial class FrmSudoGu : Form
    {
        /// <summary>
        /// Double-click sets a value from one of two sources. The first is the cell's only
        /// candidate, when candidates are shown. The second is the first number button without an
        /// Image, but only when the cell's FARBE is WhiteSmoke. The button source is checked later
        /// and overrides the candidate when it matches Ergebnis.
        /// </summary>
        private void Frm_GeDOUBLECLICKED(object sender, System.EventArgs e)
        {

            Label frmL = sender as Label;
            if (frmL == null) return;

            // Zero means nothing to set; if neither source applies it stays 0 and the handler
            // changes nothing.
            int iFarbigeDoppelzelleWert = 0;
            // Takes the TabIndex of the chosen number button as the digit. It stays 0 when every
            // button has an Image, which then fails the 1..DigitCount test below.
            int iNrMemory = 0;

            //   Max-Kandidat ist zu setzende Kandidatnummer  
            if (board.Zelle[frmL.TabIndex].KandidatAnzahl == 1 && bOpti[SudokuConstants.optKandiAnzeige])
                iFarbigeDoppelzelleWert = board.Zelle[frmL.TabIndex].KandidatNr(1);

            //   Button-Nr ist zu setzende Kandidatnummer
            if (cellControls[frmL.TabIndex].FARBE == Color.WhiteSmoke)
            {
                // Controls order decides which button wins; the loop stops at the first one whose
                // Image is null.
                foreach (Button btnL in gBNrButton.Controls)
                {
                    if (btnL.Image == null)
                    {
                        iNrMemory = btnL.TabIndex;

                        break;
                    }
                }
                // If the button digit differs from Ergebnis, only the error is counted, and a
                // value already taken from a single candidate is kept. Example: single candidate
                // 4, button 7, Ergebnis 4 counts one error and still sets 4.
                if (iNrMemory >= 1 && iNrMemory <= DigitCount)
                {
                    if (board.Zelle[frmL.TabIndex].Ergebnis == iNrMemory)
                        iFarbigeDoppelzelleWert = iNrMemory;
                    else
                    {
                        iFehlerAnz++;
                        lblStatus.Text = "   Eingabe UNGÜLTIG...";
                    }
                }
            }
            // From here on the value is applied the same way as a context-menu "setzen": block
            // check, save, assign, result check.
            if (iFarbigeDoppelzelleWert > 0)
            {
                // With bWertSetzen true, a value that differs from a known solution is refused;
                // the cell turns red and nothing is saved.
                if (EINGABE_BLOCKIERT(iFarbigeDoppelzelleWert, frmL.TabIndex, true))
                    return;
                board.Technik = (byte)LoesTechn.Mouseclick;

                //  Speichern vor der Änderung
                board.ZM_SPEICHERN(-1, iFarbigeDoppelzelleWert, frmL.TabIndex);

                // The value is assigned only after ZM_SPEICHERN has stored the state before the
                // change.
                board.Zelle[frmL.TabIndex].Wert = iFarbigeDoppelzelleWert;
                fERGEBNIS_ZEIGEN();

            }
            return;

        }

        /// <summary>
        /// Mouse-down on a cell does nothing while FrmMomento is open. The right button opens the
        /// context menu when no modifier is held. A left click with Shift marks a rectangle from
        /// the last cell. A left click with Ctrl toggles the cell in HtStrgTaste. A plain left
        /// click drops a pending Ctrl selection. The clicked cell then becomes iLetzInd, the start
        /// point for the next Shift-click and for the drag check in mouse-up.
        /// </summary>
        private void Frm_GeMOUSEDOWN(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            if (FrmMomento != null) return;

            Label frmL = sender as Label;

            // Clears the abort flags on the form and on both boards, so an abort set earlier does
            // not carry into the action that starts with this click.
            bAbbruch = false;
            board.bAbbruch = false;
            BackupBoard.bAbbruch = false;

            // Clicking a cell that is neither marked nor focused, without Ctrl, resets colours and
            // empties HtStrgTaste through fUCS_ZURUECKSETZEN.
            if (!cellControls[frmL.TabIndex].bMarkiert && !cellControls[frmL.TabIndex].bFokus && !bStrgTaste)
            {
                lblStatus.Text = string.Empty;
                board.Technik = (byte)LoesTechn.Mouseclick;
                fUCS_ZURUECKSETZEN();
            }

            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Right:

                    if (!bStrgTaste && !bShiftTaste)
                        KONTEXT_DEF(frmL.TabIndex);

                    break;

                case System.Windows.Forms.MouseButtons.Left:

                    if (bShiftTaste)
                    {
                        // iLetzInd is -1 before the first click, and fMARKIERE_BEREICH ignores a
                        // start index of -1.
                        if (iLetzInd != frmL.TabIndex)
                            fMARKIERE_BEREICH(iLetzInd, frmL.TabIndex);
                    }
                    else
                    {
                        if (bStrgTaste)
                        {
                            // A PaleTurquoise FARBE counts as already selected, so a second
                            // Ctrl-click removes the cell from HtStrgTaste and redraws it
                            // normally.
                            if (cellControls[frmL.TabIndex].FARBE == Color.PaleTurquoise)
                            {
                                HtStrgTaste.Remove(frmL.TabIndex);
                                //Zelleninhalt ist sowie so sichtbar
                                cellControls[frmL.TabIndex].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], board.Technik < 150);
                            }
                            else
                            {
                                //  PaleTurquoise
                                HtStrgTaste[frmL.TabIndex] = frmL.TabIndex;
                                // The previously clicked cell joins the Ctrl selection, so a plain
                                // click followed by Ctrl-clicks keeps that first cell selected.
                                if (iLetzInd != -1)
                                {
                                    HtStrgTaste[iLetzInd] = iLetzInd;
                                    cellControls[iLetzInd].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
                                }

                                //***                     21.07.13  markierter Laufbutton
                                if (cellControls[frmL.TabIndex].BackColor != Color.WhiteSmoke)
                                    cellControls[frmL.TabIndex].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
                            }
                        }
                        else
                        {
                            // A plain left click with cells still in HtStrgTaste redraws every
                            // cell normally and ends Ctrl mode.
                            if (HtStrgTaste.Count > 0)
                            {
                                for (int i = 0; i < cellCount; i++) cellControls[i].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], board.Technik < 150);
                                HtStrgTaste.Clear();
                                bStrgTaste = false;
                            }
                        }

                    }
                    break;

                case System.Windows.Forms.MouseButtons.Middle:
                    break;

            }

            // In Ctrl mode the branches above handle focus; otherwise the clicked cell is always
            // focused.
            if (!bStrgTaste)
                cellControls[frmL.TabIndex].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);

            // Stored for Shift ranges and for mouse-up, which measures its coordinates from this
            // cell.
            iLetzInd = frmL.TabIndex;

        }

        /// <summary>
        /// Mouse-up ends a drag selection. The left-button event arrives at the label where the
        /// press began, so e.X/e.Y are relative to that cell. Adding its Left/Top gives a point in
        /// the cells' shared coordinate space, and the loop looks for the cell that contains that
        /// point. Example: start cell Left 100, e.X 75 gives x 175, which lies strictly inside a
        /// cell with Left 150 and Width 40.
        /// </summary>
        private void Frm_GeMOUSEUP(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            Label frmL = sender as Label;
            // Only the left button closes the panel: the right button's mouse-up can come after
            // the menu click that opened it.
            if (gBmehr.Visible && e.Button == System.Windows.Forms.MouseButtons.Left) gBmehr.Visible = false;

            //  MOUSE gedrückt und sichtbarer Fokus
            if (e.Button == System.Windows.Forms.MouseButtons.Left && iLetzInd > -1)
            {

                // Starts at -1 so that the first pass of the do-while tests index 0. If no cell
                // contains the point, i2 ends at cellCount and nothing is marked.
                int i2 = -1;

                do
                {
                    i2 += 1;
                    //   Leider geht dieser Mousebutton auch, wenn McMaus ausserhalb des Formulars
                    //   losgelassen wird, daher die etwas eigenwillige Endesuche
                } while (i2 < cellCount && (e.X + cellControls[iLetzInd].Left <= cellControls[i2].Left ||
                       e.X + cellControls[iLetzInd].Left >= cellControls[i2].Left + cellControls[i2].Width ||
                       e.Y + cellControls[iLetzInd].Top <= cellControls[i2].Top ||
                       e.Y + cellControls[iLetzInd].Top >= cellControls[i2].Top + cellControls[i2].Height));

                //  walte Hasard, dass bei Tastatureingaben die erste Suchzelle genommen wird
                if (iLetzInd != i2 && i2 < cellCount)
                    fMARKIERE_BEREICH(iLetzInd, i2);

            }
            return;
        }

        /// <summary>
        /// Empties the Ctrl selection and redraws only the cells that carry a colour code or a
        /// non-White FARBE, leaving plain cells untouched.
        /// </summary>
        private void fUCS_ZURUECKSETZEN()
        {

            HtStrgTaste.Clear();
            bStrgTaste = false;
            // schwarze Zahlen  
            for (short i = 0; i < cellCount; i++)
                if (board.Zelle[i].FCfarbe != 0 || cellControls[i].FARBE != Color.White)
                    cellControls[i].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], board.Technik < 150);
            return;
        }

        /// <summary>
        /// Wraps sFrage into the question "Wollen Sie ...?". Texts containing "spei", such as
        /// "speichern", get a Cancel button as well; the first button is the default.
        /// </summary>
        private DialogResult fMESSAGEBOX(string sFrage)
        {
            MessageBoxButtons iFrageArt = MessageBoxButtons.YesNo;
            if (sFrage.IndexOf("spei") > -1) iFrageArt = MessageBoxButtons.YesNoCancel;
            return MessageBox.Show(this, "\nWollen Sie " + sFrage + '?' + "\n\n", "FadoGu V1.4 [C#-2010/13]", iFrageArt,
                 MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Marks every cell in the rectangle spanned by two cell indices, using TabsZeile and
        /// TabsSpalt as the row and column of each index. Cells are added to HtStrgTaste and
        /// focused, without clearing an earlier selection. Equal indices, a start below 0 or an end
        /// at or beyond cellCount do nothing.
        /// </summary>
        private void fMARKIERE_BEREICH(int iStartIndex, int iEndeIndex)
        {

            if (iStartIndex != iEndeIndex && iStartIndex > -1 && iEndeIndex < cellCount)
            {

                Int32 iErster;
                Int32 iLetzter;

                // iErster takes the smaller index and iLetzter the larger one.
                if (iStartIndex > iEndeIndex)
                {
                    iErster = iEndeIndex;
                    iLetzter = iStartIndex;
                }
                else
                {
                    iErster = iStartIndex;
                    iLetzter = iEndeIndex;
                }

                Int32 iZu;
                Int32 iSp1 = board.TabsSpalt[iErster];
                Int32 iSp2 = board.TabsSpalt[iLetzter];

                // When the lower index lies in an upper row but further right, both corners are
                // moved by the column difference. Example for indices running row by row in a 9x9
                // grid: 5 (row 0, col 5) and 20 (row 2, col 2) give iZu 3, so iErster 2 (top-left)
                // and iLetzter 23 (bottom-right).
                if (board.TabsZeile[iErster] < board.TabsZeile[iLetzter] && iSp1 > iSp2)
                {
                    iZu = iSp1 - iSp2;
                    iErster -= iZu;
                    iLetzter += iZu;
                }

                // Scans every index between the corners and keeps only those inside both the row
                // bounds and the column bounds.
                for (Int32 i = iErster; i <= iLetzter; i++)
                {

                    if (board.TabsZeile[i] >= board.TabsZeile[iErster] && board.TabsSpalt[i] >= board.TabsSpalt[iErster] &&
                        board.TabsZeile[i] <= board.TabsZeile[iLetzter] && board.TabsSpalt[i] <= board.TabsSpalt[iLetzter])
                    {

                        HtStrgTaste[i] = i;
                        //  Zelleninhalt ist sowie so sichtbar
                        cellControls[i].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
                    }
                }
            }
        }

        /// <summary>
        /// Only acts when optBlockEingabe is on, and then only for a cell whose solution is known.
        /// It returns true when a number other than the solution is set (bWertSetzen true) or when
        /// the solution's own candidate is removed (false). In those cases it also counts an error,
        /// shows the invalid-input status and turns the cell red. In every other case it returns
        /// false.
        /// </summary>
        private bool EINGABE_BLOCKIERT(int iNr, int iIndex, bool bWertSetzen)
        {

            if (bOpti[SudokuConstants.optBlockEingabe])
            {

                // The solution is computed once, on the copy CheckBoard, and is only stored when exactly
                // one solution exists; otherwise Ergebnis stays unset and no input is blocked.
                if (!board.MitLoesung)
                {
                    //   kompletten Sud vorher noch nicht analysiert
                    ARRAY_SPEICHERN(board, CheckBoard);
                    // The returned count is compared with 1 below; only a unique result is copied
                    // back.
                    int iLoesAnz = CheckBoard.SUD_ITERATIV_LOESEN(3);
                    if (iLoesAnz == 1)
                    {
                        for (int i = 0; i < cellCount; i++)
                            board.Zelle[i].Ergebnis = CheckBoard.Zelle[i].Ergebnis;
                        // Because the flag is set only on a unique solution, a board with 0 or
                        // several solutions is solved again on every call.
                        board.MitLoesung = true;
                    }
                }

                // Verhindert "falsch Loesung
                if (board.Zelle[iIndex].Ergebnis > 0)
                {
                    //   Wertsetzung eigene Zahl // bekannte Loestabellenzahl NICHT setzen
                    if ((iNr != board.Zelle[iIndex].Ergebnis && bWertSetzen != false) ||
                        (iNr == board.Zelle[iIndex].Ergebnis && !bWertSetzen))
                    {
                        lblStatus.Text = "   Eingabe UNGÜLTIG...";
                        cellControls[iIndex].BackColor = System.Drawing.Color.Red;
                        iFehlerAnz++;
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Context-menu click. The item text chooses the action: a "Meh" prefix hands off to
        /// ZEIG_MEHR_KANDI_LOESCHEN; otherwise the first character gives the digit and the words
        /// "setzen" or " löschen" pick the action. The finally block empties the menu on every
        /// path, including the early returns, so the next opening starts with no items.
        /// </summary>
        private void CL_ContMenuItem_Click(object sender, System.EventArgs e)
        {

            try
            {

                Int32 iZiffer;

                MenuItem frmM = sender as MenuItem;
                // Setting and deleting a value use only iMarkiert[0]; candidate deletion loops
                // over all entries.
                int[] iMarkiert = fALLE_MARKIERTEN_ZELLEN(ContMenu.SourceControl.TabIndex);

                //   Wert löschen, oder eine Sonderfunktion
                string sVorZeichen = frmM.Text.Substring(0, 3);

                if (sVorZeichen.Equals("Meh"))
                {
                    ZEIG_MEHR_KANDI_LOESCHEN(ContMenu.SourceControl.TabIndex);
                    return;
                }

                else
                {

                    //  Für jede gefundene markierte Zelle die Aktion ausführen       
                    sVorZeichen = frmM.Text.Substring(0, 1);
                    // Digits 1 to 9 map to themselves, letters map through their character code,
                    // and any other first character gives 0.
                    switch (Convert.ToChar(sVorZeichen))
                    {
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            iZiffer = Convert.ToInt32(sVorZeichen);
                            break;
                        case 'A':
                        case 'B':
                        case 'C':
                        case 'D':
                        case 'E':
                        case 'F':
                        case 'G':
                        case 'H':
                        case 'I':
                        case 'J':
                            // 'A' has code 65, so 65 - 55 = 10, minus mOptiBuchstabe. With
                            // mOptiBuchstabe 0, 'A' becomes 10 and 'J' becomes 19; with 1, 'A'
                            // becomes 9.
                            iZiffer = Convert.ToChar(sVorZeichen) - 55 - mOptiBuchstabe;
                            break;
                        default:
                            iZiffer = 0;
                            break;
                    }

                    board.Technik = (byte)LoesTechn.Mouseclick;

                    //   Wert setzen
                    if (frmM.Text.IndexOf("setzen") > 0)
                    {

                        if (EINGABE_BLOCKIERT(iZiffer, iMarkiert[0], true))
                            return;
                        //  Speichern vor der Änderung
                        board.ZM_SPEICHERN(-1, iZiffer, iMarkiert[0]);
                        board.Zelle[iMarkiert[0]].Wert = iZiffer;

                        LADE_IN_UCS();
                        cellControls[iMarkiert[0]].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);

                        // Later Shift selections start from the cell that was just set.
                        iLetzInd = iMarkiert[0];

                    }
                    else
                    {
                        // Wert löschen
                        if (frmM.Text.IndexOf(" löschen") > 0)
                        {

                            // A menu with exactly two entries (the entry and its separator) is
                            // taken to mean the cell holds a value, so the value is deleted.
                            if (ContMenu.MenuItems.Count == 2)
                            {
                                // nur ein Menüeintrag ist der "Löschen"

                                board.ZM_SPEICHERN(iZiffer, -1, iMarkiert[0]);

                                // ZM_SPEICHERN receives the digit in its first slot here and -1 in
                                // the second, the reverse of the set case.
                                fWERT_LOESCHEN(iMarkiert[0], 0);

                                LADE_IN_UCS();

                                // Focus goes to the cell stored in iLetzInd, not necessarily to
                                // iMarkiert[0].
                                cellControls[iLetzInd].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
                            }
                            else
                            {

                                // Kandidat löschen
                                foreach (Int32 i in iMarkiert)
                                {

                                    // A refused cell ends the whole handler: cells handled earlier
                                    // in the loop stay changed, and fERGEBNIS_ZEIGEN is skipped.
                                    if (EINGABE_BLOCKIERT(iZiffer, i, false))
                                        return;

                                    //  Speichern vor der Änderung
                                    board.ZM_SPEICHERN(iZiffer, -1, i);

                                    board.Zelle[i].fLoeschKandidatInZelle(iZiffer, true, false);

                                    // If this digit's number button has no Image, the cell's FARBE
                                    // goes back to White after the candidate is removed.
                                    foreach (Button conT in gBNrButton.Controls)
                                    {

                                        if (conT.Text.Equals(Int_ToString_Anzeige(iZiffer)) && conT.Image == null)
                                        {
                                            cellControls[i].FARBE = (System.Drawing.Color.White);
                                            break;

                                        }
                                    }

                                    cellControls[i].AKTUELL(board.Zelle[i], bOpti[SudokuConstants.optKandiAnzeige],
                                                         bBleistiftModus, icKandiArt);

                                }

                                // After all removals, only cells that still hold candidates are
                                // focused again.
                                foreach (Int32 i in iMarkiert)
                                    if (board.Zelle[i].KandidatAnzahl > 0)
                                        cellControls[i].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
                            }
                        }
                    }
                    // Runs after any set or delete, and also when no action word matched.
                    fERGEBNIS_ZEIGEN();
                }
            }
            finally
            {
                ContMenu.MenuItems.Clear();
            }

            return;
        }

        /// <summary>
        /// SUD_ERGEBNIS_TESTEN returning 0 means solved; the status then adds the tip and error
        /// counts, for example "Sudoku gelöst...   Lösungstipps: 2x". A positive result is reported
        /// only when optFalschEingab is on. The value 5000 colours every cell with the yellow code
        /// and counts an error; any other positive value runs the solution-count check. Returns
        /// true only when solved.
        /// </summary>
        private bool fERGEBNIS_ZEIGEN()
        {

            int iAnz = 0;
            iAnz = board.SUD_ERGEBNIS_TESTEN();
            if (iAnz > 0)
            {

                // The else belongs to the inner if (iAnz == 5000), so with optFalschEingab off an
                // unsolved board reports nothing.
                if (bOpti[SudokuConstants.optFalschEingab])
                    if (iAnz == 5000)
                    {
                        for (int i = 0; i < cellCount; i++)
                        {
                            if (board.Zelle[i].FCfarbe == SudokuConstants.cfYELLOW)
                                cellControls[i].FARBE = System.Drawing.Color.Yellow;
                        }
                        lblStatus.Text = " DoppelFehler! ...So nicht lösbar...";
                        iFehlerAnz++;
                    }
                    else
                        fFEHLER_HINWEIS();
            }
            else
            {
                lblStatus.Text = "Sudoku gelöst...";
                if (iTippAnz > 0) lblStatus.Text += String.Format("   Lösungstipps: {0}x", iTippAnz);
                if (iFehlerAnz > 0) lblStatus.Text += String.Format("   Fehler: {0}x", iFehlerAnz);
            }
            return (iAnz == 0);
        }

        /// <summary>
        /// Refreshes the step, count and title labels and resets the tip and error counters that
        /// fERGEBNIS_ZEIGEN appends when the puzzle is solved.
        /// </summary>
        private void fLABEL_FUELLEN()
        {

            //***  Schrittzustand und StandAnz zeigen
            fSCHRITT_U_STAND_ZEIGEN();

            ZEIG_TITEL_LEVEL(true);

            iTippAnz = 0;
            iFehlerAnz = 0;
        }

        /// <summary>
        /// Runs only with the Default cursor, because ZEIG_SCHRITT_VZ shows WaitCursor while it
        /// works. The button's Tag picks the tip mode, and other Tag values do nothing.
        /// </summary>
        private void btnLoesungsTipp_Click(System.Object sender, System.EventArgs e)
        {

            //   enable = false bei Cursor = WaitCursor
            if (this.Cursor == Cursors.Default)
            {
                switch (btnLoesungsTipp.Tag.ToString())
                {
                    case "?":
                        fLOESUNG_TIPP_SCHRITT(false, true);
                        break;
                    case "??":
                        fLOESUNG_TIPP_SCHRITT(false, false);
                        break;
                    case ">>":
                        fLOESUNG_TIPP_SCHRITT(true, false);
                        break;

                }
            }

            return;
        }

        private void btnSchrittZurück_Click(object sender, EventArgs e)
        {
            ZEIG_SCHRITT_VZ(false);
        }

        private void btnSchrittVor_Click(System.Object sender, System.EventArgs e)
        {
            ZEIG_SCHRITT_VZ(true);
        }

        /// <summary>
        /// Moves the stepper one step forward or back over board, using the WaitCursor as a busy
        /// marker. bSchrittBetrieb stays false until LADE_IN_UCS has redrawn the cells. A step that
        /// reports an error, while ZM_INDEX has entries, triggers the solution-count check.
        /// </summary>
        private void ZEIG_SCHRITT_VZ(bool bVor)
        {
            //   enable = false bei Cursor = WaitCursor
            if (this.Cursor == Cursors.Default)
            {

                this.Cursor = Cursors.WaitCursor;
                bSchrittBetrieb = false;
                bool bMitFehler = false;

                fLAYOUT_RESET();

                //  Vermeidung von btnAbbruch_Click wg Keyhandling
                btnAbbruch.Focus();

                if (bVor)
                {
                    // With no step left, a tip is shown instead. This early return restores the
                    // cursor but leaves bSchrittBetrieb false and skips the bStrgTaste reset at
                    // the end.
                    if (stepper.bKeinSchrittMehrDa)
                    {
                        this.Cursor = Cursors.Default;
                        lblStatus.Text = "Tipp: ";
                        mI_LoesSchrittZeigen_Click(mI_LoesTipp, null);
                        return;
                    }
                    bMitFehler = stepper.SchrittVorwaerts(ref board);
                }
                else
                    bMitFehler = stepper.SchrittRueckwaerts(ref board);

                LADE_IN_UCS();

                bSchrittBetrieb = true;

                //   Aktuellen Lösungsschritt setzen
                if (bMitFehler && board.ZM_INDEX.Length > 0)
                    fFEHLER_HINWEIS();

                this.Cursor = Cursors.Default;
            }
            bStrgTaste = false;

        }

        /// <summary>
        /// Appends the reason why the board is invalid to the status and returns true when the
        /// board has no solution or several. The count is stored in the field iAnzLoesungen. The
        /// separator is chosen before an old "UNGÜLTIG" text is cleared. Example: status "
        /// Eingabe UNGÜLTIG..." with 0 solutions becomes " - ...Sudoku UNGÜLTIG, OHNE Lösung!".
        /// With exactly one solution nothing is appended.
        /// </summary>
        private bool fFEHLER_HINWEIS()
        {

            bool bFehler = false;

            string sTrennzeichen = String.Empty;
            if (lblStatus.Text.Length > 0)
                sTrennzeichen = " - ";
            sTrennzeichen = String.Concat(sTrennzeichen, "...Sudoku UNGÜLTIG", ',', ' ');

            if (lblStatus.Text.IndexOf("UNGÜLTIG") > -1) lblStatus.Text = string.Empty;

            //   Sud-Array für Checks sichern
            ARRAY_SPEICHERN(board, CheckBoard);
            // The board is copied to CheckBoard first so the solver does not change the shown board; 0
            // solutions and more than 1 both count as errors.
            iAnzLoesungen = CheckBoard.SUD_ITERATIV_LOESEN(3);

            if (iAnzLoesungen == 0)
            {
                lblStatus.Text += sTrennzeichen + "OHNE Lösung!";
                bFehler = true;
            }
            if (iAnzLoesungen > 1)
            {
                lblStatus.Text += sTrennzeichen + "mit mehreren Lösungen!";
                bFehler = true;
            }
            return bFehler;
        }

        /// <summary>
        /// Sends Alt+Print Screen, which places an image of the active window on the clipboard, and
        /// crops the gBRahmen area from it. The crop is saved to sProgrPfad as JPEG, which empties
        /// the clipboard, or it is put back on the clipboard. On any exception the error is shown
        /// and both image menu items are disabled.
        /// </summary>
        private void SCREENSHOT_DRUCKTASTE(bool bMitSpeichern)
        {

            this.Refresh();

            PictureBox pBL = new PictureBox();
            pBL.BackgroundImage = new Bitmap(gBRahmen.Width, gBRahmen.Height);
            Graphics g1 = Graphics.FromImage(pBL.BackgroundImage);

            int Rx;
            Rectangle destinationRectangle;
            if (this.WindowState != FormWindowState.Maximized)
            {
                // Rx is the width of one side border. Example: Size.Width 816 and ClientSize.Width
                // 800 give 8; Size.Height 839 and ClientSize.Height 800 give 39 - 8 = 31 from the
                // window top to the client area.
                Rx = (this.Size.Width - this.ClientSize.Width) / 2;
                destinationRectangle = new Rectangle(gBRahmen.Left + Rx - 20,
                                                     (this.Size.Height - this.ClientSize.Height) - Rx +                  //  normaler Kopf
                                                     gBRahmen.Top + gBRahmen.Font.Height / 2 - 20,
                                                     gBRahmen.Width + 20, gBRahmen.Height - gBRahmen.Font.Height / 2 + 20);
            }
            else
            {
                Rx = (this.Size.Width - this.ClientSize.Width) / 2;
                destinationRectangle = new Rectangle(gBRahmen.Left - 20,
                                                    (this.Size.Height - this.ClientSize.Height) - Rx +
                                                     gBRahmen.Top + 1 - 20,
                                                     gBRahmen.Width + 20, gBRahmen.Height - gBRahmen.Font.Height / 2 + 20);

            }

            // Despite the names, this is the target area in the new bitmap and
            // destinationRectangle is the area cut from the captured image, matching the
            // DrawImage(image, destRect, srcRect, unit) order.
            Rectangle sourceRectangle = new Rectangle(0, 0, gBRahmen.Width, gBRahmen.Height);

            this.Refresh();
            try
            {

                // ACHTUNG:   Der untere Bildversuch funktioniert ohne Admin-Rechte nicht
                System.Windows.Forms.SendKeys.SendWait("%({PRTSC})");
                // Reads the clipboard's "Bitmap" format that the key press just filled.
                g1.DrawImage((Bitmap)Clipboard.GetDataObject().GetData("Bitmap"), sourceRectangle, destinationRectangle, GraphicsUnit.Pixel);

                if (bMitSpeichern)
                {
                    pBL.BackgroundImage.Save(sProgrPfad + "FadoGu.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                    System.Windows.Forms.Clipboard.SetDataObject("", false);
                }
                else
                    Clipboard.SetDataObject(pBL.BackgroundImage, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message + "\n(Zugriff verweigert)",
                                "FadoGu V1.4 [C#-2010/13]", MessageBoxButtons.OK, MessageBoxIcon.Error);
                mI_Dbildkopie.Enabled = false;
                mI_Dbildspeichern.Enabled = false;

            }
            finally
            {
                pBL = null;
                g1.Dispose();
            }
        }
        /// <summary>
        /// Same crop as SCREENSHOT_DRUCKTASTE, but the image comes from CaptureScreen, so
        /// window-relative offsets are moved to screen coordinates first. The saving, clipboard and
        /// error handling are the same as in SCREENSHOT_DRUCKTASTE.
        /// </summary>
        private void SCREENSHOT(bool bMitSpeichern)
        {

            this.Refresh();

            PictureBox pBL = new PictureBox();
            pBL.BackgroundImage = new Bitmap(gBRahmen.Width, gBRahmen.Height);
            Graphics g1 = Graphics.FromImage(pBL.BackgroundImage);

            int Rx;
            Rectangle destinationRectangle;
            if (this.WindowState != FormWindowState.Maximized)
            {
                Rx = (this.Size.Width - this.ClientSize.Width) / 2;
                destinationRectangle = new Rectangle(gBRahmen.Left + Rx - 20,
                                                     (this.Size.Height - this.ClientSize.Height) - Rx +                  //  normaler Kopf
                                                     gBRahmen.Top + gBRahmen.Font.Height / 2 - 20,
                                                     gBRahmen.Width + 20, gBRahmen.Height - gBRahmen.Font.Height / 2 + 20);
            }
            else
            {
                Rx = (this.Size.Width - this.ClientSize.Width) / 2;
                destinationRectangle = new Rectangle(gBRahmen.Left - 20,
                                                    (this.Size.Height - this.ClientSize.Height) - Rx +
                                                     gBRahmen.Top + 1 - 20,
                                                     gBRahmen.Width + 20, gBRahmen.Height - gBRahmen.Font.Height / 2 + 20);

            }

            Rectangle sourceRectangle = new Rectangle(0, 0, gBRahmen.Width, gBRahmen.Height);

            this.Refresh();
            try
            {
                PictureBox bmp2 = new PictureBox();
                // Pending messages are processed, such as repaints after Refresh, before the
                // screen is captured.
                Application.DoEvents();
                bmp2.Image = CaptureScreen();
                // CaptureScreen yields a screen image, so the client area's screen position, less the
                // frame counted above, is added to reach screen coordinates.
                destinationRectangle.Y = destinationRectangle.Y + this.PointToScreen(Point.Empty).Y - (this.Size.Height - this.ClientSize.Height - Rx);
                // Example: window at screen (200, 100), Rx 8, frame height 39. PointToScreen gives
                // (208, 131), so X gains 208 - 8 = 200 and Y gains 131 - 31 = 100, the window's
                // own screen position.
                destinationRectangle.X = destinationRectangle.X + this.PointToScreen(Point.Empty).X - Rx;
                g1.DrawImage(bmp2.Image, sourceRectangle, destinationRectangle, GraphicsUnit.Pixel);
                bmp2 = null;

                if (bMitSpeichern)
                {
                    pBL.BackgroundImage.Save(sProgrPfad + "FadoGu.jpg", System.Drawing.Imaging.ImageFormat.Png);
                    System.Windows.Forms.Clipboard.SetDataObject("", false);
                }
                else
                    Clipboard.SetDataObject(pBL.BackgroundImage, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message + "\n(Zugriff verweigert)",
                                "FadoGu V1.4 [C#-2010/13]", MessageBoxButtons.OK, MessageBoxIcon.Error);
                mI_Dbildkopie.Enabled = false;
                mI_Dbildspeichern.Enabled = false;

            }
            finally
            {
                pBL = null;
                g1.Dispose();
            }
        }
        /// <summary>
        /// Maps a cell's FCfarbe code to its display colour; a code not listed leaves FARBE
        /// unchanged.
        /// </summary>
        private void IN_FARBE(int iIndex)
        {

            switch (board.Zelle[iIndex].FCfarbe)
            {
                case SudokuConstants.cfWEISS: cellControls[iIndex].FARBE = System.Drawing.Color.White;
                    break;
                case SudokuConstants.cfPALETURQUOISE: cellControls[iIndex].FARBE = System.Drawing.Color.PaleTurquoise;
                    break;
                case SudokuConstants.cfMOCCASSIN: cellControls[iIndex].FARBE = System.Drawing.Color.Moccasin;
                    break;
                case SudokuConstants.cfSILVER: cellControls[iIndex].FARBE = System.Drawing.Color.Silver;
                    break;
                case SudokuConstants.cfGOLD: cellControls[iIndex].FARBE = System.Drawing.Color.Gold;
                    break;
                case SudokuConstants.ColorKhaki: cellControls[iIndex].FARBE = System.Drawing.Color.Khaki;
                    break;
                case SudokuConstants.cfNAVAJOWHITE: cellControls[iIndex].FARBE = System.Drawing.Color.NavajoWhite;
                    break;
                case SudokuConstants.cfTAN: cellControls[iIndex].FARBE = System.Drawing.Color.Tan;
                    break;
                case SudokuConstants.cfPINK: cellControls[iIndex].FARBE = System.Drawing.Color.Pink;
                    break;
                case SudokuConstants.cfLIGHTGREEN: cellControls[iIndex].FARBE = System.Drawing.Color.LightGreen;
                    break;
                case SudokuConstants.cfDEEPSKYBLUE: cellControls[iIndex].FARBE = System.Drawing.Color.DeepSkyBlue;
                    break;
                case SudokuConstants.cfSPRINGGREEN: cellControls[iIndex].FARBE = System.Drawing.Color.SpringGreen;
                    break;
                case SudokuConstants.cfTOMATO: cellControls[iIndex].FARBE = System.Drawing.Color.Tomato;
                    break;
                case SudokuConstants.cfLIGHTPINK: cellControls[iIndex].FARBE = System.Drawing.Color.LightPink;
                    break;
                case SudokuConstants.cfWHEAT: cellControls[iIndex].FARBE = System.Drawing.Color.Wheat;
                    break;
                case SudokuConstants.cfSALMON: cellControls[iIndex].FARBE = System.Drawing.Color.Salmon;
                    break;
                case SudokuConstants.cfPERU: cellControls[iIndex].FARBE = System.Drawing.Color.Peru;
                    break;
                case SudokuConstants.cfYELLOW: cellControls[iIndex].FARBE = System.Drawing.Color.Yellow;
                    break;
            }
        }
        /// <summary>
        /// Adds colour on top of what the cells already show; cells not listed in ZM_INDEX keep
        /// their current FARBE.
        /// </summary>
        public void fZEIG_INDEX_FARBIG()
        {
            int iIndex = -1;

            // Only the first ZM_ANZAHL entries of ZM_INDEX are coloured; -1 marks an unused
            // entry. Cells with colour 0 or 1 get Moccasin instead of their own colour.
            for (int i = 0; i < board.ZM_ANZAHL && i < board.ZM_INDEX.Length; i++)
            {
                iIndex = board.ZM_INDEX[i];
                if (iIndex > -1)
                    if (board.Zelle[iIndex].FCfarbe != 0 && board.Zelle[iIndex].FCfarbe != 1)
                        IN_FARBE(iIndex);
                    else
                        cellControls[iIndex].FARBE = System.Drawing.Color.Moccasin;
            }
        }

        /// <summary>
        /// Paints candidate iKandidat blue in each ZM_INDEX cell that holds it and has one of seven
        /// listed colour codes. Cells whose candidate is already blue are not repainted. Unlike
        /// fZEIG_INDEX_FARBIG, the loop runs over the whole ZM_INDEX array without looking at
        /// ZM_ANZAHL.
        /// </summary>
        private void fKANDI_BLAU_ZEIGEN(int iKandidat)
        {

            for (int i = 0, j = 0; i < board.ZM_INDEX.Length; i++)
            {
                j = board.ZM_INDEX[i];
                if (j > -1 && board.Zelle[j].fIstKandidatInZelle(iKandidat))
                    if (board.Zelle[j].FCfarbe == 5 || board.Zelle[j].FCfarbe == 3 ||
                        board.Zelle[j].FCfarbe == 8 || board.Zelle[j].FCfarbe == 9 ||
                        board.Zelle[j].FCfarbe == 13 || board.Zelle[j].FCfarbe == 10 || board.Zelle[j].FCfarbe == 4)
                        if (cellControls[j].KANDIDAT_FARBE(iKandidat) != Color.Blue)
                            cellControls[j].KANDIDAT_FARBIG(iKandidat, Color.Blue);
            }
        }
    }
}
