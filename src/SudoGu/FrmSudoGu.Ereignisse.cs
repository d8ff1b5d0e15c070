/*
 * Event handlers and helpers for the Sudoku form, all working on the shared board and on iLetzInd,
 * the index of the focused cell (-1 when no cell has focus). Key handlers move that index, enter
 * or strike out digits on board and redraw the matching cell controls. Digit buttons built by
 * NR_BTN_DEF highlight cells and also translate typed keys, because each button's TabIndex holds
 * its digit. C_INIT creates the boards and subscribes ClsGeAEndert to each cell of board, so in
 * step mode a change clears peer candidates and records a step. Berech_Sud_Tech runs on the thread
 * started by TECH_THREAD_START and rates a copy of the puzzle, posting the resulting level back
 * through BeginInvoke.
 */
#region **************** NAMENSRAUM ****************

using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using SudoGuCls4;

#endregion

namespace SudoGu
{
    public partial class FrmSudoGu:Form
    {
#region **************** MEINE METODEN ****************

#region **************** FrmSudoGu - METHODEN *********

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that runs the message
        /// loop.
        /// </summary>
        [STAThread]
		static void Main(string[] args)
		{
            // The arguments go into static fields before the form is constructed; with no
            // arguments, bArgusDa and sArgument keep their defaults.
            if(args.Length > 0)
            {
                bArgusDa  = true;
                sArgument = args;
            }
            Application.Run(new FrmSudoGu());
		}

/// <summary>
/// Rebuilds one button per digit 1..DigitCount below the template and pairs buttons, copying the
/// template's look; Frm_KeyUp matches typed keys against the Text and uses the TabIndex as the
/// digit.
/// </summary>
private void NR_BTN_DEF()
{
    // Clearing removes every button, so the template and pairsButton are added back first and keep their
    // place ahead of the digit buttons; the old digit buttons are disposed.
    for (int i = gBNrButton.Controls.Count - 1; i >= 0; i--)
        if (gBNrButton.Controls[i] != TemplateButton && gBNrButton.Controls[i] != pairsButton) gBNrButton.Controls[i].Dispose();
    gBNrButton.Controls.Clear();
    gBNrButton.Controls.Add(TemplateButton);
    gBNrButton.Controls.Add(pairsButton);
    Button     neuBt;
    for (int i = 1; i <= DigitCount; i++)
    {
        neuBt           = new Button();
        // Buttons are stacked 33 pixels apart, for example digit 1 at y=78 and digit 9 at y=342.
        neuBt.Location  = new Point(6, i * 33 + 45);
        neuBt.Cursor    = Cursors.Default;
        neuBt.Size      = TemplateButton.Size;
        neuBt.Font      = TemplateButton.Font;
        neuBt.BackColor = TemplateButton.BackColor;
        neuBt.ForeColor = TemplateButton.ForeColor;
        neuBt.FlatStyle = TemplateButton.FlatStyle;
        // TabIndex is read as the candidate number by BtnNr_Click and Frm_KeyUp, so it must stay
        // equal to i.
        neuBt.TabIndex  = i;
        neuBt.Tag       = "Btn1";
        neuBt.Image     = TemplateButton.Image;
        // With letter display on (mOptiBuchstabe 9), digit 1 is labelled "A".
        neuBt.Text      = this.Int_ToString_Anzeige(i);
        toolTip.SetToolTip(neuBt, string.Format("zeigt alle möglichen '{0}'-Kandidaten", this.Int_ToString_Anzeige(i)));
        neuBt.Click    += new System.EventHandler(this.BtnNr_Click);
        gBNrButton.Controls.Add(neuBt);
    }
}

#endregion

#region **************** FrmSudoGu - EREIGNISSE *******

/// <summary>
/// Handles key presses for the form and also for the wait window FrmMomento, which forwards its
/// KeyDown here.
/// </summary>
private void Frm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
{
    if (e.KeyCode == Keys.Escape)
    {
        // The first Escape only closes the extra panel; only a second Escape, with the panel
        // hidden, aborts running work.
        if (gBmehr.Visible) gBmehr.Visible = false;
        else
        {
            lblStatus.Text = "Abbruch";
            bAbbruch     = true;
            board.bAbbruch   = true;
            BackupBoard.bAbbruch  = true;
            if (CheckBoard != null) CheckBoard.bAbbruch = true;
            // Aborts the rating thread as well, so a running difficulty calculation stops.
            this.TECH_THREAD_ENDE();
        }
    }

    // Keys from the wait window stop after the Escape handling, so they neither set modifier flags
    // nor quit the program.
    if (sender == FrmMomento) return;
    // Any key closes an open context menu by emptying it, and that key does nothing else.
    if (this.ContMenu.MenuItems.Count > 0) this.ContMenu.MenuItems.Clear();
    else
    {
        // The flags stay set until the matching KeyUp clears them.
        if (e.KeyCode == Keys.ControlKey && bStrgTaste == false)  bStrgTaste  = true;
        if (e.KeyCode == Keys.ShiftKey && bShiftTaste == false) bShiftTaste = true;
        if (e.KeyCode == Keys.F10)
        {
            bAbbruch     = true;
            board.bAbbruch   = true;
            BackupBoard.bAbbruch  = true;
            Application.Exit();
        }
    }
}

/// <summary>
/// The main keyboard dispatcher runs on key release: cell jumps, toggles, clipboard menu calls,
/// digit entry, striking out candidates, and Tab and arrow navigation.
/// </summary>
private void Frm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
{
    // iii holds the jump target; -1 means that no jump key was pressed.
    int iii = -1;
    e.Handled = true;
    if (e.KeyCode == Keys.Enter && gBmehr.Visible) btnOkmehr_Click(sender, e);
    if (e.KeyCode == Keys.Home)     iii = 0;
    // M jumps to the middle cell: with 81 cells, 81 / 2 = 40, the centre of a 9x9 grid.
    if (e.KeyCode == Keys.M)        iii = cellCount / 2;
    if (e.KeyCode == Keys.End)      iii = cellCount - 1;
    if (iii != -1)
    {
        fUCS_ZURUECKSETZEN();
        iLetzInd = iii;
        cellControls[iLetzInd].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
    }

    if (e.KeyCode == Keys.ControlKey && bStrgTaste == true)  bStrgTaste  = false;
    if (e.KeyCode == Keys.ShiftKey && bShiftTaste == true) bShiftTaste = false;
    if (e.KeyCode  == Keys.F2 && e.Modifiers == Keys.None) GenerateNewPuzzle(true);
    if ((e.KeyCode == Keys.F7 && e.Modifiers == Keys.None) || 
        (e.KeyCode == Keys.Back && !gBmehr.Visible))       ZEIG_SCHRITT_VZ(false);
    if (e.KeyCode  == Keys.F8)                           ZEIG_SCHRITT_VZ(true);
    // F12 flips candidate display and reloads every cell control so the change shows at once.
    if (e.KeyCode  == Keys.F12) { bOpti[SudokuConstants.optKandiAnzeige] = !bOpti[SudokuConstants.optKandiAnzeige];  LADE_IN_UCS(); }
    // Ctrl+B toggles letter display; an offset of 9 makes Int_ToString_Anzeige show 1 as 10, which
    // is "A", so the layout and the buttons, whose texts change, are rebuilt.
    if (e.KeyCode  == Keys.B && e.Modifiers == Keys.Control) 
    {
        bOptiBuchstabe = !bOptiBuchstabe;
        if(bOptiBuchstabe) mOptiBuchstabe = 9;
        else               mOptiBuchstabe = 0; 
        fLAYOUT_RESET();
        // Refresh paints the status text immediately, because RESIZE runs on this thread before
        // any further painting.
        lblStatus.Text = "moomento..";
        lblStatus.Refresh();
        RESIZE();
        NR_BTN_DEF();
        lblStatus.Text = string.Empty;
    }
    if (e.KeyCode == Keys.E && e.Modifiers == Keys.Control)                      mI_DerstellenAusVorg_Click(sender, null);
    if (e.KeyCode == Keys.Insert && (e.Modifiers == Keys.Shift || 
        e.Modifiers == Keys.ShiftKey))                                           mI_DEinfuegen_Click(sender, null);
    if (e.KeyCode == Keys.Insert && (e.Modifiers == Keys.Control ||
       e.Modifiers == Keys.ControlKey))                                          mI_DKopieren_Click(sender, null);
    // Tab is handled here only when a cell is marked as focused but its control does not own
    // keyboard focus; Alt+Tab is left alone.
    if (e.KeyCode == Keys.Tab && e.Modifiers != Keys.Alt &&
        iLetzInd > -1 && !cellControls[iLetzInd].Focused &&
        cellControls[iLetzInd].bFokus)
    {
        cellControls[iLetzInd].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], board.Technik < 150);
        // Confirming at the last cell sets the index to -1, so the increment below lands on cell
        // 0; Shift+Tab there steps back without asking, and a declined Tab keeps the cell.
        if (iLetzInd == cellCount - 1 && e.Modifiers != Keys.Shift &&
            this.fMESSAGEBOX("zurück zur ERSTEN Sudoku-Zelle") == DialogResult.Yes) iLetzInd = -1;
        if (iLetzInd < cellCount - 1 || e.Modifiers == Keys.Shift)
        {
            // Shift steps back one cell, for example from 5 to 4; otherwise the index moves
            // forward by one.
            if (e.Modifiers == Keys.Shift &&
                iLetzInd > 0)                       iLetzInd--;
            else                                    iLetzInd++;
        }
        cellControls[iLetzInd].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
    }

