/*
 * Main window of a Sudoku program, kept as a partial Form class, together with the native calls it
 * uses for screen capture. The constructor sets up menus, tooltips, a clock label and the options
 * dialog, then calls C_INIT and creates a default 3 by 3 backup board. SUD_INIT rebuilds the grid
 * of UcSudoku cell controls whenever the box dimensions or puzzle type change, and resizes the
 * layout. CaptureScreen copies the primary screen into a bitmap through the DLLapi wrappers.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

using ZendaRix;
using MitaRex;
using SudoGuCls3;
using SudoGuCls4;
using ValvaRa;

namespace SudoGu {
    public partial class FrmSudoGu : Form {
        private EventHandler computationDone;
        /// <summary>
        /// The add and remove accessors forward to the private computationDone delegate, so code
        /// inside the class can invoke or test that field directly instead of going through the
        /// event.
        /// </summary>
        private event EventHandler OnSudokuErstellt {
            add { computationDone += value; }
            remove { computationDone -= value; }
        }
        int iTastNr;
        SudokuBoard board;
        SudokuBoard CheckBoard;
        SudokuBoard BackupBoard;
        SudokuBoard RatingBoard;
        SudoGuSchrittweise stepper;
        SudoGuSchrittweise CsStart;
        SudoGuSchrittweise CsStartThread;
        /// <summary>
        /// One control per board cell, indexed in the same order as their TabIndex; rebuilt by
        /// SUD_INIT whenever the grid size changes.
        /// </summary>
        UcSudoku[] cellControls;
        Thread MeinThread;

        Form FrmMomento;

        /// <summary>
        /// Returns a new bitmap the size of the primary screen only, and the caller owns it. The
        /// desktop device context is copied into the bitmap's device context with a straight raster
        /// copy.
        /// </summary>
        Bitmap CaptureScreen() {
            int iScreenWidth = Screen.PrimaryScreen.Bounds.Width;
            int iScreenHeight = Screen.PrimaryScreen.Bounds.Height;
            const int SRCCOPY = 0x00CC0020;
            Bitmap bmp = new Bitmap(iScreenWidth, iScreenHeight);
            Graphics g = Graphics.FromImage(bmp);
            IntPtr hdc1 = g.GetHdc();
            IntPtr hdc2 = DLLapi.GetDC(DLLapi.GetDesktopWindow());
            DLLapi.BitBlt(hdc1, 0, 0, iScreenWidth, iScreenHeight, hdc2, 0, 0, SRCCOPY);
            // The desktop DC from GetDC must be released with the same window handle, and the
            // Graphics HDC must be released before the Graphics is disposed, because the Graphics
            // object cannot be used while its HDC is held.
            DLLapi.ReleaseDC(DLLapi.GetDesktopWindow(), hdc2);
            g.ReleaseHdc(hdc1);
            g.Dispose();
            return bmp;
        }

        int mFensterBreite = 800;
        int mFensterHoehe = 710;
        byte puzzleType = 0;
        byte rowCount = 0;
        byte columnCount = 0;
        /// <summary>
        /// Starts at 8 and is overwritten by SUD_INIT as rowCount times columnCount; SUD_INIT
        /// compares against the old value to decide whether the number buttons need rebuilding.
        /// </summary>
        byte DigitCount = 8;
        byte icKandiArt = 2;
        int cellCount = 0;
        short iAnzLoesungen = 0;
        short iFehlerAnz = 0;
        short iTippAnz = 0;
        /// <summary>
        /// Reset to -1 by SUD_INIT each time the grid is rebuilt.
        /// </summary>
        int iLetzInd = -1;
        Label clockLabel = new Label();
        Hashtable HtStrgTaste = new Hashtable();
        bool bStrgTaste = false;
        bool bShiftTaste = false;
        bool bSchrittBetrieb = false;
        bool bAbbruch = false;
        bool bBleistiftModus = false;
        ToolTip toolTip = new ToolTip();
        FrmOption FrmOptionen = new FrmOption();
        OpenFileDialog DlgDatei = new OpenFileDialog();
        /// <summary>
        /// Option flags indexed by SudokuConstants values such as optKandiAnzeige; SUD_INIT reads
        /// and temporarily changes one of them.
        /// </summary>
        bool[] bOpti = new bool[15];
        bool bOptiBuchstabe = false;
        int mOptiBuchstabe = 0;
        string sProgrPfad = String.Empty;
        string sLetztPfad = String.Empty;
        static string[] sArgument;
        static bool bArgusDa = false;

        private Button btnSchrittVor;
        private Button btnSchrittNull;
        private Button TemplateButton;
        private Button pairsButton;
        private Button btnOkmehr;
        private PictureBox logoBox;
        private PictureBox pBFortSchritt;
        private Label lblRest;
        private Label lblinfo;
        private Label lblLevel;
        private Label lblStatus;
        private Label lblSchrittBetrieb;
        private GroupBox gBmehr;
        private GroupBox gBInfos;
        private GroupBox gBRahmen;
        private GroupBox gBNrButton;
        private ContextMenu ContMenu;
        private MainMenu mainMenu;
        private MenuItem mI_Datei;
        private MenuItem mI_Dspeichern;
        private MenuItem mI_Dimport;
        private MenuItem mI_Dexport;
        private MenuItem mI_Dbildkopie;
        private MenuItem mI_Dbildspeichern;
        private MenuItem mI_DspeichernV;
        private MenuItem mI_Dvorgabe;
        private MenuItem mI_Dbeenden;
        private MenuItem mI_FileItem01;
        private MenuItem mI_FileItem02;
        private MenuItem mI_FileItem03;
        private MenuItem mI_FileItem04;
        private TextBox moreCandidatesTextBox;
        private System.Windows.Forms.Timer logoTimer;
        private System.Windows.Forms.Timer clockTimer;
        private MenuItem mI_FileItem05;
        private MenuItem mI_DKopieren;
        private MenuItem mI_DEinfuegen;
        private MenuItem mI_DerstellenAusVorg;
        private Button btnSchrittZurueck;
        private Button btnLoesungSuchen;
        private Button btnLoesungsTipp;
        private MenuItem mI_Doeffnen;
        private MenuItem mI_LoesAnz;
        private MenuItem mI_LoesTipp;
        private MenuItem mI_LoesSchrittZeigen;
        private MenuItem mI_LoesSchritt;
        private MenuItem mI_LoesSuch;
        private MenuItem mI_LoesZei;
        private MenuItem mI_SolveItem01;
        private MenuItem mI_SolveItem02;
        private MenuItem mI_LevelMenu;
        private MenuItem mI_LOESG;
        private MenuItem mI_Opt;
        private MenuItem mI_HelpRoot;
        private MenuItem mI_Hilfe;
        private MenuItem mI_Ueber;
        private MenuItem mI_DexportKandi;
        private PictureBox hintIconPlain;
        private PictureBox hintIconDouble;
        private PictureBox hintIconTriple;
        private Button btnNeu;
        private Button btnAbbruch;
        private Button btnLeeren;
        private GroupBox gBrechts;
        private IContainer components;

        public FrmSudoGu() {
            InitializeComponent();
            ZEIG_MOOMENTO_FORM(true);
            logoBox.Image = this.Icon.ToBitmap();
            this.Text = "FadoGu © Sample Author 2013";
            FrmOptionen.BackgroundImage = this.BackgroundImage;
            FrmOptionen.Icon = this.Icon;
            FrmOptionen.Text = "FadoGu - " + mI_Opt.Text.ToUpper();

            int i;
            // The OK button is built in code and added to the options dialog, with its click
            // routed to the dialog's own btnOk_Click handler; DialogResult.OK also closes a
            // modally shown dialog.
            Button btn = new Button();
            btn.DialogResult = DialogResult.OK;
            btn.FlatStyle=FlatStyle.Flat;
            btn.ImageAlign=ContentAlignment.MiddleCenter;
            btn.Cursor = Cursors.Hand;
            btn.Left = 605;
            btn.Top = 295;
            btn.Width = 86;
            btn.Height = 41;
            btn.Text = btnOkmehr.Text;
            btn.BackColor = Color.Blue;
            btn.ForeColor = Color.White;
            btn.TextAlign = ContentAlignment.MiddleCenter;
            btn.Click += new System.EventHandler(FrmOptionen.btnOk_Click);
            FrmOptionen.Controls.Add(btn);
            this.Tag = "siz";

            // Each "$" placeholder in the submenu texts is replaced by the parent menu's own text.
            foreach (MenuItem M in mI_LOESG.MenuItems)
                M.Text = M.Text.Replace("$", mI_LOESG.Text);
            // Eight difficulty entries are added, all sharing Menu_W_Click; entries 4 to 6 are
            // then disabled and entry 7 is hidden.
            for(i=0; i<8; i++)
                mI_LevelMenu.MenuItems.Add(SudokuConstants.DifficultyNames[i], new EventHandler(Menu_W_Click));
            mI_LevelMenu.MenuItems[4].Enabled = false;
            mI_LevelMenu.MenuItems[5].Enabled = false;
            mI_LevelMenu.MenuItems[6].Enabled = false;
            mI_LevelMenu.MenuItems[7].Visible = false;

            ContMenu = new ContextMenu();

            // The clock label copies lblRest's colours and font and is placed inside lblRest's
            // right edge: 92 pixels in from its right side and 2 pixels down, so it overlays that
            // label; BringToFront keeps it on top.
            clockLabel.BackColor = lblRest.BackColor;
            clockLabel.ForeColor = lblRest.ForeColor;
            clockLabel.BorderStyle = BorderStyle.None;
            clockLabel.Width = 90;
            clockLabel.Height = lblRest.Height - 4;
            clockLabel.Left = lblRest.Left + lblRest.Width - 92;
            clockLabel.Top = lblRest.Top + 2;
            clockLabel.Font = lblRest.Font;
            clockLabel.TextAlign = ContentAlignment.MiddleRight;
            clockLabel.Tag = String.Empty;
            gBInfos.Controls.Add(clockLabel);
            clockLabel.BringToFront();

            toolTip.AutoPopDelay = 8000;
            toolTip.InitialDelay = 500;
            toolTip.ReshowDelay = 500;
            toolTip.ShowAlways = true;
            toolTip.SetToolTip(this.logoBox, "FadoGu V1.4 [C#-2010/13]");
            toolTip.SetToolTip(this.btnNeu, "neues Sudoku  erstellen");
            toolTip.SetToolTip(this.btnLeeren, "leeres Sudoku  erstellen");
            toolTip.SetToolTip(this.btnLoesungSuchen, " aktuelles Sudoku vom Computer lösen lassen");
            toolTip.SetToolTip(this.btnSchrittNull, "Rücksetzen des aktuellen Sudoku ");
            toolTip.SetToolTip(this.btnAbbruch, "Suchlauf abbrechen");
            toolTip.SetToolTip(this.btnSchrittZurueck, "wenn vorhanden, ein Lösungsschritt zurück");
            toolTip.SetToolTip(this.btnSchrittVor, "wenn vorhanden, ein Lösungsschritt vor oder vollständiger Lösungstipp");
            toolTip.SetToolTip(this.lblinfo, "Anzahl Lösungsschritte");
            toolTip.SetToolTip(this.lblRest, "Gelöst + Ungelöst = Gesamt");
            toolTip.SetToolTip(this.TemplateButton, "löscht FarbMarkierungen");
            toolTip.SetToolTip(this.pairsButton, "zeigt alle Kandidatenpaare");
            sProgrPfad = System.Windows.Forms.Application.StartupPath;
            // A trailing directory separator is added when missing so file names can be appended
            // to the program path directly.
            if (sProgrPfad[sProgrPfad.Length - 1] != System.IO.Path.DirectorySeparatorChar) 
              sProgrPfad += System.IO.Path.DirectorySeparatorChar;

            C_INIT();
            // Default backup board of 3 by 3 boxes and type 0, replaced by SUD_INIT with one
            // matching the current dimensions.
            BackupBoard = new SudokuBoard("Crek", 3, 3, 0);
        }

        /// <summary>
        /// Does nothing unless rows, columns or type differ from the stored values. Example: 3 rows
        /// and 3 columns give DigitCount 9 and cellCount 81; 2 and 3 give 6 and 36.
        /// </summary>
        public void SUD_INIT(byte iZeilenAnzahl, byte iSpaltenAnzahl, byte iSudokuTyp) {
            if (rowCount != iZeilenAnzahl || columnCount != iSpaltenAnzahl || puzzleType != iSudokuTyp) {
                this.Cursor = Cursors.WaitCursor;
                byte iZeiSpaMultiOld = DigitCount;
                rowCount = iZeilenAnzahl;
                columnCount = iSpaltenAnzahl;
                puzzleType = iSudokuTyp;
                DigitCount = (byte)(rowCount * columnCount);
                cellCount = DigitCount * DigitCount;
                iLetzInd = -1;
                // The frame stays hidden while the old controls are disposed and the new ones
                // added, and is shown again only after RESIZE has laid them out.
                gBRahmen.Visible = false;
                // Old cell controls are disposed explicitly, because Controls.Clear only detaches
                // them.
                if (cellControls != null) foreach (UcSudoku uc in cellControls) uc.Dispose();
                gBRahmen.Controls.Clear();
                gBNrButton.Tag = 0;
                C_INIT();
                BackupBoard = new SudokuBoard("Crek", rowCount, columnCount, puzzleType);
                cellControls = new UcSudoku[cellCount];
                int i;
                // Every new cell shares the single context menu and reports double-click,
                // mouse-down and mouse-up to the form's handlers.
                for (i = 0; i < cellControls.Length; i++) {
                    cellControls[i] = new UcSudoku();
                    cellControls[i].TabIndex = i;
                    cellControls[i].ContextMenu = ContMenu;
                    cellControls[i].GeDOUBLECLICKED += new EventHandler(this.Frm_GeDOUBLECLICKED);
                    cellControls[i].GeMOUSEDOWN += new MouseEventHandler(this.Frm_GeMOUSEDOWN);
                    cellControls[i].GeMOUSEUP += new MouseEventHandler(this.Frm_GeMOUSEUP);
                    gBRahmen.Controls.Add(cellControls[i]);
                }
                // The number buttons depend only on the digit count, so they are rebuilt only when
                // it changed. For example, 2 by 3 after 3 by 2 keeps them.
                if (iZeiSpaMultiOld != DigitCount)
                    NR_BTN_DEF();
                // Candidate display is switched off during RESIZE and restored afterwards, so the
                // resize runs with that option disabled.
                bool bo = bOpti[SudokuConstants.optKandiAnzeige];
                bOpti[SudokuConstants.optKandiAnzeige] = false;
                RESIZE();
                gBNrButton.Visible = true;
                gBRahmen.Visible = true;
                bOpti[SudokuConstants.optKandiAnzeige] = bo;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Disposes the designer component container when disposing is true, then lets the base
        /// Form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }

    /// <summary>
    /// Win32 entry points used by CaptureScreen: desktop window handle, getting and releasing its
    /// device context, and the block transfer that copies pixels between two device contexts.
    /// </summary>
    public static class DLLapi {

        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hwnd);
        [DllImport("user32.dll")]
        public static extern Int32 ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int nXDest,
            int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc,
            int nYSrc, int dwRop);

    }
}
