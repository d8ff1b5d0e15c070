/*
 * Saves the grid frame as a picture through the menu handler, then opens FadoGu.jpg in the test
 * folder. The image must match gBRahmen's size and contain more than one colour.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SudoGu.Tests
{
  public class ScreenshotTests : FormTest
  {
    const BindingFlags Privat = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void AlsBildSpeichernWritesThePictureOfTheGridFrameInTheProgramFolder()
    {
      Starten();
      // Without the stand-in this throws here instead of stopping on the handler's error box.
      DLLapi.GetDesktopWindow();
      typeof(FrmSudoGu).GetMethod("mI_Dbildspeichern_Click", Privat)
        .Invoke(frm, new[] { typeof(FrmSudoGu).GetField("mI_Dbildspeichern", Privat).GetValue(frm), EventArgs.Empty });
      using (var bild = new Bitmap(sOrdner + "FadoGu.jpg"))
      {
        Assert.Equal(frm.Controls.Find("gBRahmen", false).Single().Size, bild.Size);
        // Distinct().Skip(1).Any() holds only when at least two colours occur, so a blank
        // single-colour image fails.
        Assert.True(Enumerable.Range(0, bild.Width * bild.Height).Select(i => bild.GetPixel(i % bild.Width, i / bild.Width)).Distinct().Skip(1).Any());
      }
    }
  }
}