    if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None && iLetzInd > -1 &&
        cellControls[iLetzInd].bFokus && board.Zelle[iLetzInd].Wert > 0)
    {
        // Tasteneingabe (151) marks a manual edit; cells are redrawn with the Technik < 150 flag
        // false after this.
        board.Technik = (byte)MitaRex.LoesTechn.Tasteneingabe;
        // The old value is passed first and -1 second; the digit-entry path below passes the
        // arguments the other way round (-1, then the new value).
        board.ZM_SPEICHERN(board.Zelle[iLetzInd].Wert, -1, iLetzInd);
        // fWERT_LOESCHEN puts the old value back as a candidate in the empty peer cells and sets
        // the cell to 0.
        this.fWERT_LOESCHEN(iLetzInd, 0);
        LADE_IN_UCS();
        cellControls[iLetzInd].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
    }

    if (iLetzInd > -1 && !gBmehr.Visible)
    {
        iTastNr              = 0;
        // Key names are reduced to one character: "D5" gives "5", "NumPad5" gives its character at
        // index 6, "5", a single letter such as "A" stays, and any other name such as "F2" becomes
        // empty.
        string sssTaste      = e.KeyCode.ToString();
        if (sssTaste.Length == 2 && sssTaste.IndexOf("D") > -1)  sssTaste = sssTaste[1].ToString();
        else
        if (sssTaste.IndexOf("NumPad") > -1)                     sssTaste = sssTaste[6].ToString();
        else
        if (e.KeyCode.ToString().Length != 1)                    sssTaste = string.Empty;
        if (sssTaste.Length       == 1)
        {
            // Matching button text means that with letters on, key "A" finds the button with
            // TabIndex 1, so iTastNr becomes 1.
            foreach (Button bt in gBNrButton.Controls)
            {
                if (bt.Text.Equals(sssTaste))
                {
                    iTastNr = bt.TabIndex;
                    break;
                }
            }
            if (iTastNr != 0)
            {
                board.Technik       = (byte)MitaRex.LoesTechn.Tasteneingabe;
                // The Shift-selected cells, or only the focused cell when nothing is selected.
                int[] iOK       = this.fALLE_MARKIERTEN_ZELLEN(iLetzInd);
                // Ctrl+digit toggles a candidate: it is removed from every marked cell that holds
                // it, or added back only when a single cell is marked and that cell still has
                // candidates.
                if (e.Modifiers == Keys.Control)
                {
                    foreach (int iii2 in iOK)
                    {
                        if (board.Zelle[iii2].fIstKandidatInZelle(iTastNr))
                        {
                            // A blocked removal leaves the handler at once; cells handled earlier
                            // in the loop keep their change.
                            if (EINGABE_BLOCKIERT(iTastNr, iii2, false))  return;
                            board.ZM_SPEICHERN(iTastNr, -1, iii2);
                            board.Zelle[iii2].fLoeschKandidatInZelle(iTastNr, true, false);
                        }
                        else
                        if (iOK.Length == 1 && board.Zelle[iii2].KandidatAnzahl > 0)
                            board.Zelle[iii2].fSetzKandidatInZelle(iTastNr);
                        cellControls[iii2].AKTUELL(board.Zelle[iii2], bOpti[SudokuConstants.optKandiAnzeige], this.bBleistiftModus, icKandiArt);
                    }
                    // Cells left with more than one candidate get the focus marking again.
                    foreach (int iii2 in iOK) if (board.Zelle[iii2].KandidatAnzahl > 1) cellControls[iii2].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
                }
                else
                {
                    // A plain digit is placed only when one cell is marked and the digit is still
                    // a candidate there; otherwise nothing is written.
                    if (iOK.Length == 1 && board.Zelle[iLetzInd].fIstKandidatInZelle(iTastNr))
                    {
                        // The placement is recorded after the block check, so a blocked entry
                        // leaves no record.
                        if (EINGABE_BLOCKIERT(iTastNr, iLetzInd, true))  return;
                        board.ZM_SPEICHERN(-1, iTastNr, iLetzInd);
                        board.Zelle[iLetzInd].Wert = iTastNr;
                    }
                }
                if (iLetzInd > -1) cellControls[iLetzInd].AKTUELL(board.Zelle[iLetzInd], bOpti[SudokuConstants.optKandiAnzeige], this.bBleistiftModus, icKandiArt);
                // Results are shown when the board has no stored solution, or when it has one and
                // lblRest is visible.
                if (board.MitLoesung == false || (board.MitLoesung && lblRest.Visible)) this.fERGEBNIS_ZEIGEN();
                if (iLetzInd > -1) cellControls[iLetzInd].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
            }
        }
    }

    // A copy is taken because the arrow branch overwrites iLetzInd.
    int iLetzIndRek = iLetzInd;
    if (iLetzIndRek > -1 && e != null && cellControls[iLetzIndRek].bFokus)
    {
        int iBeweg      = -1;
        // Moves stay inside the row: with DigitCount 9, Left from cell 9 is blocked since 9 % 9 ==
        // 0, and Right from 17 is blocked since 17 % 9 == 8.
        if (e.KeyCode == Keys.Left  && iLetzIndRek % DigitCount > 0)              iBeweg = iLetzIndRek - 1;
        else
        if (e.KeyCode == Keys.Right && iLetzIndRek % DigitCount < DigitCount-1)   iBeweg = iLetzIndRek + 1;
        else
        if (e.KeyCode == Keys.Up    && iLetzIndRek-DigitCount >= 0)               iBeweg = iLetzIndRek - DigitCount;
        else
        if (e.KeyCode == Keys.Down  && iLetzIndRek+DigitCount <= cellCount - 1)   iBeweg = iLetzIndRek + DigitCount;
        if (iBeweg != -1)
        {
            // Shift+arrow extends the selection; HtStrgTaste is keyed by index, so a cell visited
            // twice is stored once, and the marks stay drawn.
            if (bShiftTaste)
            {
                HtStrgTaste[iLetzIndRek] = iLetzIndRek;
                HtStrgTaste[iBeweg]      = iBeweg;
                iLetzInd                 = iBeweg;
            }
            else
            {
                // A plain arrow first clears any tip highlighting, then unmarks and empties the
                // selection, then unmarks the old cell.
                if (lblStatus.Text.IndexOf("Tip") > -1)
                    for (int itip = 0; itip < cellCount; itip++)
                             cellControls[itip].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], board.Technik < 150);
                if (HtStrgTaste.Count > 0)
                {
                    int iRueck = -1;
                    foreach (DictionaryEntry item in HtStrgTaste)
                    {
                        iRueck = Convert.ToInt32(item.Value);
                        cellControls[iRueck].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], board.Technik < 150);
                    }
                    HtStrgTaste.Clear();
                    bStrgTaste = false;
                }
                cellControls[iLetzIndRek].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], board.Technik < 150);
            }
            cellControls[iBeweg].FOKUS(bOpti[SudokuConstants.optKandiAnzeige]);
            iLetzInd  = iBeweg;
        }
    }
}

