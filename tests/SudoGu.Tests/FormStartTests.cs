using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ValvaRa;
using Xunit;

namespace SudoGu.Tests
{
  public class FormStartTests : IDisposable
  {
    // Frm_Closing writes FadoGu.dat and FadoGu.suG to the program folder, which under the test host
    // is the SDK's; the tests point it at a folder of their own.
    readonly string sOrdner = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;

    public void Dispose() => Directory.Delete(sOrdner, true);

    static FieldInfo Feld(string sName) => typeof(FrmSudoGu).GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance);

    FrmSudoGu Starten()
    {
      Directory.CreateDirectory(sOrdner);
      var frm = new FrmSudoGu();
      Feld("sProgrPfad").SetValue(frm, sOrdner);
      frm.Show();
      Application.DoEvents();
      frm.Refresh();
      return frm;
    }

    [Fact]
    public void StartLaysOutTheGridAndLoadsAPuzzle()
    {
      var frm = Starten();
      try
      {
        var rahmen = frm.Controls.Find("gBRahmen", false).Single();
        var zellen = rahmen.Controls.OfType<UcSudoku>().ToArray();
        Assert.Equal(81, zellen.Length);
        Assert.Equal(9, zellen.Select(z => z.Left).Distinct().Count());
        Assert.Equal(9, zellen.Select(z => z.Top).Distinct().Count());
        Assert.All(zellen, z => Assert.True(rahmen.ClientRectangle.Contains(z.Bounds) && z.Width > 20));
        Assert.InRange(zellen.Count(z => z.Controls[0].Text.Length == 1), 17, 80);
      }
      finally { frm.Close(); }
    }

    [Fact]
    public void OptionAndCandidateStyleSetBeforeCloseAreSetAfterTheNextLoad()
    {
      var frm = Starten();
      ((bool[])Feld("bOpti").GetValue(frm))[8] = true;
      Feld("icKandiArt").SetValue(frm, (byte)3);
      frm.Close();
      frm = Starten();
      try
      {
        Assert.Equal(Enumerable.Range(0, 15).Select(i => i == 8), (bool[])Feld("bOpti").GetValue(frm));
        Assert.Equal((byte)3, Feld("icKandiArt").GetValue(frm));
      }
      finally { frm.Close(); }
    }
  }
}
