/*
 * Tests GRID_ANALYSE on boards built from scratch where only digit 5 varies. Brett leaves 5 in
 * every cell except the listed ones. NurGeloescht compares every mask with a snapshot, so exactly
 * the expected cells lose the 5 and nothing else changes. The first argument is a technique number
 * that later shows in b.Technik, and the return value counts the finds. A limit of 1 records the
 * find as a step instead of changing the board.
 */
using System.Linq;
using MitaRex;
using Xunit;

namespace SudoGu.Tests
{
  public class GridSuchenTests
  {
    const int Ziffer = 5;

    // Open board, every cell holds every digit except 5, which stays only in the given cells.
    static SudokuBoard Brett(params int[] ohneFuenf)
    {
      var b = new SudokuBoard("C", 3, 3, 0);
      foreach (var z in b.Zelle) { z.Wert = 0; z.Kandidaten = 511; }
      foreach (int i in ohneFuenf) b.Zelle[i].fLoeschKandidatInZelle(Ziffer, false, false);
      return b;
    }

    /// <summary>
    /// Row-major indices for every row and column pair: rows {0, 4} with column {1} give 1 and 37.
    /// </summary>
    static int[] Zellen(int[] zeilen, int[] spalten) =>
      zeilen.SelectMany(z => spalten.Select(s => z * 9 + s)).ToArray();

    static int[] Ausser(params int[] ausser) => Enumerable.Range(0, 9).Except(ausser).ToArray();

    static int[] Masken(SudokuBoard b) => b.Zelle.Select(z => z.Kandidaten).ToArray();

    /// <summary>
    /// The candidate bit for 5 is 1 &lt;&lt; 4 (16); listed cells lose only that bit, and every
    /// other cell must keep its mask unchanged.
    /// </summary>
    static void NurGeloescht(int[] vorher, SudokuBoard b, params int[] geloescht)
    {
      for (int i = 0; i < 81; i++)
        Assert.Equal(geloescht.Contains(i) ? vorher[i] & ~(1 << (Ziffer - 1)) : vorher[i], b.Zelle[i].Kandidaten);
    }

    // Rows 0 and 4 hold 5 only in columns 1 and 7; column 1 holds it nowhere else, column 7 also
    // in the given rows.
    static SudokuBoard XWing(int[] zeile4, int[] spalte7Extra) =>
      Brett(Zellen(new[] { 0 }, Ausser(1, 7))
        .Concat(Zellen(new[] { 4 }, Ausser(zeile4)))
        .Concat(Zellen(Ausser(0, 4), new[] { 1 }))
        .Concat(Zellen(Ausser(new[] { 0, 4 }.Concat(spalte7Extra).ToArray()), new[] { 7 }))
        .Distinct().ToArray());

    [Fact]
    public void XWingRemovesOnlyTheCoverCandidateOutsideItsRows()
    {
      // Row 4 keeps 5 only at columns 1 and 7, and column 7 also has it in row 8, so cell 79 (8 *
      // 9 + 7) is the single removal.
      var b = XWing(new[] { 1, 7 }, new[] { 8 });
      var vorher = Masken(b);
      Assert.Equal(1, b.GRID_ANALYSE(24, 0));
      NurGeloescht(vorher, b, 79);
      Assert.Equal(24, b.Technik);
      Assert.Equal(79, b.ZM_INDEX_LETZTER);
      // The four cells at the rows' and columns' crossings are coloured 3.
      Assert.All(new[] { 1, 7, 37, 43 }, i => Assert.Equal(3, b.Zelle[i].FCfarbe));
    }

    [Fact]
    public void NoFishRemovesNothing()
    {
      // Row 4 holds 5 at columns 1 and 6, sharing only column 1 with row 0, so neither technique
      // number finds anything.
      var b = XWing(new[] { 1, 6 }, new[] { 8 });
      var vorher = Masken(b);
      Assert.Equal(0, b.GRID_ANALYSE(24, 0));
      Assert.Equal(0, b.GRID_ANALYSE(32, 0));
      NurGeloescht(vorher, b);
    }

    [Fact]
    public void PointingRemovesTheRowCandidateOutsideTheBlock()
    {
      // Block 0 holds 5 only in r0c0 and r0c1; row 0 also in r0c5.
      var b = Brett(new[] { 2, 3, 4, 6, 7, 8 }.Concat(Zellen(new[] { 1, 2 }, new[] { 0, 1, 2 })).ToArray());
      var vorher = Masken(b);
      // Technique 6 finds nothing; technique 4 removes the 5 at index 5, the only one in row 0
      // outside block 0.
      Assert.Equal(0, b.GRID_ANALYSE(6, 0));
      Assert.Equal(1, b.GRID_ANALYSE(4, 0));
      NurGeloescht(vorher, b, 5);
      Assert.Equal(4, b.Technik);
    }

    [Fact]
    public void FinnedXWingRemovesOnlyWhatSeesTheFin()
    {
      // Fin r4c8 in block 5; r3c7 shares that block, r8c7 does not.
      var b = XWing(new[] { 1, 7, 8 }, new[] { 3, 8 });
      var vorher = Masken(b);
      Assert.Equal(0, b.GRID_ANALYSE(24, 0));
      Assert.Equal(0, b.GRID_ANALYSE(108, 0));
      // Row 4's extra 5 sits at r4c8 (index 44), so the plain search 24 fails. 90 removes only
      // r3c7 (3 * 9 + 7 = 34), which shares block 5 with it, leaves r8c7, and colours 44 with 4.
      Assert.Equal(1, b.GRID_ANALYSE(90, 0));
      NurGeloescht(vorher, b, 34);
      Assert.Equal(4, b.Zelle[44].FCfarbe);
    }

    [Fact]
    public void TheFishThatFillsTheStepLimitEndsTheSearch()
    {
      var b = XWing(new[] { 1, 7 }, new[] { 8 });
      var vorher = Masken(b);
      // With limit 1 the find is stored as tip 1 and the search ends, leaving every mask as it
      // was.
      Assert.Equal(1, b.GRID_ANALYSE(24, 1));
      Assert.Equal(1, b.ALLE_TIPPS_MAX);
      Assert.Equal(24, b.ALLE_TIPPS_SCHRITT(1).Technik);
      NurGeloescht(vorher, b);
    }
  }
}
