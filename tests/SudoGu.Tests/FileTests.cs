/*
 * Integration tests that drive the main form through reflection. Rufe calls private methods of
 * FrmSudoGu, and Feld reads its private fields. xUnit builds a new instance for each test, so the
 * constructor's Starten runs before every test. The tests cover saving and reloading .suG files
 * with their steps, txt export and import, clipboard paste and copy, refusal of short files, the
 * files written on closing, and cancelling the save prompt.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MitaRex;
using SudoGuCls3;
using Xunit;

namespace SudoGu.Tests
{
  public class FileTests : FormTest
  {
    const string sEindeutig = "...3.6149.497..32.32....7...1.6....49......7......4..52.....5..591....634.359.2..";

    public FileTests() => Starten();

    /// <summary>
    /// Invoke wraps any exception from the called method in a TargetInvocationException.
    /// </summary>
    object Rufe(string sName, params object[] args) => typeof(FrmSudoGu).GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, args);
    SudokuBoard Board => (SudokuBoard)Feld("board").GetValue(frm);
    SudoGuSchrittweise Stepper => (SudoGuSchrittweise)Feld("stepper").GetValue(frm);
    string Status => frm.Controls.Find("lblStatus", true).Single().Text;
    string Vorgaben => string.Concat(Board.Zelle.Select(z => z.Vorgabe == 0 ? "." : z.Vorgabe.ToString()));
    int[] Werte => Board.Zelle.Select(z => z.Wert).ToArray();

    string Datei(string sName, string sInhalt)
    {
      File.WriteAllText(sOrdner + sName, sInhalt);
      return sOrdner + sName;
    }

    [Fact]
    public void SavedSuGOpensWithTheSameGivensAndSteps()
    {
      // Three cells short of the solution, so each solving step sets a value its peers no longer
      // hold as a candidate.
      string sFast = ".583261491497583263261497588156729349348.567267293481528746359159128746346359128.";
      // Two solving clicks store two steps, so SchrittMax is 2 before the save and must be 2 again
      // after the load.
      Rufe("DATEI_IMPORT_3x3", Datei("fast.txt", sFast));
      Rufe("mI_LoesSchritt_Click", null, EventArgs.Empty);
      Rufe("mI_LoesSchritt_Click", null, EventArgs.Empty);
      int[] werte = Werte;
      Assert.Equal(2, Stepper.SchrittMax);
      Rufe("DATEI_SCHREIBEN", sOrdner + "s.suG", false, false);
      // Loading a different grid first makes sure the givens and values asserted afterwards come
      // from s.suG and not from the board's earlier state.
      Rufe("DATEI_IMPORT_3x3", Datei("eind.txt", sEindeutig));
      Rufe("DATEI_LESEN", sOrdner + "s.suG", Board);
      Assert.Equal(sFast, Vorgaben);
      Assert.Equal(werte, Werte);
      Assert.Equal(2, Stepper.SchrittMax);
    }

    [Fact]
    public void ExportedTxtImportsAsTheSameGrid()
    {
      Rufe("DATEI_IMPORT_3x3", Datei("eind.txt", sEindeutig));
      Rufe("DATEI_SCHREIBEN", sOrdner + "e.txt", true, true);
      // Blanking every 4 gives a different grid, so the final check can only pass if e.txt itself
      // was imported.
      Rufe("DATEI_IMPORT_3x3", Datei("zwei.txt", sEindeutig.Replace('4', '.')));
      Rufe("DATEI_IMPORT_3x3", sOrdner + "e.txt");
      Assert.Equal(sEindeutig, Vorgaben);
      Assert.Contains("'...\\e.txt' importiert", Status);
    }

    [Fact]
    public void PastedGridTextLoadsFromTheClipboardAndCopyGivesItBack()
    {
      Clipboard.SetText(sEindeutig);
      Rufe("mI_DEinfuegen_Click", null, EventArgs.Empty);
      Assert.Equal(sEindeutig, Vorgaben);
      Assert.StartsWith("Sudoku '...\\ZwischenAblage' importiert", Status);
      Clipboard.SetText("x");
      ((System.Threading.Thread)Feld("MeinThread").GetValue(frm)).Join();
      Rufe("mI_DKopieren_Click", null, EventArgs.Empty);
      Assert.Equal(sEindeutig, Clipboard.GetText());
    }

    [Theory]
    [InlineData("kurz.txt", "Error DI7")]
    [InlineData("kurz.suG", "Error DL1")]
    public void ShortFileIsRefusedWithItsErrorAndTheBoardStays(string sName, string sFehler)
    {
      int[] werte = Werte;
      // Eighty characters is one short of the 81 cells.
      Rufe("DATEI_IMPORT_3x3", Datei(sName, sEindeutig.Substring(0, 80)));
      Assert.StartsWith(sFehler, Status);
      Assert.Equal(werte, Werte);
    }

    /// <summary>The last folder is kept as one byte a character; a folder name beyond Latin-1
    /// (here with '€') still lets the puzzle be saved.</summary>
    [Theory]
    [InlineData("")]
    [InlineData("Rätsel€")]
    public void ClosingWritesSettingsAndLastPuzzleOnce(string sLetztOrdner)
    {
      Feld("sLetztPfad").SetValue(frm, sOrdner + sLetztOrdner);
      int iClosing = 0;
      frm.Closing += (s, e) => iClosing++;
      string vorgaben = Vorgaben.Replace('.', '0');
      Rufe("mI_Dbeenden_Click", null, EventArgs.Empty);
      Assert.Equal(1, iClosing);
      Assert.True(frm.IsDisposed);
      Assert.True(File.Exists(sOrdner + "FadoGu.dat"));
      // Bytes 3 to 83 of FadoGu.suG are read as the givens, with '0' for empty cells.
      Assert.Equal(vorgaben, System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(sOrdner + "FadoGu.suG"), 3, 81));
    }

    [Fact]
    public void CancelAtTheSavePromptOnClosingKeepsTheFormAndTheTypedDigits()
    {
      bool[] bOpti = (bool[])Feld("bOpti").GetValue(frm);
      bOpti[3] = true;
      Rufe("btnLeeren_Click", null, EventArgs.Empty);
      // Cell 0 is selected, so the D5 key sets the value that the last assertion checks.
      Feld("iLetzInd").SetValue(frm, 0);
      Rufe("Frm_KeyUp", frm, new KeyEventArgs(Keys.D5));
      string sFrage = null;
      // Close blocks while the modal prompt is open, so a timer polls every 200 ms for the prompt,
      // records its control texts and presses Cancel.
      var uhr = new Timer { Interval = 200 };
      uhr.Tick += (s, e) =>
      {
        Form Box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != frm && f.Visible && f.Text == "FadoGu V1.4 [C#-2010/13]");
        if (Box == null) return;
        uhr.Stop();
        sFrage = string.Join(" ", Box.Controls.Cast<Control>().Select(c => c.Text));
        Box.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
      };
      uhr.Start();
      frm.Close();
      uhr.Dispose();
      bOpti[3] = false;
      Assert.Contains("Cancel", sFrage);
      Assert.False(frm.IsDisposed);
      Assert.Equal(5, Board.Zelle[0].Wert);
    }
  }
}
