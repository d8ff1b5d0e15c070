/*
 * Plays the form through its private key and mouse handlers after the constructor imports a fixed
 * puzzle, so every test starts from the same givens in its own folder. Taste sends a KeyDown and
 * then a KeyUp, Klick a left press and release on a cell's label, and Kontext walks a right click
 * through the context menu. Selections are read from HtStrgTaste's keys and candidates from the
 * board's masks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MitaRex;
using ValvaRa;
using Xunit;

namespace SudoGu.Tests
{
  // Keys, clicks and menu entries reach the form's own handlers in the order Mono's Windows Forms
  // delivers them: the modifier in KeyData, a menu item's Click before the right button's MouseUp.
  public class PlayTests : FormTest
  {
    const string sRaetsel = "...3.6149.497..32.32....7...1.6....49......7......4..52.....5..591....634.359.2..";

    public PlayTests()
    {
      Starten();
      File.WriteAllText(sOrdner + "Raetsel.txt", sRaetsel);
      Rufe("DATEI_IMPORT_3x3", sOrdner + "Raetsel.txt");
    }

    void Rufe(string sName, params object[] args) =>
      typeof(FrmSudoGu).GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, args);

    SudokuBoard Board => (SudokuBoard)Feld("board").GetValue(frm);

    int[] Kandidaten => Board.Zelle.Select(z => z.Kandidaten).ToArray();

    /// <summary>
    /// HtStrgTaste is keyed by selected cell index; sorting makes the result comparable regardless
    /// of hash order.
    /// </summary>
    int[] Markiert => ((System.Collections.Hashtable)Feld("HtStrgTaste").GetValue(frm)).Keys.Cast<int>().OrderBy(i => i).ToArray();

    void Taste(Keys kUnten, Keys kOben)
    {
      Rufe("Frm_KeyDown", frm, new KeyEventArgs(kUnten));
      Rufe("Frm_KeyUp", frm, new KeyEventArgs(kOben));
    }

    /// <summary>
    /// The event source is the Label inside each UcSudoku, as it is for a real click on a cell.
    /// </summary>
    Label Zelle(int iIndex) => (Label)((UcSudoku[])Feld("cellControls").GetValue(frm))[iIndex].Controls[0];

    /// <summary>
    /// One click at (5, 5) inside the label with no wheel delta; the chosen button decides left or
    /// right handling.
    /// </summary>
    void Maus(string sHandler, int iIndex, MouseButtons knopf) => Rufe(sHandler, Zelle(iIndex), new MouseEventArgs(knopf, 1, 5, 5, 0));

    void Klick(int iIndex)
    {
      Maus("Frm_GeMOUSEDOWN", iIndex, MouseButtons.Left);
      Maus("Frm_GeMOUSEUP", iIndex, MouseButtons.Left);
    }

    void Kontext(int iIndex, string sEintrag)
    {
      Maus("Frm_GeMOUSEDOWN", iIndex, MouseButtons.Right);
      var menu = (ContextMenu)Feld("ContMenu").GetValue(frm);
      // The menu is never shown, so its private Control field is filled with the clicked UcSudoku,
      // as showing it over that cell would set SourceControl.
      typeof(ContextMenu).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
        .Single(f => f.FieldType == typeof(Control)).SetValue(menu, Zelle(iIndex).Parent);
      // Entries are matched by their exact text, inner spaces included, so a change to a menu
      // caption breaks the lookup.
      Rufe("CL_ContMenuItem_Click", menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == sEintrag), EventArgs.Empty);
      Maus("Frm_GeMOUSEUP", iIndex, MouseButtons.Right);
    }

    [Fact]
    public void CtrlClickOfTwoCellsSelectsBoth()
    {
      // The KeyDown's KeyData carries the Control modifier, so Ctrl counts as held for both clicks
      // until the KeyUp releases it.
      Rufe("Frm_KeyDown", frm, new KeyEventArgs(Keys.ControlKey | Keys.Control));
      Klick(0);
      Klick(2);
      Rufe("Frm_KeyUp", frm, new KeyEventArgs(Keys.ControlKey));
      Assert.Equal(new[] { 0, 2 }, Markiert);
    }

    [Fact]
    public void DeletingAPlacedValueFromTheContextMenuEmptiesTheCellAndGivesItsPeersTheCandidateBack()
    {
      var vorher = Kandidaten;
      Kontext(2, "8   setzen");
      Assert.Equal(8, Board.Zelle[2].Wert);
      Assert.False(Board.Zelle[32].fIstKandidatInZelle(8));
      // Deleting the value must restore every mask on the board exactly, not only the mask of cell
      // 2.
      Kontext(2, "8   löschen");
      Assert.Equal(0, Board.Zelle[2].Wert);
      Assert.Equal(vorher, Kandidaten);
    }

    [Fact]
    public void ATypedDigitLeavesItsPeersAndF7TakesBackOnlyThatStep()
    {
      Klick(0);
      // Masks are captured after the 7 in cell 0, so F7 after the 8 in cell 2 must undo only that
      // second placement.
      Taste(Keys.D7, Keys.D7);
      var nachErster = Kandidaten;
      Klick(2);
      Taste(Keys.D8, Keys.D8);
      Assert.Equal(8, Board.Zelle[2].Wert);
      Assert.DoesNotContain(Board.fALL_IX_FUER_ZELLE(2), i => Board.Zelle[i].fIstKandidatInZelle(8));
      Taste(Keys.F7, Keys.F7);
      Assert.Equal(7, Board.Zelle[0].Wert);
      Assert.Equal(0, Board.Zelle[2].Wert);
      Assert.Equal(nachErster, Kandidaten);
    }

    [Fact]
    public void ShiftArrowSelectsCellsWhoseCandidatesTheMehrerePanelDeletes()
    {
      // Shift is held through its own KeyDown while Right moves from 31 to 32, so both cells end
      // up selected.
      Taste(Keys.F12, Keys.F12);
      Klick(31);
      Rufe("Frm_KeyDown", frm, new KeyEventArgs(Keys.ShiftKey | Keys.Shift));
      Taste(Keys.Right | Keys.Shift, Keys.Right | Keys.Shift);
      Rufe("Frm_KeyUp", frm, new KeyEventArgs(Keys.ShiftKey));
      Assert.Equal(new[] { 31, 32 }, Markiert);
      // The menu entry opens gBmehr; 37 plus Enter hides the panel and removes 3 and 7 from both
      // selected cells, leaving 2, 5 and 8.
      Kontext(32, "Mehrere Kandidaten löschen");
      var gBmehr = (GroupBox)Feld("gBmehr").GetValue(frm);
      Assert.True(gBmehr.Visible);
      ((TextBox)Feld("moreCandidatesTextBox").GetValue(frm)).Text = "37";
      Taste(Keys.Enter, Keys.Enter);
      Assert.False(gBmehr.Visible);
      Assert.All(new[] { 31, 32 }, i => Assert.Equal(new[] { 2, 5, 8 }, Board.Zelle[i].fAlleKandidatenAusZelle()));
    }

    [Fact]
    public void AClickAndADoubleClickOnACellsLabelReachTheForm()
    {
      ((bool[])Feld("bOpti").GetValue(frm))[0] = true;
      // The protected On methods raise the label's own events, so the path from the label through
      // its UcSudoku to the form is tested. With bOpti[0] set, the double click places the cell's
      // only candidate.
      var links = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
      foreach (var (sName, e) in new (string, EventArgs)[] { ("OnMouseDown", links), ("OnMouseUp", links), ("OnDoubleClick", EventArgs.Empty) })
        typeof(Control).GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Zelle(67), new object[] { e });
      Assert.Equal(67, Feld("iLetzInd").GetValue(frm));
      Assert.Equal(8, Board.Zelle[67].Wert); // its one candidate
    }
  }
}
