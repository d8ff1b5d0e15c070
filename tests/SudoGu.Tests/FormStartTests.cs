/*
 * Checks the main form right after FormTest shows it. The 81 cell controls must form a 9 by 9 grid
 * inside gBRahmen with a puzzle loaded. Option and candidate-style fields must survive a close and
 * a fresh start in the same folder. SUD_INIT must keep its cell controls when called again with
 * the same arguments. Private fields are read and written through reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ValvaRa;
using Xunit;

namespace SudoGu.Tests
{
  public class FormStartTests : FormTest
  {
    [Fact]
    public void StartLaysOutTheGridAndLoadsAPuzzle()
    {
      Starten().Refresh();
      var rahmen = frm.Controls.Find("gBRahmen", false).Single();
      var zellen = rahmen.Controls.OfType<UcSudoku>().ToArray();
      Assert.Equal(81, zellen.Length);
      Assert.Equal(9, zellen.Select(z => z.Left).Distinct().Count());
      Assert.Equal(9, zellen.Select(z => z.Top).Distinct().Count());
      Assert.All(zellen, z => Assert.True(rahmen.ClientRectangle.Contains(z.Bounds) && z.Width > 20));
      // A cell counts as filled when its label holds one character; 17 to 80 of them means the
      // grid is neither empty nor complete.
      Assert.InRange(zellen.Count(z => z.Controls[0].Text.Length == 1), 17, 80);
    }

    [Fact]
    public void OptionAndCandidateStyleSetBeforeCloseAreSetAfterTheNextLoad()
    {
      Starten();
      ((bool[])Feld("bOpti").GetValue(frm))[8] = true;
      Feld("icKandiArt").SetValue(frm, (byte)3);
      frm.Close();
      Starten();
      // Only index 8 of the 15 options may come back true, so the close wrote the values and the
      // next start read them.
      Assert.Equal(Enumerable.Range(0, 15).Select(i => i == 8), (bool[])Feld("bOpti").GetValue(frm));
      Assert.Equal((byte)3, Feld("icKandiArt").GetValue(frm));
    }

    [Fact]
    public void SudInitTakesTheRequestedTypeAndRebuildsOnlyWhenItChanges()
    {
      Starten();
      frm.SUD_INIT(3, 3, 0);
      var zellen = Feld("cellControls").GetValue(frm);
      Assert.Equal((byte)0, ((MitaRex.SudokuBoard)Feld("board").GetValue(frm)).SudokuTyp);
      Assert.Equal((byte)0, ((MitaRex.SudokuBoard)Feld("BackupBoard").GetValue(frm)).SudokuTyp);
      frm.SUD_INIT(3, 3, 0);
      Assert.Same(zellen, Feld("cellControls").GetValue(frm));
    }
  }
}
