/*
 * A Windows Forms user control that draws one sudoku cell. Its inner label shows the set value,
 * black for a given and blue otherwise. When the cell is empty and candidate display or pencil
 * mode is on, OnPaint paints the candidates onto the label as filled circles, as digits in a fixed
 * grid, or in a compact layout sized to the candidate count. INIT must run first: it binds the
 * cell, sizes the control and derives the candidate grid, and AKTUELL later swaps the cell and
 * display mode. NORMAL, MARKIERT, FOKUS and the FARBE setter set the colours and save them for the
 * hover handlers to restore, while the label's mouse and double-click events are passed on through
 * the Ge* events with the label as sender.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZendaRix;

namespace ValvaRa
{
	public class UcSudoku : System.Windows.Forms.UserControl
	{
		//Events
		public event MouseEventHandler GeMOUSEDOWN; 
		/// <summary>
		/// Raised from the label's own handlers, so the MouseEventArgs coordinates are relative to
		/// the label, not to this control.
		/// </summary>
		public event MouseEventHandler GeMOUSEUP;	
		public event EventHandler GeDOUBLECLICKED;
		//Boolsche Variablen und Hilfs-Variablen
		bool b_Bleistift;          //zeigt an,ob Zelle einziger bestimmter Kandidat ist
		bool b_MitAnzeige;         //zeigt an,ob die Kandidaten angezeigt werden sollen
		bool b_Markiert;           //ob markiert oder nicht
		bool b_Fokus;              //ob FocusCell oder nicht
		int mBuchstabe;             //Variable für Hex-Anzeige; 0 für 123456789; 9 für ABCDEFGHI
		int mGroesse;               //Größe Kandidatenfeld
		/// <summary>
		/// The code reads 1 as filled circles, 2 as digits in a fixed grid and 3 as the compact
		/// layout; in the grid loop any other value draws nothing.
		/// </summary>
		byte icKandiArt = 0;        //keine, Kreise oder Zahlen
		byte icSudTyp = 0;			//3x3 oder 2x2
		/// <summary>
		/// Rows and columns of the candidate grid come from the cell's factors in INIT, and icZS,
		/// their product, is the number of candidates looped over in OnPaint.
		/// </summary>
		byte icZei = 0;
		byte icSpa = 0;
		byte icZS = 0;
		bool mMitHoverEffekt = false;
		/// <summary>
		/// One colour per candidate, indexed by candidate minus one; Black means uncoloured and is
		/// drawn as normal weight.
		/// </summary>
		Color[] KandiFarbe;    //Farben der Kandidaten
		//Zeichenwerkzeuge
		Font drawFont;
		SolidBrush drawBrush;
		StringFormat drawFormat = new StringFormat();
		Font AdrawFont;
		ClsSudZelle SudZelle = new ClsSudZelle();
		ClsSudZelle BleistiftZelle = new ClsSudZelle();
		Color mLblFarbe = Color.White;
		Color mUCSFarbe = Color.Gainsboro;
		//Farbtemplate
		Color [] Farben = {Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Gold, Color.LightGreen, Color.Salmon,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.Orchid, Color.Orange, Color.LightGray,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff,
							  Color.BurlyWood, Color.LightPink, Color.PeachPuff };
		
		/// <summary>
		/// Corners top-right, bottom-right and bottom-left of the label, built in INIT from its
		/// size; OnPaint fills this triangle in Salmon over LightGreen when the label is Peru,
		/// splitting the cell diagonally.
		/// </summary>
		PointF point1;
		PointF point2;
		PointF point3;
		PointF[] points;
	    /// <summary>
	    /// Graphics of lbl0 for the candidate drawing, taken anew in each OnPaint.
	    /// </summary>
	    Graphics e_lbl0;

		/// <summary>
		/// Inset by 2 pixels in INIT; it shows the value and is the surface the candidates are
		/// drawn on.
		/// </summary>
		private System.Windows.Forms.Label lbl0;

		/// <summary> 				
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UcSudoku()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SudZelle.Kandidaten = -1; //initialisiere die Kandidaten mit allen Kandidaten 
		}
		/// <summary>
		/// When true, hovering the label turns the frame blue and leaving restores mUCSFarbe; INIT
		/// also overwrites this flag.
		/// </summary>
		public bool MitHoverEffekt
		{
			get { return mMitHoverEffekt; }
			set	{ mMitHoverEffekt = value; }
		}
		/// <summary>
		/// Candidates are drawn through lbl0.CreateGraphics rather than e.Graphics, because the
		/// label covers the control's own surface.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			float i; //Schriftgroesse
			float Breite = 0;
			float Hoehe = 0;
			int X=0;
			int Y=0;
			int KY=0;
			int x=0;
			int y=0;
			int xStart=0;
			int Spalten;
			int Zeilen;
			int SpalteAkt;
			int ZeileAkt;
			int KX=0;
			int tmpKZ=0;
			int iGroesse;
			if(SudZelle.Wert!=0)  //ist die Zelle gesetzt,schreibe den Inhalt
			{	
				lbl0.Text = Int_ToString(SudZelle.Wert + mBuchstabe);
				lbl0.Font = this.Font;
				if(SudZelle.Vorgabe!=0) lbl0.ForeColor = Color.Black;
				else lbl0.ForeColor = Color.Blue;
			}
			else
			{
				lbl0.Text=string.Empty;  
				// Repaints the emptied label at once, so the candidates drawn afterwards land on
				// top of its cleared surface.
				lbl0.Refresh();
				if(b_MitAnzeige||b_Bleistift) //Prüfen auf Modus mit Anzeige-Kandidaten
				{
					// Subtracts the same 4 pixels INIT removes from the label size.
					iGroesse = mGroesse - 4;
					e_lbl0 = lbl0.CreateGraphics();
					if(lbl0.BackColor == Color.Peru)
					{
						e_lbl0.FillRectangle(new SolidBrush(Color.LightGreen),0,0,lbl0.Width ,lbl0.Height);
						e_lbl0.FillPolygon(new SolidBrush(Color.Salmon), points); 
					}
					Spalten = icSpa;
					Zeilen = icZei;

					if(icKandiArt==3)
					{
						tmpKZ = Spalten;
						// Above three candidates, half of them (rounded up) go in one row, capped
						// at Spalten columns: 5 candidates in a 3x3 cell give 3 columns, 2 rows.
						if(SudZelle.KandidatAnzahl > 3) //Anpassen an Spalten
						{
							tmpKZ = SudZelle.KandidatAnzahl/2;
							if(SudZelle.KandidatAnzahl%2!=0) tmpKZ ++;
						}
						if(tmpKZ > Spalten) tmpKZ = Spalten;
						// A cell without candidates still counts one column and one row, so the
						// sizes below never divide by zero.
						SpalteAkt = Math.Max(SudZelle.KandidatAnzahl, 1);
						if(SudZelle.KandidatAnzahl > tmpKZ) SpalteAkt = tmpKZ;
						ZeileAkt = SudZelle.KandidatAnzahl/tmpKZ;
						if(SudZelle.KandidatAnzahl%tmpKZ > 0 || ZeileAkt == 0) ZeileAkt ++;
						// Example with mGroesse 50 and 5 candidates (3 columns, 2 rows): iGroesse
						// 46 gives i = (int)(23/1.48) = 15 and iBreit = 15*1.29 = 19.35, so i
						// stays 15; Hoehe is 22.2, Breite 11.1, y = (46-44)/2 = 1 and xStart =
						// (46-11*3+5)/2-6 = 3.
						i = (int)(iGroesse/ZeileAkt/1.48);
						float iBreit = (float)(iGroesse/SpalteAkt*1.29);
						if(iBreit < i) i = iBreit;
						Hoehe = (float)(i * 1.48);
						Breite = Hoehe/2f;
						// Letters are wider than digits, so each column gains 2 pixels and the
						// font loses 2 points.
						if (icKandiArt==3 && mBuchstabe!=0)
						{
							Breite += 2f;
							i -= 2f;
						}
						AdrawFont = new Font(lbl0.Font.Name ,i,FontStyle.Regular);
						y = (iGroesse-(int)(Hoehe*ZeileAkt))/2;
						xStart = (iGroesse-(int)Breite*SpalteAkt + SudZelle.KandidatAnzahl)/2 - 6;
						x = xStart;
					}
					else
					{
						X = iGroesse/Spalten;
						// Example with iGroesse 46 in a 3x3 grid: X = 15 and Y = 14, and for 9
						// candidates the divisor 1.4 gives a font size of 10.
						Y = iGroesse/Zeilen - 1;
						i = 1.6f;                   //1.6 für 3x3
						switch(icZS)
						{
							case 9:
							case 15:
							case 16: i = 1.4f; break;
							case 6:
							case 8: i = 1.8f;  break;
							case 10: i = 2.2f; break;
							case 12: i = 1.5f; break;
						}
						i = Y/i;
						if(i<=0) i=1;
						KX=0;
						// Starts one row above the top, so the first row step at candidate 0 lands
						// on 0.
						KY = -Y;
					}
					
					// Counts the drawn candidates, so the compact layout wraps after every tmpKZ
					// of them but not after the last one.
					int iGezeichnet=1;
					// Candidates are numbered from 1, so index iKandi stands for candidate iKandi+1.
					for(int iKandi = 0; iKandi < icZS; iKandi++) //einmal für jeden Kandidaten
					{
						if(icKandiArt!=3)
						{
						// With 3 columns, candidate index 4 gets KX = X in the second row, while
						// index 3 resets KX to 0 and moves KY down by Y.
						KX = (iKandi%Spalten)*X;
						if(iKandi%Spalten==0)
						{
							KX=0;
							KY+=Y;
						}
						}
						if(b_MitAnzeige == true && SudZelle.fIstKandidatInZelle(iKandi+1)) 
						{
							drawBrush = new SolidBrush(KandiFarbe[iKandi]);
							if(icKandiArt == 3)
							{
								// Uncoloured candidates appear gray in the compact layout.
								if(KandiFarbe[iKandi]==Color.Black) drawBrush.Color = Color.Gray;
								e_lbl0.DrawString(Int_ToString(iKandi+1+mBuchstabe), AdrawFont,drawBrush,x,y,drawFormat);
								x = x + (int)Breite;
								if(iGezeichnet % tmpKZ == 0 && iGezeichnet != SudZelle.KandidatAnzahl)
								{
									x = xStart;
									y = y + (int)Hoehe;
								}
								iGezeichnet++;
							}
							else
							{
								drawFont = new Font(lbl0.Font.Name,i,FontStyle.Regular);
								if(KandiFarbe[iKandi]!=Color.Black) { drawFont.Dispose(); drawFont = new Font(lbl0.Font.Name,i,FontStyle.Bold); }
								else if(b_Bleistift && !b_MitAnzeige) drawBrush.Color = Color.DarkViolet;
								// The circle diameter is mGroesse/9 in integer division, offset
								// from the grid corner by half the font size.
								if(icKandiArt == 1)e_lbl0.FillEllipse(drawBrush,KX+i/2f,KY+i/2f,(float)(mGroesse/9),(float)(mGroesse/9));
				                if(icKandiArt == 2)e_lbl0.DrawString(Int_ToString(iKandi+1+mBuchstabe), drawFont,drawBrush,KX,KY,drawFormat);
								drawFont.Dispose();
							}
							drawBrush.Dispose();
						}
					}
					if(icKandiArt==3) AdrawFont.Dispose();
					e_lbl0.Dispose();
				}
			}
			BleistiftZelle = null;
		}
		/// <summary>
		/// Binds the cell and sizes the control; RESIZE calls it again on every resize.
		/// </summary>
		public void INIT(ref ClsSudZelle SudokuZelle, byte iSudokuTyp, int iBreite, int iHoehe, int iGroesse,
			bool bMitAnzeige, bool bMitHover, bool bBleistift, bool bBuchstabe, byte KandiArt)
		{
			// The caller's cell object is kept, so changes made to it show at the next repaint.
			SudZelle = SudokuZelle;
			icSudTyp = iSudokuTyp;
			Size = new Size(iBreite, iHoehe);
			lbl0.Location = new Point(2, 2);
			lbl0.Size = new Size(iBreite - 4, iHoehe - 4);
			lbl0.TabIndex = SudZelle.Index;
			mGroesse = iGroesse;
			icZei = SudZelle.ZeilenFaktor;
			icSpa = SudZelle.SpaltenFaktor;
			icZS = (byte)(icZei * icSpa);
			// An existing colour array of the same length is kept, so colour marks survive a new
			// INIT; a different candidate count resets every colour to Black.
			if(KandiFarbe == null || KandiFarbe.Length != icZS)
			{
				KandiFarbe = new Color[icZS];
				for(int iKandi=0;iKandi<icZS;iKandi++) KandiFarbe[iKandi]=Color.Black;
			}
			// A value of 9 shifts every shown number into letters through Int_ToString: value 1
			// becomes 10, shown as 'A'.
			mBuchstabe = bBuchstabe ? 9 : 0;
			mMitHoverEffekt = bMitHover;
			b_MitAnzeige = bMitAnzeige;
			b_Bleistift = bBleistift;
			icKandiArt = KandiArt;
			// Must come after the label is resized, since the triangle follows the label's new
			// width and height.
			point1 = new PointF(lbl0.Width, 0);
			point2 = new PointF(lbl0.Width, lbl0.Height);
			point3 = new PointF(0, lbl0.Height);
			points = new PointF[] {point1, point2, point3};
			Invalidate();
		}
		/// <summary>
		/// A WhiteSmoke label keeps its colour and its candidate colours and gets a yellow frame;
		/// any other label gets Farben[SudZelle.Index], so Index must lie within the array's 81
		/// entries.
		/// </summary>
		public void NORMAL(bool bMitAnzeige, bool bMitKandiFarbe)
		{
			BackColor = Color.Gainsboro;
			if(SudZelle==null) return;
			if(bMitKandiFarbe)
			{
				for(int iKandi=0;iKandi<icZS;iKandi++)
					if(lbl0.BackColor!=Color.WhiteSmoke) KandiFarbe[iKandi]=Color.Black;
			}
			// Farben repeats each colour for three Index values in a row, so Index 0 to 2 give
			// Gold and Index 4 gives LightGreen.
			if(lbl0.BackColor!=Color.WhiteSmoke) lbl0.BackColor = Farben[SudZelle.Index];
			else BackColor =  Color.Yellow; 
			mLblFarbe = lbl0.BackColor; 		//Werte fürs starten der Hover-Effekte sichern
			mUCSFarbe = BackColor; 			
			b_MitAnzeige = bMitAnzeige;
			Invalidate();
			b_Fokus = false;
			b_Markiert = false;
		}
		/// <summary>
		/// Unlike NORMAL and FOKUS, this sets PaleTurquoise even on a WhiteSmoke label and does not
		/// call Invalidate itself.
		/// </summary>
		public void MARKIERT(bool bMitAnzeige)
		{
			BackColor = Color.Gainsboro;
			lbl0.BackColor = Color.PaleTurquoise;
			mLblFarbe = lbl0.BackColor; 		//Werte fürs starten der Hover-Effekte sichern
			mUCSFarbe = BackColor; 
			b_MitAnzeige = bMitAnzeige;
			b_Fokus = false;
			b_Markiert = true;
		}
		/// <summary>
		/// Shows a black frame and takes keyboard focus; a WhiteSmoke label keeps its colour.
		/// </summary>
		public void FOKUS(bool bMitAnzeige)
		{
			BackColor = Color.Black;
			ForeColor = Color.DeepSkyBlue;
			if(lbl0.BackColor != Color.WhiteSmoke) lbl0.BackColor = Color.PaleTurquoise;
			mLblFarbe = lbl0.BackColor; 		//Werte fürs starten der Hover-Effekte sichern
			mUCSFarbe = BackColor; 
			b_MitAnzeige = bMitAnzeige;
			this.Focus();
			b_Fokus = true;
			b_Markiert = false;
		}
		public Color FARBE             //Hintergrundfarbe des Labels angeben
		{
			get { return lbl0.BackColor;}
			// Same frame rule as NORMAL: a WhiteSmoke label gets a yellow frame and any other
			// colour gets Gainsboro.
			set {
						if(value == Color.WhiteSmoke) BackColor = Color.Yellow;
						else BackColor = Color.Gainsboro;
						lbl0.BackColor = value;
						mUCSFarbe = BackColor; 		//Werte fürs starten der Hover-Effekte sichern
						mLblFarbe = lbl0.BackColor; 		//Werte fürs starten der Hover-Effekte sichern
						Invalidate();
						b_Fokus = false;
						b_Markiert = false;
			}
		}
		public bool bMarkiert
		{
			get {return b_Markiert;}
		}


		public bool bFokus
		{
			get {return b_Fokus;}
		}

		/// <summary>
		/// The grid size and colour array stay as INIT set them, so the new cell is drawn with that
		/// layout.
		/// </summary>
		public void AKTUELL(ClsSudZelle SudokuZelle, bool bMitAnzeige, bool bBleistift, byte KandiArt)
		{
			SudZelle = SudokuZelle;
			b_MitAnzeige = bMitAnzeige;
			b_Bleistift = bBleistift;
			icKandiArt = KandiArt;
			Invalidate();
			return;
		}

		/// <summary>
		/// iKandidat counts from 1; giving the same colour twice sets the candidate back to Black,
		/// and a candidate not in the cell is ignored.
		/// </summary>
		public void KANDIDAT_FARBIG(int iKandidat, Color Farbe)
		{
			if(SudZelle.fIstKandidatInZelle(iKandidat))
			{
				mUCSFarbe = BackColor;
				Refresh();
				if(KandiFarbe[iKandidat-1] == Farbe) KandiFarbe[iKandidat-1]=Color.Black;
				else KandiFarbe[iKandidat-1]=Farbe; 
				Invalidate();
			}
		}
		public Color KANDIDAT_FARBE(int iKandidat)
		{
			// iKandidat counts from 1, so 0 or a value above icZS throws IndexOutOfRangeException.
			return KandiFarbe[iKandidat-1];
		}
		private void Label_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(GeMOUSEDOWN!=null) GeMOUSEDOWN(sender,e);
		}
		private void Label_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(GeMOUSEUP!=null) GeMOUSEUP(sender,e); 
		}
		private void Label_DoubleClick(object sender, System.EventArgs e)
		{
			if(GeDOUBLECLICKED!=null) GeDOUBLECLICKED(sender,e); 
		}
		private void UcSudoku_MouseHover(object sender, System.EventArgs e)
		{	
			if(mMitHoverEffekt == true)
			{
				// Saves the current frame colour first, so MouseLeave can restore it.
				mUCSFarbe = BackColor;
				BackColor = Color.Blue;
			}
		}
		private void UcSudoku_MouseLeave(object sender, System.EventArgs e)
		{
			if(mMitHoverEffekt == true)
			{	
				BackColor = mUCSFarbe;
				Invalidate();
			}
		}

		private string Int_ToString(int iIntWert)
		{
			// Values from 10 up map to letters by character code: 10 + 55 = 65 gives 'A', and 12
			// gives 'C'.
			if(iIntWert > 9) return System.Convert.ToChar(iIntWert + 55).ToString();
			return iIntWert.ToString();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the brushes and fonts made in OnPaint
			// are disposed there.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			lbl0 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbl0
			// 
			lbl0.BackColor = System.Drawing.Color.White;
			lbl0.Font = new System.Drawing.Font("Courier New", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			lbl0.Location = new System.Drawing.Point(4, 4);
			lbl0.Name = "lbl0";
			lbl0.Size = new System.Drawing.Size(142, 142);
			lbl0.TabIndex = 0;
			lbl0.MouseHover += new System.EventHandler(UcSudoku_MouseHover);
			lbl0.MouseLeave += new System.EventHandler(UcSudoku_MouseLeave);
			lbl0.MouseDown += new System.Windows.Forms.MouseEventHandler(Label_MouseDown);
			lbl0.MouseUp += new System.Windows.Forms.MouseEventHandler(Label_MouseUp);
			lbl0.DoubleClick += new System.EventHandler(Label_DoubleClick);
			// 
			// UcSudoku
			// 
			BackColor = System.Drawing.Color.FromArgb( ((byte)(192)), ((byte)(64)), ((byte)(0)));
			this.Controls.Add(lbl0);
			Font = new System.Drawing.Font("Arial", 14.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			ForeColor = System.Drawing.Color.Black;
			Name = "UcSudoku";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