/// <summary>
/// Draws the row and column labels around the grid frame gBRahmen straight onto the form; nothing
/// is drawn while Tag is "siz" or while the frame is hidden.
/// </summary>
private void Frm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
{
    if(Tag.Equals("siz")) return;
    if (!gBRahmen.Visible) return;
    // ii is the height of one row; half of it, iiret, pulls each label back toward the middle of
    // its cell.
    int ii    = gBRahmen.Height / DigitCount;
    int iiret = ii / 2;
    float yy   = 112  - iiret;
    float xx   = 14   - iiret;
    System.Drawing.Font Schrift1    = new Font(lblinfo.Font.Name, 12);
    System.Drawing.SolidBrush Pinsel= new SolidBrush(lblinfo.ForeColor); 
    Graphics       Leinwand         = this.CreateGraphics();
    string sss      = string.Empty;
    int    add      = 0;
    // Rows get a letter on the left (Int_ToString(ifo + 9), so row 1 is "A") and a right-aligned
    // number on the right; columns get a plain number along the top at y=1.
    for (int ifo = 1; ifo <= DigitCount; ifo++)
    {
        sss         = ifo.ToString(" #");
        iiret       = ii * ifo;
        add         = 0;
        // The label for row 9, "I" (18 + 55 = 73), is drawn 4 pixels further right.
        if (ifo == 9) add = 4;
            Leinwand.DrawString(Int_ToString(ifo + 9), Schrift1, Pinsel, 100 + add, xx + iiret);
		    Leinwand.DrawString(sss,                   Schrift1, Pinsel, 115+gBRahmen.Width, xx + iiret);
		    Leinwand.DrawString(ifo.ToString(),        Schrift1, Pinsel, yy  + iiret, 1);
    }
    // Font, brush and graphics are created on every paint and disposed here.
    Schrift1.Dispose();
    Pinsel.Dispose();
    Leinwand.Dispose();
}

