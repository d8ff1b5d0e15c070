namespace MitaRex
{
  public partial class SudokuBoard
  {
    // TODO(helper): fGRID_SUCHEN
    private int fGRID_SUCHEN(int iKandidat, int iErsteBasis, int[] iKandiIndex, int iStart, int[] iPuffer,
      byte bBasisTyp, byte bDeckTyp, byte bFinTyp, int iTechnik, int iMaxSchritt) { return 0; }
  }
}
