using System;
using MitaRex;
using Xunit;

namespace SudoGu.Tests
{
  public class FrankenFishTests
  {
    // Every cell keeps 2..9; hatEins(row, col) decides on the 1. All sets hold the 1s of the known
    // one-solution grid: (0,6) (1,0) (2,3) (3,1) (4,4) (5,7) (6,8) (7,2) (8,5).
    private static SudokuBoard Brett(Func<int, int, bool> hatEins)
    {
      var board = new SudokuBoard("C", 3, 3, 0);
      for (int i = 0; i < 81; i++) board.Zelle[i].Kandidaten = hatEins(i / 9, i % 9) ? 511 : 510;
      return board;
    }

    // Base rows 0, 1, 4 hold the 1 only at (0,1) (0,6) / (1,0) (1,4) / (4,4) (4,6); columns 4, 6
    // and block 0 cover them, every other row is full.
    private static bool Schwertfisch(int r, int c)
    {
      return r == 0 ? c == 1 || c == 6 : r == 1 ? c == 0 || c == 4 : r == 4 ? c == 4 || c == 6 : true;
    }

    private static bool Geloescht(int r, int c)
    {
      return r != 0 && r != 1 && r != 4 && (c == 4 || c == 6 || (r < 3 && c < 3));
    }

    [Fact]
    public void FrankenSwordfishRemovesTheOnesItsCoverHousesSeeOutsideTheBase()
    {
      var board = Brett(Schwertfisch);
      Assert.Equal(15, board.FRANKEN_MUTANT_FISH(109, 0));
      Assert.Equal(109, board.Technik);
      for (int i = 0; i < 81; i++)
        Assert.Equal(Schwertfisch(i / 9, i % 9) && !Geloescht(i / 9, i % 9), board.Zelle[i].fIstKandidatInZelle(1));
    }

    [Fact]
    public void WithAStepLimitTheFishIsRecordedAndTheBoardRestored()
    {
      var board = Brett(Schwertfisch);
      board.FRANKEN_MUTANT_FISH(109, 5);
      Assert.Equal(1, board.ALLE_TIPPS_MAX);
      var schritt = board.ALLE_TIPPS_SCHRITT(1);
      Assert.Equal(109, schritt.Technik);
      for (int i = 0; i < 81; i++)
      {
        Assert.Equal(Schwertfisch(i / 9, i % 9), board.Zelle[i].fIstKandidatInZelle(1));
        Assert.Equal(Schwertfisch(i / 9, i % 9) && !Geloescht(i / 9, i % 9), schritt.Zelle[i].fIstKandidatInZelle(1));
      }
    }

    // Row 1, block 0 and row 3 lie in columns 0, 1, 6, but row 1 and block 0 share (1,0), the true
    // 1: counted twice it would wrongly clear (0,6). No fish of either kind is on this board.
    [Theory]
    [InlineData(109)]
    [InlineData(110)]
    public void BaseHousesSharingACandidateMakeNoFish(int iTechnik)
    {
      Func<int, int, bool> hatEins = (r, c) => r == 1 ? c == 0 || c == 6 : r == 3 ? c == 1 || c == 6 : r > 3 || c != 2;
      var board = Brett(hatEins);
      Assert.Equal(0, board.FRANKEN_MUTANT_FISH(iTechnik, 0));
      for (int i = 0; i < 81; i++) Assert.Equal(hatEins(i / 9, i % 9) ? 511 : 510, board.Zelle[i].Kandidaten);
    }
  }
}