/// <summary>
/// The layout is redone only when height or width really changed; the frame is hidden during
/// RESIZE, so Frm_Paint skips its labels until the new layout is finished.
/// </summary>
private void Frm_SizeChanged(object sender, System.EventArgs e)
{
    if(Tag.Equals("siz")) return;
    if (mFensterHoehe != this.Height || mFensterBreite != this.Width)
    {
        mFensterHoehe       = this.Height;
        mFensterBreite      = this.Width;
        gBRahmen.Visible    = false;        
        RESIZE();
        gBRahmen.Visible    = true;
    }
}

#endregion

#region **************** FrmSudoGu - PROGRAMMSPEZIF *******

/// <summary>
/// Replaces board and CheckBoard with empty boards of the current size and type, keeping the old
/// board's level.
/// </summary>
private void C_INIT()
{
    int bylev      = 0;
    if (board != null)
    {
        // A level above 7 is carried over as 2, for example 8 becomes 2.
        if (board.Level > 7) board.Level = 2;
        bylev      = board.Level;
    }
    board          = new MitaRex.SudokuBoard("C",  rowCount, columnCount, puzzleType);
    CheckBoard     = new MitaRex.SudokuBoard("Crek",rowCount, columnCount, puzzleType);
    // Only board "C" is wired to ClsGeAEndert here; the CheckBoard copy ("Crek") gets no handler.
    for (int ii = 0; ii < cellCount; ii++)
    board.Zelle[ii].GeAEndert += new EventHandler(ClsGeAEndert);
    board.Titel    = string.Empty;
    // On the first call there is no old board, so bylev stays 0 and the new board keeps its own
    // default level.
    if (bylev      > 0) board.Level = bylev;
}

