using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SudoGu.Tests
{
  /// <summary>
  /// Shows the form as Main does. Frm_Closing writes FadoGu.dat and FadoGu.suG to the program
  /// folder, which under the test host is the SDK's; the tests point it at a folder of their own.
  /// </summary>
  public abstract class FormTest : IDisposable
  {
    protected readonly string sOrdner = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
    protected FrmSudoGu frm;

    protected static FieldInfo Feld(string sName) => typeof(FrmSudoGu).GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance);

    protected FrmSudoGu Starten()
    {
      Directory.CreateDirectory(sOrdner);
      frm = new FrmSudoGu();
      Feld("sProgrPfad").SetValue(frm, sOrdner);
      frm.Show();
      Application.DoEvents();
      return frm;
    }

    public virtual void Dispose()
    {
      if (frm != null && !frm.IsDisposed) frm.Close();
      Directory.Delete(sOrdner, true);
    }
  }
}
