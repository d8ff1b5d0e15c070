/*
 * A fixed-size options dialog with six check boxes and three radio buttons. Each control is
 * exposed through a read/write property, so the caller can preset the controls before showing the
 * dialog and read them back afterwards. Tag is cleared when the form is built and again each time
 * it becomes visible. btnOk_Click sets Tag to "Ok", so after the dialog closes the caller can
 * compare Tag to tell an Ok close from any other.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SudoGuCls3
{
  /// <summary>
  /// Optionen: cBxN steht für bOpti[N-1], rBtn1..3 für die Kandidatenart Punkte, Ziffern, kompakt.
  /// Den Ok-Knopf legt das Hauptformular selbst an; Tag ist "Ok" nur nach dessen Klick.
  /// </summary>
  public class FrmOption : Form
  {
    private CheckBox cBx1;
    private CheckBox cBx2;
    private CheckBox cBx3;
    private CheckBox cBx9;
    private CheckBox cBx11;
    private CheckBox cBx12;
    private GroupBox gBxKandiArt;
    private RadioButton rBtn1;
    private RadioButton rBtn2;
    private RadioButton rBtn3;

    public FrmOption()
    {
      InitializeComponent();
      Tag = String.Empty;
    }

    public bool cBx1Check { get { return cBx1.Checked; } set { cBx1.Checked = value; } }
    public bool cBx2Check { get { return cBx2.Checked; } set { cBx2.Checked = value; } }
    public bool cBx3Check { get { return cBx3.Checked; } set { cBx3.Checked = value; } }
    public bool cBx9Check { get { return cBx9.Checked; } set { cBx9.Checked = value; } }
    public bool cBx11Check { get { return cBx11.Checked; } set { cBx11.Checked = value; } }
    public bool cBx12Check { get { return cBx12.Checked; } set { cBx12.Checked = value; } }
    public bool rBtn1Check { get { return rBtn1.Checked; } set { rBtn1.Checked = value; } }
    public bool rBtn2Check { get { return rBtn2.Checked; } set { rBtn2.Checked = value; } }
    public bool rBtn3Check { get { return rBtn3.Checked; } set { rBtn3.Checked = value; } }

    public void btnOk_Click(object sender, EventArgs e)
    {
      Tag = "Ok";
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      // Clearing Tag on every show stops an "Ok" left from an earlier showing from counting for
      // this one.
      if (Visible) Tag = String.Empty;
      base.OnVisibleChanged(e);
    }

    /// <summary>
    /// Each call places a box at x 24 and adds it to the form's own Controls, not to the group box;
    /// the callers step the tops 40 pixels apart from 24 to 224.
    /// </summary>
    private CheckBox fNEUE_CHECKBOX(string sText, int iTop)
    {
      CheckBox cBx = new CheckBox();
      cBx.Location = new Point(24, iTop);
      cBx.Size = new Size(400, 28);
      cBx.Text = sText;
      Controls.Add(cBx);
      return cBx;
    }

    /// <summary>
    /// The three radio buttons share gBxKandiArt as their container, so WinForms lets only one of
    /// them be checked; none is checked here, so the caller must set one.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.Font = new Font("Arial", 11.25F, FontStyle.Bold);
      this.ForeColor = Color.Navy;
      this.BackColor = Color.Lavender;
      cBx1 = fNEUE_CHECKBOX("Kandidaten anzeigen", 24);
      cBx2 = fNEUE_CHECKBOX("Fehler sofort anzeigen", 64);
      cBx3 = fNEUE_CHECKBOX("Hover-Effekt der Maus", 104);
      cBx9 = fNEUE_CHECKBOX("Laufzeit anzeigen", 144);
      cBx11 = fNEUE_CHECKBOX("Falsche Eingaben blockieren", 184);
      cBx12 = fNEUE_CHECKBOX("Neue Sudokus ohne Symmetrie erstellen", 224);
      gBxKandiArt = new GroupBox();
      gBxKandiArt.Location = new Point(460, 24);
      gBxKandiArt.Size = new Size(231, 140);
      gBxKandiArt.Text = "Kandidaten als";
      rBtn1 = new RadioButton();
      rBtn1.Location = new Point(16, 30);
      rBtn1.Size = new Size(200, 28);
      rBtn1.Text = "Punkte";
      rBtn2 = new RadioButton();
      rBtn2.Location = new Point(16, 64);
      rBtn2.Size = new Size(200, 28);
      rBtn2.Text = "Ziffern";
      rBtn3 = new RadioButton();
      rBtn3.Location = new Point(16, 98);
      rBtn3.Size = new Size(200, 28);
      rBtn3.Text = "kompakt";
      gBxKandiArt.Controls.Add(rBtn1);
      gBxKandiArt.Controls.Add(rBtn2);
      gBxKandiArt.Controls.Add(rBtn3);
      this.Controls.Add(gBxKandiArt);
      this.ClientSize = new Size(715, 355);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Name = "FrmOption";
      this.ResumeLayout(false);
    }
  }
}