/// <summary>
/// Handles GeAEndert from a cell. For cells named "C" in step mode, when the board has no duplicate
/// values, the cell's value is struck from its peers, the step is added to stepper and the display
/// is refreshed. For cells named "CT", only the candidates on RatingBoard are updated.
/// </summary>
private void ClsGeAEndert(Object sender, System.EventArgs e)
{
     ZendaRix.ClsSudZelle cZelle = sender as ZendaRix.ClsSudZelle;
    // bSchrittBetrieb is false while fWERT_LOESCHEN restores candidates, so events raised then
    // fall through both branches and are ignored.
    if(bSchrittBetrieb && cZelle.Name.Equals("C"))
    {
        if(!board.SUD_DOPPLER_TESTEN())
        {
            int iTec       = board.Technik;
            // The value is removed from its peers' candidates and the step is recorded, whatever
            // count that removal returns.
            if(board.LOESCHE_UNMOEGL_KANDIDATEN(cZelle.Index) >= 0)
            {
                stepper.SchrittHinzufuegen(board);
                lblStatus.Text    = string.Empty;
                fSCHRITT_U_STAND_ZEIGEN();
                // Only a real value, not a cleared cell, refreshes the peer cells and the digit
                // highlight.
                if(cZelle.Wert != 0)
                {
                    foreach (int iIxInCeII in board.fALL_IX_FUER_ZELLE(cZelle.Index))
                    {
                        cellControls[iIxInCeII].AKTUELL(board.Zelle[iIxInCeII], bOpti[SudokuConstants.optKandiAnzeige], this.bBleistiftModus, this.icKandiArt);
                        cellControls[iIxInCeII].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], board.Technik < 150);
                    }
                    // The first black button is the digit BtnNr_Click last highlighted; its image
                    // is put back so the repeated click highlights again instead of taking the "-"
                    // clearing path, and the highlight matches the new candidates.
                    foreach (Button btn in gBNrButton.Controls)
                    if (btn.ForeColor == System.Drawing.Color.Black) 
                    {
                        btn.Image     = this.TemplateButton.Image;
                        this.BtnNr_Click(btn, e);
                        break;
                    }
                }
            }
        }
    }
    else if (cZelle.Name.Equals("CT")) RatingBoard.LOESCHE_UNMOEGL_KANDIDATEN(cZelle.Index);
}

/// <summary>
/// Wait window, created once and reused. Hiding it disposes it and drops the reference, so the
/// next show builds a new window.
/// </summary>
private void ZEIG_MOOMENTO_FORM(bool bSichtbar)
{
    if (bSichtbar)
    {
        if (FrmMomento == null)
        {
            FrmMomento                 = new Form();
            FrmMomento.FormBorderStyle = FormBorderStyle.FixedSingle;
            FrmMomento.StartPosition   = FormStartPosition.CenterScreen;
            FrmMomento.Text            = "FadoGu © Beispiel2013";
            FrmMomento.BackColor       = BackColor;
            FrmMomento.ControlBox      = false;
            FrmMomento.Icon            = this.Icon;
            FrmMomento.Size            = new Size(300, 100);
            FrmMomento.Cursor          = Cursors.WaitCursor;
            FrmMomento.ShowInTaskbar   = false;
            // Escape in the wait window reaches Frm_KeyDown and aborts the running work.
            FrmMomento.KeyDown        += new System.Windows.Forms.KeyEventHandler(this.Frm_KeyDown);
            Label      lblMom          = new Label();
            FrmMomento.Controls.Add(lblMom);
            lblMom.Location            = new Point( 40, -1);
            lblMom.BackColor           = BackColor;
            lblMom.ForeColor           = System.Drawing.Color.White;
            lblMom.Size                = new Size(230, 70);
            lblMom.Font                = new Font(lblinfo.Font.Name, 20);
            lblMom.TextAlign           = ContentAlignment.MiddleCenter;
            lblMom.Text                = "moomento..";
            PictureBox pxBMom          = new PictureBox();
            pxBMom.Location            = new Point(5, 20);
            pxBMom.Size                = logoBox.Size;
            pxBMom.Image               = this.Icon.ToBitmap();
            FrmMomento.Controls.Add(pxBMom);
            // The window is shown modeless, and the Refresh calls paint the label and logo at
            // once.
            FrmMomento.BringToFront();
            FrmMomento.Show();
            lblMom.Refresh();
            pxBMom.Refresh();
        }
        else FrmMomento.BringToFront();
    }
    else
    {
        if (FrmMomento != null)
        {
             FrmMomento.Visible = false;
             FrmMomento.Dispose();
             FrmMomento = null;
        }
        // Hiding also replaces the logoBox image with a fresh bitmap of the icon, disposing the
        // old one first; this runs even when no wait window was open.
        logoBox.Image.Dispose();
        logoBox.Image      = this.Icon.ToBitmap();
    }
}

/// <summary>
/// Puts the old value back as a candidate in every empty cell that shares a row, column, block or
/// colour block with the cell, then sets the new value and rebuilds all impossible candidates.
/// </summary>
private void fWERT_LOESCHEN(int iIndex, int iNeuerWert)
{
    // Step mode is off while candidates are restored, so ClsGeAEndert records no step for those
    // changes.
    bSchrittBetrieb = false;
     int iletzWert        = board.Zelle[iIndex].Wert;
    foreach (int im in board.fALL_IX_FUER_ZELLE(iIndex))
        if (board.Zelle[im].Wert == 0)
            board.Zelle[im].fSetzKandidatInZelle(iletzWert);
    // Step mode is on again before the new value is set, so a change event raised by that
    // assignment is handled as a step; a delete passes 0 as the new value.
    bSchrittBetrieb     = true;
    board.Zelle[iIndex].Wert= iNeuerWert;
    board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
}

