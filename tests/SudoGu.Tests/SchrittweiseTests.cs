/*
 * Tests SudoGuSchrittweise as a step history. SchrittHinzufuegen records each solving step on the
 * board. SchrittRueckwaerts, SchrittVorwaerts and SchrittNull copy a recorded state back into the
 * board passed by ref. The ordinary moves return false here; only the move after a faulty step
 * returns true.
 */
using System.Linq;
using MitaRex;
using SudoGuCls3;
using Xunit;
using static SudoGu.Tests.SudokuBoardTests;

namespace SudoGu.Tests
{
  public class SchrittweiseTests
  {
    [Fact]
    public void BackForwardAndResetCopyStepsIntoTheLiveBoard()
    {
      SudokuBoard board = MitLoesung(Eindeutig), live = board;
      var stepper = new SudoGuSchrittweise(board);
      // Level 3 set here is the level SchrittNull leaves on the board.
      stepper.SchrittLevelSetzen(3);
      string sStart = Werte(board);
      for (int n = 0; n < 3; n++)
      {
        Assert.True(board.NAECHSTER_LOESUNGSSCHRITT(true, true));
        stepper.SchrittHinzufuegen(board);
      }
      string sDritter = Werte(board);
      // After three added steps the position is the last one, so bKeinSchrittMehrDa is set.
      Assert.True(stepper.bKeinSchrittMehrDa);

      Assert.False(stepper.SchrittRueckwaerts(ref board));
      Assert.Equal(2, stepper.SchrittNr);
      Assert.Equal(Werte(stepper.SCHRITT(2)), Werte(board));
      // Step 2 has one more unsolved cell than step 3 has zeros, so step 3 set exactly one value.
      Assert.Equal(Werte(stepper.SCHRITT(3)).Count(c => c == '0') + 1, board.ANZAHL_UNGELOEST());
      // The technique tally counts only the two steps up to the current position.
      Assert.Equal(2, stepper.TECHNIK_LISTE().Values.Cast<int>().Sum());
      Assert.False(stepper.bKeinSchrittMehrDa);

      Assert.False(stepper.SchrittVorwaerts(ref board));
      Assert.Equal(sDritter, Werte(board));
      Assert.Equal(board.Technik, stepper.SCHRITT(3).Technik);

      stepper.SchrittNull(ref board);
      // SchrittNull fills the same board object rather than handing back another one.
      Assert.Same(live, board);
      Assert.Equal(sStart, Werte(board));
      Assert.Equal(3, board.Level);
      Assert.Equal(Loesung[0] - '0', board.Zelle[0].Ergebnis);
    }

    [Fact]
    public void AddingAfterGoingBackDropsTheRedoStepsAndFaultsAreReported()
    {
      SudokuBoard board = MitLoesung(Eindeutig);
      var stepper = new SudoGuSchrittweise(board);
      board.NAECHSTER_LOESUNGSSCHRITT(true, true);
      stepper.SchrittHinzufuegen(board);
      stepper.SchrittRueckwaerts(ref board);
      Assert.Equal(0, stepper.SchrittNr);
      // Going back from step 0 reports no fault and stays at 0.
      Assert.False(stepper.SchrittRueckwaerts(ref board));
      Assert.Equal(0, stepper.SchrittNr);

      board.Zelle[0].Wert = 3;
      // Adding after going back replaces the undone step, so SchrittMax is 1 again; with the
      // written 3 in cell 0, only the forward move reports true.
      stepper.SchrittHinzufuegen(board);
      Assert.Equal(1, stepper.SchrittMax);
      Assert.False(stepper.SchrittRueckwaerts(ref board));
      Assert.True(stepper.SchrittVorwaerts(ref board));
    }
  }
}
