using MitaRex;
using Xunit;
using ZendaRix;

namespace SudoGu.Tests
{
  public class SudokuBoardTests
  {
    internal const string Eindeutig = "...3.6149.497..32.32....7...1.6....49......7......4..52.....5..591....634.359.2..";
    internal const string Loesung = "758326149149758326326149758815672934934815672672934815287463591591287463463591287";
    internal const string Zweideutig = ".......49.497..32.32....7...1.6....49......7......4..52.....5..591....634.359.2..";
    internal const string Doppelt = ".3.3.6149.497..32.32....7...1.6....49......7......4..52.....5..591....634.359.2..";

    internal static SudokuBoard Laden(string sName, string sGitter)
    {
      var board = new SudokuBoard(sName, 3, 3, 0);
      for (int i = 0; i < 81; i++)
      {
        int iZiffer = sGitter[i] == '.' ? 0 : sGitter[i] - '0';
        board.Zelle[i].Wert = iZiffer;
        board.Zelle[i].Vorgabe = iZiffer;
      }
      board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN();
      return board;
    }

    /// <summary>As the form: solution from a "Crek" copy, and each change prunes the peers.</summary>
    internal static SudokuBoard MitLoesung(string sGitter)
    {
      var board = Laden("C", sGitter);
      var crek = Laden("Crek", sGitter);
      Assert.Equal(1, crek.SUD_ITERATIV_LOESEN(3));
      for (int i = 0; i < 81; i++)
      {
        board.Zelle[i].Ergebnis = crek.Zelle[i].Ergebnis;
        board.Zelle[i].GeAEndert += (s, e) => board.LOESCHE_UNMOEGL_KANDIDATEN(((ClsSudZelle)s).Index);
      }
      board.MitLoesung = true;
      board.Level = 8;
      return board;
    }

    internal static string Werte(SudokuBoard board)
    {
      var sWerte = new char[81];
      for (int i = 0; i < 81; i++) sWerte[i] = (char)('0' + board.Zelle[i].Wert);
      return new string(sWerte);
    }

    [Theory]
    [InlineData(Eindeutig, 1)]
    [InlineData(Zweideutig, 2)]
    [InlineData(Doppelt, 0)]
    public void IterativeSolverCountsSolutions(string sGitter, int iAnzahl)
    {
      var crek = Laden("Crek", sGitter);
      Assert.Equal(iAnzahl, crek.SUD_ITERATIV_LOESEN(3));
      if (iAnzahl == 1)
        for (int i = 0; i < 81; i++) Assert.Equal(Loesung[i] - '0', crek.Zelle[i].Ergebnis);
    }

    [Fact]
    public void StepSolverSolvesTheFirstGridWithoutGuessing()
    {
      var board = MitLoesung(Eindeutig);
      for (int n = 0; n < 200 && board.ANZAHL_UNGELOEST() > 0; n++)
        Assert.True(board.NAECHSTER_LOESUNGSSCHRITT(true, true), "kein Schritt bei " + board.STAND());
      Assert.Equal(Loesung, Werte(board));
    }

    [Fact]
    public void PlacedValueLeavesItsColourGroupToo()
    {
      var board = new SudokuBoard("C", 3, 3, 0);
      board.Zelle[0].Wert = 5;
      Assert.Equal(24, board.LOESCHE_UNMOEGL_KANDIDATEN(0)); // 8 row, 8 column, 4 block, 4 colour
      Assert.False(board.Zelle[30].fIstKandidatInZelle(5));
      Assert.True(board.Zelle[31].fIstKandidatInZelle(5));
    }

    [Fact]
    public void NewGridIsFullAndValid()
    {
      var board = new SudokuBoard("C", 3, 3, 0);
      Assert.True(board.SUD_REKURSIV_NEU());
      Assert.Equal(0, board.SUD_ERGEBNIS_TESTEN());
    }

    [Fact]
    public void ResultCheckFlagsDoublesBeforeGaps()
    {
      Assert.Equal(5000, Laden("C", Doppelt).SUD_ERGEBNIS_TESTEN());
      Assert.Equal(1000, Laden("C", Eindeutig).SUD_ERGEBNIS_TESTEN());
      Assert.Equal(0, Laden("C", Loesung).SUD_ERGEBNIS_TESTEN());
    }

