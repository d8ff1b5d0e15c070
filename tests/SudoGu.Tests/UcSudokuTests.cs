/*
 * Paints a cell control whose cell has no candidates and passes if that raises no exception; a
 * nested subclass reaches the protected OnPaint.
 */
using System.Windows.Forms;
using ValvaRa;
using Xunit;
using ZendaRix;

namespace SudoGu.Tests
{
  public class UcSudokuTests
  {
    class Zelle : UcSudoku
    {
      public void Malen() => OnPaint(new PaintEventArgs(CreateGraphics(), ClientRectangle));
    }

    [Fact]
    public void AnEmptyCellWithoutCandidatesPaintsInTheCompactStyle()
    {
      var zelle = new ClsSudZelle { Kandidaten = 0 };
      using (var uc = new Zelle())
      {
        uc.INIT(ref zelle, 0, 54, 54, 50, true, false, false, false, 3);
        // No assertion follows, so only an exception here fails the test.
        uc.Malen();
      }
    }
  }
}
