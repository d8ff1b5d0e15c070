namespace MitaRex
{
  public partial class SudokuBoard
  {
    // TODO(helper)
    public int FindStrongLinkPatterns(int iMaxSchritt) { return 0; }
    public int FINNED_X_WING(int iMaxSchritt) { return 0; }
  }
}