    [Fact]
    public void HintGoesFirstToTheCellWithTheEmptiestHouse()
    {
      // r6c0 and r7c3 both take a hidden single. r6c0's row has 5 open cells, every house of r7c3
      // at least 6; only the product of the three counts (280 against 252) would put r7c3 first.
      var board = MitLoesung("....2....42.........64....8..2..46..............8..73..5.3.6.9...4..8.........2.3");
      Assert.True(board.NAECHSTER_LOESUNGSSCHRITT(true, true));
      Assert.Equal(2, board.Zelle[54].Wert);
      Assert.Equal(0, board.Zelle[66].Wert);
    }

    [Fact]
    public void SixteenBySixteenGridHasItsColourGroupsToo()
    {
      var board = new SudokuBoard("C", 4, 4, 0);
      board.Zelle[255].Wert = 5;
      Assert.Equal(48, board.LOESCHE_UNMOEGL_KANDIDATEN(255)); // 15 row, 15 column, 9 block, 9 colour
      Assert.False(board.Zelle[187].fIstKandidatInZelle(5)); // r11c11, the same place in its block
      Assert.True(board.Zelle[186].fIstKandidatInZelle(5));
    }

    /// <summary>Swapping the pair of these rectangles breaks a colour group, so they are no
    /// deadly pattern: one with three bivalue corners, one with three solved corners.</summary>
    [Theory]
    [InlineData("9..2.4.6.72.5....8..........4...5.2.....1.....8.3........8.............18.6....9.")]
    [InlineData("............2...4..17..9.3.24...............46.........2.........3.8.9..1...527..")]
    public void SolvingTakesNoRectangleTheColourGroupsBreak(string sGitter)
    {
      var board = MitLoesung(sGitter);
      for (int n = 0; n < 200 && board.ANZAHL_UNGELOEST() > 0; n++)
        Assert.True(board.NAECHSTER_LOESUNGSSCHRITT(true, false), "kein Schritt bei " + board.STAND());
      for (int i = 0; i < 81; i++) Assert.Equal(board.Zelle[i].Ergebnis, board.Zelle[i].Wert);
    }

    [Fact]
    public void BugLiteWithAStepLimitStopsThereAndKeepsItsCount()
    {
      // Rows 0 and 1 in columns 0, 3, 6 hold {1,2} {1,3} {2,3}, r1c6 also the 4: it loses 2 and 3.
      // Rows 6 and 7 in columns 1, 4, 7 repeat that with {2,3,4,5} twice, which removes nothing.
      var board = new SudokuBoard("C", 3, 3, 0) { MitLoesung = true };
      int[] iMaske = { 3, 5, 6, 3, 5, 14, 3, 5, 30, 3, 5, 30 };
      int[] iZelle = { 0, 3, 6, 9, 12, 15, 55, 58, 61, 64, 67, 70 };
      for (int k = 0; k < iZelle.Length; k++) board.Zelle[iZelle[k]].Kandidaten = iMaske[k];
      Assert.Equal(2, board.BUG_LITE(1));
      Assert.Equal(1, board.ALLE_TIPPS_MAX);
      Assert.Equal(8, board.ALLE_TIPPS_SCHRITT(1).Zelle[15].Kandidaten);
      Assert.Equal(14, board.Zelle[15].Kandidaten);
    }

    [Fact]
    public void SueDeCoqWithAStepLimitReportsTheRecordedStep()
    {
      // r1c0 {1,3} and r1c1 {2,4} (r1c2 solved) with r0c0 {1,2} in their block and r1c5 {3,4} in
      // their row: the rest of block 0 loses 1 and 2, the rest of row 1 loses 3 and 4.
      var board = new SudokuBoard("C", 3, 3, 0);
      board.Zelle[0].Kandidaten = 3;
      board.Zelle[9].Kandidaten = 5;
      board.Zelle[10].Kandidaten = 10;
      board.Zelle[11].Wert = 5;
      board.Zelle[14].Kandidaten = 12;
      Assert.Equal(20, board.SolveSueDeCoq(5));
      Assert.Equal(1, board.ALLE_TIPPS_MAX);
      Assert.Equal(508, board.ALLE_TIPPS_SCHRITT(1).Zelle[20].Kandidaten);
      Assert.Equal(511, board.Zelle[20].Kandidaten);
    }
  }
}
