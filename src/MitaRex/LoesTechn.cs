namespace MitaRex
{
  /// <summary>Lösungstechniken; die Werte sind die Techniknummern des Lösers.</summary>
  public enum LoesTechn : byte
  {
    // TODO(helper): complete from T_NAME and SudokuConstants
    MultiValueXWING = 59,
    AlmostPieEyed = 71,
    DeadlyPattern = 72,
    ReispilzTriple = 73,
  }
}
