/*
 * Drives the form's generate, check, solve and show commands through their private handlers. Each
 * test then checks the status and level labels and the board's values and givens. Grids arrive
 * either by typing each digit through the key handler or by importing a file with
 * DATEI_IMPORT_3x3. LoesungsAnzahl counts solutions through the menu and reads the count from the
 * status text. The constructor starts the form, so every test gets its own form and folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MitaRex;
using Xunit;
using static SudoGu.Tests.SudokuBoardTests;

namespace SudoGu.Tests
{
  public class SolveJobTests : FormTest
  {

    public SolveJobTests() => Starten();

    object Wert(string sName) => Feld(sName).GetValue(frm);
    /// <summary>
    /// sender defaults to the form and EventArgs to Empty, so Taste needs to pass only the key
    /// arguments.
    /// </summary>
    void Rufe(string sName, object sender = null, EventArgs e = null) =>
      typeof(FrmSudoGu).GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new[] { sender ?? frm, e ?? EventArgs.Empty });
    void Taste(Keys k) => Rufe("Frm_KeyUp", e: new KeyEventArgs(k));
    string Status => ((Label)Wert("lblStatus")).Text;
    string Level => ((Label)Wert("lblLevel")).Text;
    SudokuBoard Board => (SudokuBoard)Wert("board");
    /// <summary>
    /// One digit per cell with 0 for empty, directly comparable with a grid string whose dots
    /// become zeros.
    /// </summary>
    string Werte => string.Concat(Board.Zelle.Select(z => z.Wert));
    string Vorgaben => string.Concat(Board.Zelle.Select(z => z.Vorgabe));

    /// <summary>Empty-grid button, then each digit typed into its cell; a digit the cell no longer
    /// offers is put back as a candidate with Ctrl+digit first, as a user must for a doubled one.</summary>
    void Eintippen(string sGitter)
    {
      Rufe("btnLeeren_Click");
      for (int i = 0; i < 81; i++)
      {
        if (sGitter[i] == '.') continue;
        // Setting iLetzInd picks the cell the next digit key goes to, without a mouse click.
        Feld("iLetzInd").SetValue(frm, i);
        Keys k = Keys.D0 + (sGitter[i] - '0');
        Taste(k);
        if (Board.Zelle[i].Wert == 0) { Taste(k | Keys.Control); Taste(k); }
      }
      Assert.Equal(sGitter.Replace('.', '0'), Werte);
    }

    void Importieren(string sGitter)
    {
      File.WriteAllText(sOrdner + "g.txt", sGitter);
      typeof(FrmSudoGu).GetMethod("DATEI_IMPORT_3x3", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { sOrdner + "g.txt" });
    }

    void LoesungsAnzahl(int iAnzahl)
    {
      Rufe("mI_LoesAnz_Click");
      // The elapsed time only has to look like seconds with three decimal digits; only the count
      // is fixed.
      Assert.Matches(@"^\.\.\.Anzahl Lösungen: " + iAnzahl + @"  \( \d+:\d{3}Sek\. \)$", Status);
    }

    [Fact]
    public void LevelMenuMakesASymmetricPuzzleWithOneSolution()
    {
      var harmlos = ((MenuItem)Wert("mI_LevelMenu")).MenuItems[0];
      Assert.False(harmlos.Checked);
      // The menu entry itself is passed as sender, as a real menu click would pass it.
      Rufe("Menu_W_Click", harmlos);
      Assert.Equal("Sudoku erstellt...", Status);
      Assert.Equal("-Harmlos-", Level);
      string v = Vorgaben;
      // bSpiegel pairs column c with 8 - c in the same row, and bPunkt pairs i with 80 - i. For i
      // = 10 (row 1, column 1) the partners are 16 and 70.
      bool bSpiegel = Enumerable.Range(0, 81).All(i => (v[i] == '0') == (v[i / 9 * 9 + 8 - i % 9] == '0'));
      bool bPunkt = Enumerable.Range(0, 81).All(i => (v[i] == '0') == (v[80 - i] == '0'));
      Assert.True(bSpiegel || bPunkt);
      LoesungsAnzahl(1);
    }

    [Fact]
    public void CancelButtonDuringF2KeepsThePuzzle()
    {
      string sVorher = Werte;
      // F2 does not return until its job ends, so a 1 ms timer on the same loop waits for
      // FrmMomento and then presses cancel.
      using (var uhr = new System.Windows.Forms.Timer { Interval = 1 })
      {
        uhr.Tick += (s, e) =>
        {
          if (Wert("FrmMomento") == null) return;
          uhr.Stop();
          Rufe("btnAbbruch_Click");
        };
        uhr.Start();
        Taste(Keys.F2);
      }
      Assert.Equal("Abbruch...", Status);
      // After cancelling, the values must still equal those taken before F2.
      Assert.Equal(sVorher, Werte);
    }

    [Theory]
    [InlineData(Eindeutig, "Prüfung beendet; Sudoku eindeutig!", 1)]
    [InlineData(Zweideutig, "...Sudoku UNGÜLTIG, mit mehreren Lösungen!", 2)]
    [InlineData(Doppelt, "...Sudoku UNGÜLTIG, OHNE Lösung!", 0)]
    public void TypedGridIsCheckedAsGivenAndItsSolutionsCounted(string sGitter, string sPruefung, int iAnzahl)
    {
      Eintippen(sGitter);
      // The check treats the typed digits as givens; MitLoesung is true only for the
      // single-solution grid, and the counted solutions must match the message.
      Rufe("mI_Dvorgabe_Click");
      Assert.Equal(sPruefung, Status);
      Assert.Equal(iAnzahl == 1, Board.MitLoesung);
      LoesungsAnzahl(iAnzahl);
    }

    [Fact]
    public void CtrlEMakesAUniquePuzzleKeepingTheTypedDigits()
    {
      Eintippen(Zweideutig);
      // Ctrl+E builds a one-solution puzzle in which every typed cell keeps its digit as a given.
      Taste(Keys.E | Keys.Control);
      Assert.Equal("Sudoku aus Vorgabe erstellt...", Status);
      string v = Vorgaben;
      Assert.All(Enumerable.Range(0, 81).Where(i => Zweideutig[i] != '.'), i => Assert.Equal(Zweideutig[i], v[i]));
      LoesungsAnzahl(1);
    }

    [Fact]
    public void SearchSolvesByLogicAndShowFillsAtOnce()
    {
      Eintippen(Eindeutig);
      Rufe("mI_Dvorgabe_Click");
      Rufe("btnLoesungSuchen_Click");
      Assert.StartsWith("Sudoku gelöst...", Status);
      Assert.Equal(Loesung, Werte);
      // Resetting to step 0 brings back the typed grid, so Show must fill the whole solution in
      // one call.
      Rufe("btnSchrittNull_Click");
      Assert.Equal(Eindeutig.Replace('.', '0'), Werte);
      Rufe("mI_LoesZei_Click");
      Assert.StartsWith("Sudoku gezeigt...", Status);
      Assert.Equal(Loesung, Werte);
    }

    [Theory]
    [InlineData(Zweideutig, false)]
    [InlineData(Doppelt, false)]
    [InlineData(Zweideutig, true)]
    public void ShowOnAGridWithoutOneSolutionLeavesItAsItWas(string sGitter, bool bImport)
    {
      // Typed and imported grids must both stay unchanged when Show finds no single solution.
      if (bImport) Importieren(sGitter);
      else Eintippen(sGitter);
      Rufe("mI_LoesZei_Click");
      Assert.Equal("...keine eindeutige Lösung", Status);
      Assert.Equal(sGitter.Replace('.', '0'), Werte);
    }

    [Fact]
    public void ImportRatesTheLevelInTheBackground()
    {
      // The level must not already read -Einfach-, so the value seen later comes from this import.
      Assert.NotEqual("-Einfach-", Level);
      Thread zuletzt = null;
      ((Label)Wert("lblLevel")).TextChanged += (s, e) => zuletzt = Thread.CurrentThread;
      Importieren(Eindeutig);
      // Join waits up to 10 seconds for MeinThread; DoEvents then runs the UI work it queued, and
      // the label must be set on the test's own thread.
      Assert.True(((Thread)Wert("MeinThread")).Join(10000));
      Application.DoEvents();
      Assert.Equal("-Einfach-", Level);
      Assert.Same(Thread.CurrentThread, zuletzt);
      // Entry 1 of the level menu is checked to match the rated level.
      Assert.True(((MenuItem)Wert("mI_LevelMenu")).MenuItems[1].Checked);
    }

    /// <summary>A second run on the grid the first left has nothing more to empty: each group of
    /// cells in the pool was tried once (the centre aside, which four-fold removal may leave last).</summary>
    [Theory]
    [InlineData("RemoveFourFoldSymmetric")]
    [InlineData("RemoveTwoFoldSymmetric")]
    public void SymmetricRemovalTriesEveryCellOfItsPool(string sArt)
    {
      var entfernen = typeof(FrmSudoGu).GetMethod(sArt, BindingFlags.NonPublic | BindingFlags.Instance);
      // Each of three fresh grids from SUD_REKURSIV_NEU runs the removal twice; Remove(40, 1)
      // drops cell 40's digit from both value strings before the comparison.
      for (int n = 0; n < 3; n++)
      {
        Board.SUD_REKURSIV_NEU();
        entfernen.Invoke(frm, new object[] { 81 });
        string sNachEinem = Werte.Remove(40, 1);
        entfernen.Invoke(frm, new object[] { 81 });
        Assert.Equal(sNachEinem, Werte.Remove(40, 1));
      }
    }
  }
}