/// <summary>
/// Returns the Shift-selected indices in hashtable order, or an array holding only the given index;
/// the selection itself is kept, and only the Ctrl flag is reset.
/// </summary>
private int[] fALLE_MARKIERTEN_ZELLEN(int iEinzelIndex)
{
    int[] iiok = { iEinzelIndex };
    int ioo    = 0;
    if (HtStrgTaste.Count > 0)
    {
        iiok   = new int[HtStrgTaste.Count];
        foreach (DictionaryEntry item in HtStrgTaste) iiok[ioo++] = Convert.ToInt32(item.Value);
                        bStrgTaste = false;
    }
    return iiok;
}

/// <summary>
/// Values up to 9 stay digits and larger ones become letters by ASCII code: 10 + 55 = 65 gives "A",
/// 16 gives "G".
/// </summary>
private string Int_ToString(int iIntWert)
{
    if(iIntWert > 9) return Convert.ToChar(iIntWert + 55).ToString(); 
    else             return iIntWert.ToString();
}
/// <summary>
/// Same conversion after adding the display offset; with offset 9, 1 shows as "A" and 9 as "I", and
/// with offset 0 digits stay unchanged.
/// </summary>
private string Int_ToString_Anzeige(int iIntWert)
{
    iIntWert = iIntWert + mOptiBuchstabe;
    if(iIntWert > 9) return Convert.ToChar(iIntWert + 55).ToString();
    else             return iIntWert.ToString();
}

/// <summary>
/// Writes one letter byte, 0 as "A" and 1 as "B"; any exception from the conversion or the write is
/// swallowed, so for example a negative value writes nothing.
/// </summary>
private void fSCHREIB_BUCHSTABE(int iIntWert, ref Stream strIO)
{
    try
    {
        strIO.WriteByte(Convert.ToByte(Convert.ToChar(iIntWert + 65)));
    }
    catch
    {
    }
}

/// <summary>
/// Opens a new file dialog in sLetztPfad and keeps it in DlgDatei, where the chosen file name stays
/// after it closes; type 2 loads suG files, type 3 imports text or Sudoku files, and other numbers
/// keep the dialog's default title and filter.
/// </summary>
private bool DATEI_DIALOG(int iTypNr)
{
    DlgDatei = new System.Windows.Forms.OpenFileDialog();
    DlgDatei.CheckFileExists = true;
    DlgDatei.InitialDirectory = sLetztPfad;
    switch (iTypNr)
    {
        case 2: DlgDatei.Title        = "Lade FadoGu-Datei:";
                DlgDatei.Filter       = "suG-Dateien (*" + "." + "suG" + ")|" + "*" + "." + "suG";
                break;
        case 3: DlgDatei.Title        = "Importiere 3x3-Sudoku-Datei:";
                DlgDatei.Filter       = "Text-Dateien (*" + "." + "txt" + ")|" + 
                                        "*" + "." + "txt" + "|" +
                                        "Sudoku-Dateien (*.ss;*.sdx;*.sdk)|*.ss;*.sdx;*.sdk|Alle Dateien (*.*)|*.*";
                DlgDatei.FilterIndex  = 1;
                break;
    }
    
    if (DlgDatei.ShowDialog() == DialogResult.OK)  return true;
    else                                           return false;
}

