namespace MitaRex
{
  public partial class SudokuBoard
  {
    // TODO(helper)
    private int fFRANKEN_MUTANT_SWORDFISH_NNN_MMM(int iKandidat, int[] iKandiIndex, byte b1, byte b2, byte b3,
      byte c1, byte c2, byte c3, int iTechnik, int iMaxSchritt) { return 0; }
    private int fFRANKEN_MUTANT_JELLYFISH_NNNN_MMMM(int iKandidat, int[] iKandiIndex, byte b1, byte b2, byte b3, byte b4,
      byte c1, byte c2, byte c3, byte c4, int iTechnik, int iMaxSchritt) { return 0; }
  }
}
