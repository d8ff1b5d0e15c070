/*
 * Drives the form's hint, step, marking, option and help handlers through reflection, the way
 * clicks and keys reach them. Results are read back from labels, cell colours and the private
 * board. Each test loads its grid through the program's command-line path by setting the static
 * sArgument and bArgusDa fields before the form is created. Dispose resets bArgusDa because a
 * static field stays set for every later form in the same test process.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MitaRex;
using SudoGuCls3;
using ValvaRa;
using Xunit;
using static SudoGu.Tests.SudokuBoardTests;

namespace SudoGu.Tests
{
  public class HintJobTests : FormTest
  {
    public override void Dispose()
    {
      base.Dispose();
      typeof(FrmSudoGu).GetField("bArgusDa", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    /// <summary>Starts the program with the grid as its command line file, as a user would.</summary>
    void Starten(string sGitter)
    {
      Directory.CreateDirectory(sOrdner);
      File.WriteAllText(sOrdner + "gitter.txt", sGitter);
      // Both statics must be set before the form is created, because the test expects the grid
      // file to be loaded during start.
      typeof(FrmSudoGu).GetField("sArgument", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new[] { sOrdner + "gitter.txt" });
      typeof(FrmSudoGu).GetField("bArgusDa", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
      Starten();
    }

    T Feld<T>(string sName) => (T)typeof(FrmSudoGu).GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);

    /// <summary>
    /// Handlers are private instance methods taking (sender, EventArgs); sender stays null unless a
    /// test passes the clicked button.
    /// </summary>
    void Klick(string sHandler, object sender = null) =>
      typeof(FrmSudoGu).GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new[] { sender, EventArgs.Empty });

    /// <summary>
    /// Only Frm_KeyUp is invoked, with the form as sender; none of these tests needs KeyDown.
    /// </summary>
    void Taste(Keys Taste) =>
      typeof(FrmSudoGu).GetMethod("Frm_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { frm, new KeyEventArgs(Taste) });

    string Text(string sLabel) => Feld<Label>(sLabel).Text;

    /// <summary>
    /// Ascending indices of cells whose FARBE equals the colour, so they compare directly with
    /// expected index lists.
    /// </summary>
    int[] Gefaerbt(Color Farbe) => Enumerable.Range(0, 81).Where(i => Feld<UcSudoku[]>("cellControls")[i].FARBE == Farbe).ToArray();

    [Fact]
    public void TipNamesColoursShowsAndDoesTheStepWhileTheButtonWalks()
    {
      Starten(Eindeutig);
      // The first stage only names the technique and colours cells 72 to 80 Moccasin; the button
      // Tag "??" marks the next stage.
      Klick("mI_LoesTipp_Click");
      Assert.Equal("Lösungstipp: <Versteckter Einzelgänger>", Text("lblStatus"));
      Assert.Equal(Enumerable.Range(72, 9), Gefaerbt(Color.Moccasin));
      Assert.Equal("??", Feld<Button>("btnLoesungsTipp").Tag);

      // The second click names the value 6 and colours cells Khaki and Silver, but cell 73 still
      // holds 0 and the Tag moves to ">>".
      Klick("btnLoesungsTipp_Click");
      Assert.Equal("Tipp:  <Versteckter Einzelgänger> liefert Wert: 6", Text("lblStatus"));
      Assert.Equal(new[] { 77, 79, 80 }, Gefaerbt(Color.Khaki));
      Assert.Equal(new[] { 5, 70 }, Gefaerbt(Color.Silver));
      Assert.Equal(0, Feld<SudokuBoard>("board").Zelle[73].Wert);
      Assert.Equal(">>", Feld<Button>("btnLoesungsTipp").Tag);

      // The third click places the 6 in cell 73 as step 1 of 1 and returns the Tag to "?".
      Klick("btnLoesungsTipp_Click");
      Assert.Equal(6, Feld<SudokuBoard>("board").Zelle[73].Wert);
      Assert.Equal("Schritt 1 / 1", Text("lblinfo"));
      Assert.Equal("33 + 48 = 81", Text("lblRest"));
      Assert.Equal("?", Feld<Button>("btnLoesungsTipp").Tag);
    }

    [Fact]
    public void ShownStepPaintsRedEveryCandidateItRemovesFromACell()
    {
      Starten(".................97146......3.7.4...8...9...4.....632.2....189......87...9.......");
      // The 40-pass bound keeps the test from looping forever if the expected <Nackter 2er> step
      // never comes.
      for (int n = 0; n < 40 && !Text("lblStatus").EndsWith("<Nackter 2er> entfernt Kandidat: 2,5"); n++)
      {
        Klick("mI_LoesSchritt_Click");
        Klick("mI_LoesSchrittZeigen_Click");
      }
      UcSudoku[] Zellen = Feld<UcSudoku[]>("cellControls");
      // Cells 24 and 75 are Khaki and 72 and 78 PaleTurquoise; the removed 5 in 72 and the 2 and 5
      // in 78 are drawn red.
      Assert.Equal(new[] { 24, 75 }, Gefaerbt(Color.Khaki));
      Assert.Equal(new[] { 72, 78 }, Gefaerbt(Color.PaleTurquoise));
      Assert.Equal((Color.Red, Color.Red, Color.Red), (Zellen[72].KANDIDAT_FARBE(5), Zellen[78].KANDIDAT_FARBE(2), Zellen[78].KANDIDAT_FARBE(5)));
    }

    [Fact]
    public void KeysAndButtonsUndoRedoAndResetTheSteps()
    {
      Starten(Eindeutig);
      SudokuBoard board = Feld<SudokuBoard>("board");
      // Werte turns the values into a string, so each step's state can be compared later.
      string sStart = Werte(board);
      Klick("mI_LoesSchritt_Click");
      string sEins = Werte(board);
      Klick("mI_LoesSchritt_Click");
      string sZwei = Werte(board);

      // F7 goes back one step and Back goes to step 0; lblRest then reads 32 + 49, one value fewer
      // than the 33 + 48 after the first step in the first test.
      Taste(Keys.F7);
      Assert.Equal(("Schritt 1 / 2", sEins), (Text("lblinfo"), Werte(board)));
      Taste(Keys.Back);
      Assert.Equal(("Schritt 0 / 2", sStart, "32 + 49 = 81"), (Text("lblinfo"), Werte(board), Text("lblRest")));
      // btnSchrittVor reaches step 1 and F8 step 2; a further F8 at the last step only shows a tip
      // and keeps step and values.
      Klick("btnSchrittVor_Click");
      Taste(Keys.F8);
      Assert.Equal(("Schritt 2 / 2", sZwei), (Text("lblinfo"), Werte(board)));
      Taste(Keys.F8);
      Assert.StartsWith("Tipp:  <", Text("lblStatus"));
      Assert.Equal(("Schritt 2 / 2", sZwei), (Text("lblinfo"), Werte(board)));

      Klick("btnSchrittZurück_Click");
      Assert.Equal(("Schritt 1 / 2", sEins), (Text("lblinfo"), Werte(board)));
      // The reset returns the start values but keeps both steps, so the counter reads 0 / 2.
      Klick("btnSchrittNull_Click");
      Assert.Equal(("Sudoku zurückgesetzt...", "Schritt 0 / 2", sStart), (Text("lblStatus"), Text("lblinfo"), Werte(board)));
    }

    [Fact]
    public void DigitButtonsMarkTheirCandidatesPairsMarkBivalueCellsAndDashClears()
    {
      Starten(Eindeutig);
      Taste(Keys.F12);
      SudokuBoard board = Feld<SudokuBoard>("board");
      Button[] Knoepfe = Feld<GroupBox>("gBNrButton").Controls.OfType<Button>().ToArray();
      Button Sieben = Knoepfe.Single(b => b.Text == "7");

      // The first click on 7 colours every cell holding candidate 7 WhiteSmoke and clears the
      // button image; the second click undoes both.
      Klick("BtnNr_Click", Sieben);
      Assert.Equal(Enumerable.Range(0, 81).Where(i => board.Zelle[i].fIstKandidatInZelle(7)), Gefaerbt(Color.WhiteSmoke));
      Assert.Null(Sieben.Image);
      Klick("BtnNr_Click", Sieben);
      Assert.Empty(Gefaerbt(Color.WhiteSmoke));
      Assert.NotNull(Sieben.Image);

      // oo marks exactly the two-candidate cells, and at least one must exist for the check to
      // mean anything; - clears every mark.
      Klick("BtnNr_Click", Knoepfe.Single(b => b.Text == "oo"));
      Assert.Equal(Enumerable.Range(0, 81).Where(i => board.Zelle[i].KandidatAnzahl == 2), Gefaerbt(Color.WhiteSmoke));
      Assert.NotEmpty(Gefaerbt(Color.WhiteSmoke));
      Klick("BtnNr_Click", Knoepfe.Single(b => b.Text == "-"));
      Assert.Empty(Gefaerbt(Color.WhiteSmoke));
    }

    [Fact]
    public void OptionsApplyOnOkOnlyAndOkChecksTheGridWhenErrorsAreShown()
    {
      Starten(Zweideutig);
      FrmOption Dialog = Feld<FrmOption>("FrmOptionen");
      bool bMitOk = false;
      // mI_Option_Click does not return while the dialog is open, so the dialog is answered from
      // VisibleChanged. BeginInvoke defers that until the dialog's own message loop runs.
      Dialog.VisibleChanged += (s, e) =>
      {
        if (!Dialog.Visible) return;
        Dialog.BeginInvoke(new Action(() =>
        {
          Dialog.cBx1Check = Dialog.cBx2Check = Dialog.rBtn3Check = true;
          // The dialog's single Button is its OK; plain Close must leave every option unchanged.
          if (bMitOk) Dialog.Controls.OfType<Button>().Single().PerformClick();
          else Dialog.Close();
        }));
      };

      Klick("mI_Option_Click");
      // Closing without OK leaves bOpti[0] and bOpti[1] false, icKandiArt at 2 and no message.
      Assert.Equal((false, false, (byte)2, ""), (Feld<bool[]>("bOpti")[0], Feld<bool[]>("bOpti")[1], Feld<byte>("icKandiArt"), Text("lblStatus")));

      bMitOk = true;
      Klick("mI_Option_Click");
      // With OK the three boxes become bOpti[0], bOpti[1] and candidate style 3, and the grid is
      // checked at once because errors are now shown.
      Assert.Equal((true, true, (byte)3), (Feld<bool[]>("bOpti")[0], Feld<bool[]>("bOpti")[1], Feld<byte>("icKandiArt")));
      Assert.Equal("...Sudoku UNGÜLTIG, mit mehreren Lösungen!", Text("lblStatus"));
    }

    [Fact]
    public void HelpWithoutHelpFileShowsTheAboutBox()
    {
      Starten(Eindeutig);
      string sKnoepfe = null;
      // The handler blocks while the box is open, so a WinForms timer on the same loop finds the
      // box by its title, joins its controls' texts and closes it.
      var Uhr = new Timer { Interval = 200 };
      Uhr.Tick += (s, e) =>
      {
        Form Box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "FadoGu V1.4 [C#-2010/13]");
        if (Box == null) return;
        Uhr.Stop();
        sKnoepfe = string.Join(" ", Box.Controls.Cast<Control>().Select(c => c.Text));
        Box.Close();
      };
      Uhr.Start();
      Klick("mI_HilfeZeigen_Click");
      Uhr.Dispose();
      Assert.Equal("OK", sKnoepfe);
    }
  }
}