/// <summary>
/// Fills the context menu for one cell. A filled cell that is not a given gets a single delete
/// entry and returns before the shared handler loop, which is why that entry gets its handler
/// directly. An empty cell gets "setzen" entries and, where allowed, "löschen" entries.
/// </summary>
private void KONTEXT_DEF(int iIndex)
{
    int[] aA;
    ZendaRix.ClsSudZelle c   = new ZendaRix.ClsSudZelle();
    try
    {
        string sMenuSep        = '-'.ToString();
        bStrgTaste             = false;
        bShiftTaste            = false;
        this.ContMenu.MenuItems.Clear();
        if (board.Zelle[iIndex].Wert != 0)
        {
            if (board.Zelle[iIndex].Vorgabe == 0)
            {
                this.ContMenu.MenuItems.Add(Int_ToString_Anzeige(board.Zelle[iIndex].Wert) + ' ' + ' ' + " löschen",
                     new System.EventHandler(this.CL_ContMenuItem_Click));
                this.ContMenu.MenuItems.Add(sMenuSep);
            }
            return;
        }

        if (bOpti[SudokuConstants.optKandiAnzeige])
             aA                = board.Zelle[iIndex].fAlleKandidatenAusZelle();
        else aA                = c.fAlleKandidatenAusZelle();
        if (HtStrgTaste.Count  > 1)
        {
            // With several cells selected, c collects the union of their candidates, for example
            // {2,5} and {5,7} give {2,5,7}; no "setzen" entries are added in this case.
            c.Kandidaten       = 0;
            foreach (DictionaryEntry item in HtStrgTaste)
            {
                int ii         = Convert.ToInt32(item.Value);
                for (int i = 1; i <= board.Zelle[ii].KandidatAnzahl; i++)
                    c.fSetzKandidatInZelle(board.Zelle[ii].KandidatNr(i));
            }
            aA                 = c.fAlleKandidatenAusZelle();
        }
        else
        {
            for (int ii = 0; ii < aA.Length; ii++)
                this.ContMenu.MenuItems.Add(Int_ToString_Anzeige(aA[ii]) + "   setzen");
        }
        int iLetztHinweis  = 0;
        // With display off, only the digit of the highlighted button (image removed by
        // BtnNr_Click) can be struck, and only in a cell drawn WhiteSmoke by that highlight.
        if (!bOpti[SudokuConstants.optKandiAnzeige] && cellControls[iIndex].FARBE == System.Drawing.Color.WhiteSmoke)
        {
            foreach (Button bt in gBNrButton.Controls)
            if (bt.Image == null)
            {
                iLetztHinweis = bt.TabIndex;
                break;
            }
        }
        // A single candidate gets no "löschen" entry, and the bulk entry needs more than two
        // candidates.
        if (aA.Length > 1)
        {
            if (bOpti[SudokuConstants.optKandiAnzeige]) this.ContMenu.MenuItems.Add(sMenuSep);
            for (int ii  = 0; ii < aA.Length; ii++)
                if (bOpti[SudokuConstants.optKandiAnzeige] || (!bOpti[SudokuConstants.optKandiAnzeige] && iLetztHinweis == aA[ii]))
                    this.ContMenu.MenuItems.Add(Int_ToString_Anzeige(aA[ii]) + ' ' + ' ' + " löschen");
            if (bOpti[SudokuConstants.optKandiAnzeige] && aA.Length > 2) this.ContMenu.MenuItems.Add("Mehrere Kandidaten löschen");
        }
        // Each item, separators included, gets the same click handler.
        foreach (MenuItem item in this.ContMenu.MenuItems)
            item.Click    += new System.EventHandler(this.CL_ContMenuItem_Click);
    }
    finally
    {
        c                  = null;
        aA                 = null;
    }
}

/// <summary>
/// Highlights every cell that holds the clicked digit as a candidate, drawing it WhiteSmoke with
/// the digit in blue, and turns the button black without an image. A click on a button that has no
/// image takes the "-" path, which redraws all cells normally and, with zero matches, restores the
/// button. The pairs button ("oo") highlights cells with exactly two candidates when candidates are
/// shown.
/// </summary>
private void BtnNr_Click(Object sender, System.EventArgs e)
{
    Button gedr            = sender as Button;
    string sch             = gedr.Text;
    int    iAnz            = 0;
    this.Cursor            = Cursors.WaitCursor;
    if (gedr.Image         == null) sch = '-'.ToString();
    fLAYOUT_RESET();
    board.Technik          = 0;
    int i                  = 0;
    for (i = 0; i < cellCount; i++)
    {
     // Every cell is reset before highlighting, so the cells show only this click's digit.
     cellControls[i].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], false);
     switch(sch)
     {
         case "oo":if (bOpti[SudokuConstants.optKandiAnzeige] && board.Zelle[i].KandidatAnzahl == 2)
                  {
                   cellControls[i].FARBE  = System.Drawing.Color.WhiteSmoke;
                   iAnz++;
                  }
                  break;
         case "-": cellControls[i].NORMAL(bOpti[SudokuConstants.optKandiAnzeige], true);
                   break;
         default:  if (board.Zelle[i].fIstKandidatInZelle(gedr.TabIndex))
                   {
                       cellControls[i].FARBE  = System.Drawing.Color.WhiteSmoke;
                       cellControls[i].KANDIDAT_FARBIG(gedr.TabIndex, System.Drawing.Color.Blue);
                       iAnz++;
                   }
                   break;
     }
    }
    // When no cell matched, the button is restored to white with its image; the message is skipped
    // for the "-" path.
    if (iAnz             == 0)
    {
        if (gedr.TabIndex < 26) if (sch != '-'.ToString()) lblStatus.Text = string.Format("keine '{0}' vorhanden...", gedr.Text);
        gedr.Image       = this.TemplateButton.Image;
        gedr.ForeColor   = Color.White;
    }
    else
    {
        gedr.Image       = null;
        gedr.ForeColor   = Color.Black;
    }
    this.Cursor          = Cursors.Default;
}

private void btnSchrittNull_Click(System.Object sender, System.EventArgs e) => this.SUD_RUECKSETZEN();

private void btnLoesungSuchen_Click(object sender, System.EventArgs e) => SUD_LOESG_SUCHE(301);

private void btnNeu_Click(object sender, System.EventArgs e) => GenerateNewPuzzle(true);

private void btnLeeren_Click(object sender, System.EventArgs e) => SUD_LEEREN();

private void btnAbbruch_Click(object sender, System.EventArgs e) => Frm_KeyDown(sender, new KeyEventArgs(Keys.Escape));

