using System.Linq;
using MitaRex;
using Xunit;

namespace SudoGu.Tests
{
  public class StrongLinkTests
  {
    const string Loesung = "758326149149758326326149758815672934934815672672934815287463591591287463463591287";

    /// <summary>Every cell holds its solution digit; iZusatz adds (cell, digit) pairs as further candidates.</summary>
    static SudokuBoard Stellung(params int[] iZusatz)
    {
      var board = new SudokuBoard("C", 3, 3, 0);
      for (int i = 0; i < 81; i++) board.Zelle[i].Kandidaten = 1 << (Loesung[i] - '1');
      for (int k = 0; k < iZusatz.Length; k += 2) board.Zelle[iZusatz[k]].Kandidaten |= 1 << (iZusatz[k + 1] - 1);
      return board;
    }

    static int[] Masken(SudokuBoard board) => board.Zelle.Select(z => z.Kandidaten).ToArray();

    [Fact]
    public void EmptyRectangleRemovesTheOneCellSeeingBothEnds()
    {
      // Block 0 holds the 1 only in row 0 and column 0 (r0c0, r0c1, r1c0); column 6 pairs r0c6
      // with r6c6. So r6c6 or r1c0 is 1, and r6c0 sees both.
      var board = Stellung(0, 1, 1, 1, 60, 1, 54, 1);
      var erwartet = Masken(board);
      erwartet[54] = 1 << 1;
      Assert.Equal(1, board.FindStrongLinkPatterns(0));
      Assert.Equal(erwartet, Masken(board));
      Assert.Equal(34, board.Technik);
      Assert.Equal(1, board.ZM_KANDIDAT);
      Assert.Equal(54, board.ZM_INDEX_LETZTER);
      Assert.Equal(new byte[] { 3, 5, 3 }, new[] { 60, 6, 9 }.Select(i => board.Zelle[i].FCfarbe));
    }

    [Fact]
    public void NoRectangleWhenABlockCandidateLiesOffTheCross()
    {
      // Block 0 holds the 1 in r0c1, r2c2 and r1c0, which no row and column cover together. Read
      // as a rectangle with r0c6/r2c7 it would take the 1 from r2c3, the solution's 1.
      var board = Stellung(1, 1, 20, 1, 25, 1, 21, 6);
      var vorher = Masken(board);
      Assert.Equal(0, board.FindStrongLinkPatterns(0));
      Assert.Equal(vorher, Masken(board));
    }

    [Fact]
    public void FinnedXWingRemovesOnlyWhatSeesAllFins()
    {
      // Row 0 holds the 1 in columns 0 and 6, row 3 there too and in the fins r3c1, r3c2 of
      // block 3. r4c0 lies in column 0 and sees both fins.
      var board = Stellung(0, 1, 27, 1, 29, 1, 33, 1, 36, 1);
      var erwartet = Masken(board);
      erwartet[36] = 1 << 8;
      Assert.Equal(1, board.FINNED_X_WING(0));
      Assert.Equal(erwartet, Masken(board));
      Assert.Equal(57, board.Technik);
      Assert.Equal(36, board.ZM_INDEX_LETZTER);
      Assert.Equal(new byte[] { 3, 3, 4, 4 }, new[] { 27, 33, 28, 29 }.Select(i => board.Zelle[i].FCfarbe));
    }

    [Fact]
    public void NoFinnedXWingEliminationOutOfTheFinsSight()
    {
      // The same X-Wing with the single fin r3c1. r1c0, the solution's 1 in column 0, does not
      // see the fin.
      var board = Stellung(0, 1, 27, 1, 33, 1, 9, 4);
      var vorher = Masken(board);
      Assert.Equal(0, board.FINNED_X_WING(0));
      Assert.Equal(vorher, Masken(board));
    }

    [Fact]
    public void TwoChainColouringFollowsTheFirstChainToItsEnd()
    {
      // The 3 links r0c3-r0c6 (row 0), r0c6-r1c6 (column 6), r1c6-r1c0 (row 1) and r1c0-r2c0
      // (block 0), and apart r7c0-r8c2 (block 6). r7c0 sees r1c0 and r2c0, one of which is 3, so
      // the second chain's colour of r7c0 is false and r7c0 loses the 3.
      var board = Stellung(3, 4, 15, 4, 18, 4, 74, 4, 6, 3, 9, 3, 63, 3);
      var erwartet = Masken(board);
      erwartet[63] = 1 << 4;
      Assert.Equal(1, board.COLORING(68, 0));
      Assert.Equal(erwartet, Masken(board));
      Assert.Equal(68, board.Technik);
    }
  }
}