/// <summary>
/// Sets the board level and checks the matching menu item; levels above 4 become 3, for example 7
/// becomes 3, and the level must be at least 1 for the menu index.
/// </summary>
private void SCHWIERIGKEIT_NEU(int iLevelNeu)
{
    foreach (MenuItem ii in this.mI_LevelMenu.MenuItems) ii.Checked = false;
    if (iLevelNeu > 4) iLevelNeu  = 3;
    board.Level           = iLevelNeu;
    mI_LevelMenu.MenuItems[iLevelNeu - 1].Checked = true;
    if (stepper != null)  stepper.SchrittLevelSetzen(board.Level);
}

private void ZEIG_TITEL_LEVEL(bool bMitSchwierigkeit)
{
    lblLevel.Text         = string.Empty;
    // Shows the level's menu text between dashes, or " ?" when the level is hidden.
    if(bMitSchwierigkeit) lblLevel.Text = lblLevel.Text + '-' + mI_LevelMenu.MenuItems[board.Level-1].Text + '-';
    else                  lblLevel.Text = lblLevel.Text + ' ' + '?';
}

/// <summary>
/// Runs on MeinThread: copies board into RatingBoard, applies solving steps until none is left or a
/// step's Technik exceeds 90, and adds each step to CsStartThread.
/// </summary>
private void Berech_Sud_Tech()
{
  try
  {
    // R_OnBerechnungBeendet removes this handler again when the event is raised below.
    this.computationDone += new EventHandler(this.R_OnBerechnungBeendet);
    bool bisND;
    RatingBoard          = new MitaRex.SudokuBoard("CT", rowCount, columnCount, puzzleType);
    this.ARRAY_SPEICHERN(board, RatingBoard);
    CsStartThread        = new SudoGuCls3.SudoGuSchrittweise(RatingBoard);
    for (int ii = 0; ii < cellCount; ii++)
      RatingBoard.Zelle[ii].GeAEndert += new EventHandler(ClsGeAEndert);
    lblinfo.Tag          = string.Empty;
    RatingBoard.Level    = 8;
    RatingBoard.MitLoesung = board.MitLoesung;
    do
    {
     bisND               = RatingBoard.NAECHSTER_LOESUNGSSCHRITT(true, true);
     if (bisND)
     {
      CsStartThread.SchrittHinzufuegen(RatingBoard);
      if (RatingBoard.Technik > 90)
      {
       lblinfo.Tag       = " u. a.";
       break;
      }
     }
    } while (bisND);
    // Level, title, start steps and the visible board are set on the form's thread; this thread
    // only queues them, so it never waits on a form thread that aborts it.
    bool bUngeloest      = RatingBoard.ANZAHL_UNGELOEST() > 0;
    // The delegate captures local copies, because RatingBoard and CsStartThread are set to null
    // below, possibly before the queued delegate runs.
    SudoGuCls3.SudoGuSchrittweise CsFertig = CsStartThread;
    this.BeginInvoke(new MethodInvoker(delegate
    {
    if (bUngeloest)
    {
     lblinfo.Tag         = " u. a.";
     // An unsolved copy asks for level 7, which SCHWIERIGKEIT_NEU turns into 3.
     SCHWIERIGKEIT_NEU(7);
    }
    else SCHWIERIGKEIT_NEU(fLEVEL_AUS_TECHNIKEN_ERMITTELN(CsFertig.TECHNIK_LISTE()));
    ZEIG_TITEL_LEVEL(true);
    CsStart              = CsFertig;
    board.TechZaehler    = CsStart.TECHNIK_LISTE();
    }));
    // The event is raised on this thread, so the handler finds MeinThread equal to the current
    // thread and does not abort it.
    if (computationDone != null)
        computationDone(RatingBoard, null);
    RatingBoard          = null;
    CsStartThread        = null;
  }
  // An abort that lands inside a framework sort comes out wrapped in another exception, which
  // would end the whole process on this thread.
  catch { }
}

/// <summary>
/// The handler is removed again, so the next rating run does not subscribe it twice; the rating
/// thread itself, which raises the event at its end, is not aborted.
/// </summary>
private void R_OnBerechnungBeendet(object sender, EventArgs e)
{
    if(MeinThread.IsAlive && MeinThread != Thread.CurrentThread) MeinThread.Abort();
    computationDone -= new EventHandler(this.R_OnBerechnungBeendet);
}

/// <summary>
/// Aborts any running rating thread before starting a new one; number 1 creates a thread that runs
/// Berech_Sud_Tech.
/// </summary>
private void TECH_THREAD_START(byte byThreadNr)
{
    this.TECH_THREAD_ENDE();
    if (byThreadNr == 1) MeinThread = new Thread(new ThreadStart(Berech_Sud_Tech));
    MeinThread.Name              = "Sudoku ";
    MeinThread.Start();
}
/// <summary>
/// Escape reaches this through Frm_KeyDown, and TECH_THREAD_START calls it before starting a
/// thread.
/// </summary>
private void TECH_THREAD_ENDE()
{
    if (MeinThread != null && MeinThread.IsAlive) MeinThread.Abort();
}

#endregion

#endregion
    }
}
