/*
 * Turns the solver's last technique result into an on-screen hint. ZELLEN_HERVORHEBEN reads the
 * marker fields that a technique left on board (Technik, ZM_INDEX, ZM_WERT, ZM_KANDIDAT,
 * ZM_MEHR_KANDIDATEN, ZM_INFO), resets every cell control, writes the technique name from T_NAME
 * into lblStatus, and colours the cells and candidates for that technique. It then usually calls
 * fErg_Zeigen, which passes each affected cell to fErg_Zeile_Zeigen; that method fills
 * HtStrgTaste, moves the focus and updates iLetzInd, all state shared with the rest of the form.
 * The menu handlers set the level and build a new puzzle, count solutions on the CheckBoard copy,
 * or start hint and step mode, and each of them ignores clicks while a non-default cursor is
 * shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZendaRix;
using MitaRex;
using SudoGuCls4;
using System.Drawing.Printing;

namespace SudoGu
{
	public partial class FrmSudoGu : System.Windows.Forms.Form
	{
		#region TIPPS ZEIGEN
			/// <summary>
			/// Returns at once when board.Technik is 0. The whole body runs inside a try with an
			/// empty catch, so an out-of-range index or a ZM_INFO substring that does not parse
			/// ends the highlighting silently at that point, leaving whatever was already coloured.
			/// </summary>
			public void ZELLEN_HERVORHEBEN()
			{
				if (board.Technik==0) return;
				try
				{
					// These locals are copies of the marker fields, and they are reloaded below if
					// ApplyTechnique rewrites the markers, so later code must use them and not
					// stale values.
					byte  iLST    = board.Technik;
					int   iLI     = board.ZM_INDEX_LETZTER;
					int[] iMI     = board.ZM_INDEX; //ZellenMarker: enthält z.B. die Zellen innerhalb der Techniken Naked-Single, X-Wing aber auch in approach trial+error
					int   iMW     = board.ZM_WERT;  //bei dieser Technik relev. Wert 
					int   iMK     = board.ZM_KANDIDAT; //bei dieser Technik relev. Kandi
					int   i,ii,j,k,l,m;
					bool  bWeiter = true;
	
					// Emptied here so that fErg_Zeile_Zeigen, reached through fErg_Zeigen at the
					// end, fills it with only the cells of this hint.
					HtStrgTaste.Clear();
					//********************************************
					if (iLST <= (int)LoesTechn.TrialError)  //bei Methoden Würfeln, Raten ist zunächst der Wert einzutragen wg. der Anzeige
					{
						// j becomes 1 as soon as any cell has a nonzero FCfarbe, and the break
						// stops the scan at that first cell.
						j=0;for (k=0;k<cellCount;k++) if (board.Zelle[k].FCfarbe != 0) {j+=1;break;}
						// Runs only for technique numbers up to TrialError, and only when no cell
						// is coloured yet or the marker holds just one cell index.
						if (j==0 || board.ZM_INDEX.Length==1) //ist der Versuchswert belegt, gehts nicht. dann gings ev. durch eine Löschtechnik und der Kanditip muß angezeigt werden
						{
							// The candidate is set into the target cell before ApplyTechnique runs
							// on that cell.
							if (iMK > 0) //innervhalb des ZellenObjekts wird die Kandi und Wert temporär eingetragen. Das Merken des Kandi ist für den Löschversuch nötig
								board.Zelle[iLI].fSetzKandidatInZelle(iMK); 
							// A return value above 0 means the technique produced a new result, so
							// the locals are reloaded from board and impossible candidates are
							// removed before anything is drawn.
							i   = ApplyTechnique(iLI,iLST); //eigentlich nicht erwartet: es wurde ein Wert markiert, weil die Techniken keine Löschtecnik, sondern Setztechnik auswählten
							if (i>0) //die sonst wenig wichtige Technikart ist in diesem Stadium aber plötzlich relevant
							{ iLI = board.ZM_INDEX_LETZTER; iMI = board.ZM_INDEX; iMW = board.ZM_WERT; iMK = board.ZM_KANDIDAT;
							  board.LOESCHE_ALLE_UNMOEGL_KANDIDATEN(); }
						}
					}
					//********************************************
					for (i=0;i<cellCount;i++) {cellControls[i].FARBE = Color.White; cellControls[i].NORMAL(bOpti[SudokuConstants.optKandiAnzeige],false);} //alle zurücksetzen
					// Number buttons with no image get the template image and white text, so the
					// hotkeys are shown.
					foreach (Button b in this.gBNrButton.Controls)  //die Hotkeys anzeigen
						if (b.Image==null) 
						{
							b.Image = TemplateButton.Image;
							b.ForeColor = Color.White;
						}
					fZEIG_INDEX_FARBIG();
					// With a relevant candidate and pencil mode off, the IndiKandiErsetzen option
					// is switched on. The FOKUS call below and the HiddenSingle branch read this
					// option.
					if (iMK > 0 && !bBleistiftModus ) 
						bOpti[(int)CALCARTEN.IndiKandiErsetzen]=true;
					// If exactly one entry has been collected so far, it is discarded.
					if (HtStrgTaste.Count==1)  
						HtStrgTaste.Clear();
					bStrgTaste=false;
					// Focus goes to the marker's last cell, and iLetzInd records it as the active
					// cell.
					cellControls[iLI].FOKUS(bOpti[(int)CALCARTEN.IndiKandiErsetzen]);
					iLetzInd = iLI;  //aktive Zelle merken
					// **** Info-Label füllen ******* 
					if (!this.lblStatus.Text.Equals("Tipp: ")) this.lblStatus.Text=String.Empty;
					this.lblStatus.Text = this.lblStatus.Text + T_NAME(iLST,false);
					// With fewer than two marker cells, only the name is shown: there is no
					// per-technique colouring and no fErg_Zeigen call.
					if (board.ZM_INDEX.Length<2) return; //Achtung 2 einzeilige Anzeige in ZellenMarkierungsmeldung
				//********************************************
					string sMK = Int_ToString_Anzeige(iMK);
					string sMW = Int_ToString_Anzeige(iMW);
					string sI = String.Empty;
					string sF = "(hier '"; //info, wenn Kandi gelöscht wird
					ClsSudZelle ZN = new ClsSudZelle();
					ClsSudZelle ZS2 = new ClsSudZelle();
					ClsSudZelle ZBl = new ClsSudZelle();
					ClsSudZelle ZBlb = new ClsSudZelle();
					ClsSudZelle ZNb = new ClsSudZelle();
					ClsSudZelle ZSb = new ClsSudZelle();
					//********************************************
					if (board.NumDigits[board.ZM_MEHR_KANDIDATEN]>1) //wird durch die Technik ein Kandidat gelöscht
					{
						sI = fELIM_KANDI_TOSTRING(board.ZM_MEHR_KANDIDATEN);
						sF+= sI + "')";
						this.lblStatus.Text = this.lblStatus.Text + " entfernt Kandidat: " + sI ;
					} 
					else
					{ //wird anstelle der Techniknummer durch + Tipp der Wert in iMK oder iMW angezeigt
						// A single result is reported as a placed value when ZM_WERT is above 0.
						// Otherwise it is reported as the removed candidate iMK.
						if (board.ZM_WERT>0) this.lblStatus.Text = this.lblStatus.Text + " liefert Wert: " + sMW;
						else this.lblStatus.Text = this.lblStatus.Text + " entfernt Kandidat: " + sMK;
						sF+=sMK + "')";
					}
				//********************************************
					if (iLST==(int)LoesTechn.FinnedALS)
					{
						// Scratch cell used only as a set of numbers.
						ClsSudZelle ZZs=new ZendaRix.ClsSudZelle();
						ZNb.Kandidaten =0;ZSb.Kandidaten=0;
						// Colours iMK blue wherever it occurs. It also collects the candidates of
						// cells marked W1wingPrimClose into ZNb and of cells marked
						// W1wingSecnClose into ZSb.
						for (i=0;i<board.ZM_INDEX.Length;i++)  //den Kandi blau hervorheben und die Kandis in Hilfs-Zellen einsortieren
						{
							ii=board.ZM_INDEX[i];
							if (board.Zelle[ii].fIstKandidatInZelle(iMK)) cellControls[ii].KANDIDAT_FARBIG(iMK,Color.Blue); //der blaue Kandi ist Versuchskandi
							if (board.Zelle[ii].FCfarbe==(int)LoesErg.W1wingPrimClose)
								ZNb.Kandidaten |= board.Zelle[ii].Kandidaten;
							else if (board.Zelle[ii].FCfarbe==(int)LoesErg.W1wingSecnClose) 
								ZSb.Kandidaten  |= board.Zelle[ii].Kandidaten;
						}
						// Keeps only candidates present in both groups, and iMK is then removed
						// from that set.
						ZZs.Kandidaten &= ZNb.Kandidaten;
						ZZs.Kandidaten &= ZSb.Kandidaten;
						ZZs.fLoeschKandidatInZelle(iMK,false,false); //der blaue Kandi ist sicher kein Zielkandi
						// Tries each common candidate k in turn. The first one whose primary and
						// secondary cells share a single row, column or block is marked green.
						for (j=1;j<=ZZs.KandidatAnzahl;j++)
						{
							k=ZZs.KandidatNr(j); //den Kandi aus der beiden Punkteklassen nacheinander ausprobieren
							ZN.Kandidaten=0;ZS2.Kandidaten=0;ZBl.Kandidaten=0;sI=String.Empty;
							for (m=0;m<board.ZM_INDEX.Length;m++)
							{
								ii=board.ZM_INDEX[m];
								if (board.Zelle[ii].FCfarbe==(int)LoesErg.W1wingPrimClose || 
									board.Zelle[ii].FCfarbe==(int)LoesErg.W1wingSecnClose) 
									if (board.Zelle[ii].fIstKandidatInZelle(k))
								{
									// Unit indexes are stored plus one, so row index 0 becomes set
									// element 1. The sets then count how many distinct rows,
									// columns and blocks hold k.
									ZN.fSetzKandidatInZelle(board.TabsZeile[ii]+1);
									ZS2.fSetzKandidatInZelle(board.TabsSpalt[ii]+1);
									ZBl.fSetzKandidatInZelle(board.TabsBlock[ii]+1);
								}
							}
							// Exactly one row wins first, then one column, then one block. sI
							// stays empty when the cells span several units of every kind.
							if (ZN.KandidatAnzahl==1) sI="ZEILE " + Int_ToString(ZN.KandidatNr(1)+9);
							else if (ZS2.KandidatAnzahl==1) sI="SPALTE " + ZS2.KandidatNr(1);
							else if (ZBl.KandidatAnzahl==1) sI="BLOCK "  + ZBl.KandidatNr(1);
							if (sI.Length>0) 
							{
								// ZZs is reduced to k alone, so it no longer lists the other
								// common candidates.
								ZZs.Kandidaten=0;ZZs.fSetzKandidatInZelle(k);
								for (m=0;m<board.ZM_INDEX.Length;m++)
								{
									ii=board.ZM_INDEX[m];
									if (board.Zelle[ii].FCfarbe==(int)LoesErg.W1wingPrimClose || 
										board.Zelle[ii].FCfarbe==(int)LoesErg.W1wingSecnClose) 
										if (board.Zelle[ii].fIstKandidatInZelle(k)) cellControls[ii].KANDIDAT_FARBIG(k,Color.Green);
								}
								// Setting j to 999 and breaking ends the candidate loop after the
								// first match.
								j=999;break; //aus der for-Schleife raus
							}
						}
					}
					if (iLST==(int)LoesTechn.HiddenSingle || iLST==(int)LoesTechn.HiddenPair || 
						iLST==(int)LoesTechn.HiddenTriple || iLST==(int)LoesTechn.HiddenQuad || 
						iLST==(int)LoesTechn.HiddenQuint || iLST==(int)LoesTechn.HiddenSext)
					{
						// For every hidden subset, the marker cells flagged Kandi are tinted pale
						// turquoise.
						for (i=0;i<board.ZM_INDEX.Length;i++)
						{
							ii=board.ZM_INDEX[i];
							if (board.Zelle[ii].FCfarbe==(int)LoesErg.Kandi) cellControls[ii].FARBE = Color.PaleTurquoise;
						}
						// Only for a HiddenSingle whose candidate is not being replaced: each
						// empty cell already coloured Moccasin or Khaki is checked for what blocks
						// the value iMW there.
						if (iLST==(int)LoesTechn.HiddenSingle && !bOpti[(int)CALCARTEN.IndiKandiErsetzen]) //HiddenSingle: die blockierenden Zellen anzeigen
							for (i=0;i<cellCount;i++) if (cellControls[i].FARBE==Color.Moccasin || cellControls[i].FARBE==Color.Khaki)
								if (board.Zelle[i].Wert==0)
						{
								// bWeiter stays true until one reason is found, and later checks
								// run only while it is still true.
								bWeiter = true;
								cellControls[i].FARBE = Color.Khaki;
								// A peer cell flagged Setze that already holds iMW blocks this
								// cell directly, so it turns silver.
								foreach (int jj in board.fALL_IX_FUER_ZELLE(i)) if (board.Zelle[jj].FCfarbe ==(int)LoesErg.Setze && board.Zelle[jj].Wert==iMW) 
								{cellControls[jj].FARBE = Color.Silver;bWeiter=false;}
								if (bWeiter) 
								{
									// Count how often iMW appears as a candidate in the row,
									// column and block of cell i.
									j = board.fKANDI_ANZ_AUS_ZEILE(i,iMW); k=board.fKANDI_ANZ_AUS_SPALTE(i,iMW); l=board.fKANDI_ANZ_AUS_BLOCK(i,iMW);
									// If 2 to rowCount cells in the row hold iMW and all of them
									// lie in one block, those cells are silver. For example, three
									// row cells all in block 4 give a set with one element.
									if (j<=rowCount && j>1) //und ggf in Einer-Kandi-Zeilen und -Blöcken
									{
										ZBl.Kandidaten = 0;
										foreach (int jj in board.ALL_IX_AUS_ZEILE(i,false)) if (board.Zelle[jj].fIstKandidatInZelle(iMW)) ZBl.fSetzKandidatInZelle(board.TabsBlock[jj]+1);
										if (ZBl.KandidatAnzahl==1) 
											foreach (int jj in board.ALL_IX_AUS_ZEILE(i,false)) if (board.Zelle[jj].fIstKandidatInZelle(iMW)) {cellControls[jj].FARBE = Color.Silver;bWeiter=false;}
									}
									// Same test for the column, but only if the row gave no
									// reason.
									if (bWeiter && k<=columnCount && k>1) 
									{
										ZBl.Kandidaten = 0;
										foreach (int jj in board.ALL_IX_AUS_SPALTE(i,false)) if (board.Zelle[jj].fIstKandidatInZelle(iMW)) ZBl.fSetzKandidatInZelle(board.TabsBlock[jj]+1);
										if (ZBl.KandidatAnzahl==1) 
											foreach (int jj in board.ALL_IX_AUS_SPALTE(i,false)) if (board.Zelle[jj].fIstKandidatInZelle(iMW)) {cellControls[jj].FARBE = Color.Silver;bWeiter=false;}
									}
									if (bWeiter) 
									{
										ZN.Kandidaten = 0;ZS2.Kandidaten = 0;
										// Last check: block cells flagged Setze that hold iMW. If
										// they share one row or one column, every block cell
										// holding iMW is silver.
										foreach (int jj in board.ALL_IX_AUS_BLOCK(i,false)) 
											if (board.Zelle[jj].FCfarbe ==(int)LoesErg.Setze && board.Zelle[jj].fIstKandidatInZelle(iMW)) 
											{ZN.fSetzKandidatInZelle(board.TabsZeile[jj]+1);
										     ZS2.fSetzKandidatInZelle(board.TabsSpalt[jj]+1);}
										if (ZN.KandidatAnzahl==1 || ZS2.KandidatAnzahl==1)
											foreach (int jj in board.ALL_IX_AUS_BLOCK(i,false)) if (board.Zelle[jj].fIstKandidatInZelle(iMW)) cellControls[jj].FARBE = Color.Silver;
									}
								}
						}
					}

					if (iLST==(int)LoesTechn.FinnedBasicFish) 
						fKANDI_BLAU_ZEIGEN(iMK);  
					else if (iLST==(int)LoesTechn.SashimiFish) 
						fKANDI_BLAU_ZEIGEN(iMK); 
					else if (iLST==(int)LoesTechn.KomodoFish) 
						fKANDI_BLAU_ZEIGEN(iMK); 
					else if (iLST==(int)LoesTechn.FinnedSwordFish) 
					{
						// Marker entries of -1 are skipped here, and iMK is coloured blue
						// directly.
						for (i=0;i<board.ZM_INDEX.Length;i++) 
						{
							if ((ii=board.ZM_INDEX[i])==-1) continue; 
							cellControls[ii].KANDIDAT_FARBIG(iMK,Color.Blue);
						}
					}
					else if (iLST==(int)LoesTechn.EmptyRectColumn || iLST==(int)LoesTechn.EmptyRectRow) 
						fKANDI_BLAU_ZEIGEN(iMK);
					else if (iLST==(int)LoesTechn.XWing || iLST==(int)LoesTechn.SwordFish || 
							 iLST==(int)LoesTechn.JellyBag || iLST==(int)LoesTechn.SquirmBag) 
						fKANDI_BLAU_ZEIGEN(iMK);
					else if (iLST==(int)LoesTechn.Intersection_LineBox_Red || iLST==(int)LoesTechn.Intersection_BoxLine_Red || 
							 iLST==(int)LoesTechn.LockedCandidatesClaiming || iLST==(int)LoesTechn.LockedCandidatesPointing) 
						fKANDI_BLAU_ZEIGEN(iMK);
					else if (iLST==(int)LoesTechn.XYWing || iLST==(int)LoesTechn.XYZWing || 
							 iLST==(int)LoesTechn.WXYZWing) 
						fKANDI_BLAU_ZEIGEN(iMK);
					else if (iLST==(int)LoesTechn.W_Wing) 
					{
						// W-Wing reads its candidate from characters 3 and 4 of ZM_INFO as a
						// number.
						i=System.Convert.ToInt32(board.ZM_INFO.Substring(3,2));
						fKANDI_BLAU_ZEIGEN(i);
					}
					else if (iLST==(int)LoesTechn.MWing)
					{
						// The first marker cell is taken to hold two candidates, and j is the one
						// that is not iMK. Cells 0 and 3 get iMK in blue, and cells 0 to 2 get j
						// in green.
						if (board.Zelle[board.ZM_INDEX[0]].KandidatNr(1)==iMK) j=board.Zelle[board.ZM_INDEX[0]].KandidatNr(2); 
						else j=board.Zelle[board.ZM_INDEX[0]].KandidatNr(1);
						cellControls[board.ZM_INDEX[0]].KANDIDAT_FARBIG(iMK,Color.Blue);
						cellControls[board.ZM_INDEX[3]].KANDIDAT_FARBIG(iMK,Color.Blue);
						cellControls[board.ZM_INDEX[0]].KANDIDAT_FARBIG(j,Color.ForestGreen);
						cellControls[board.ZM_INDEX[1]].KANDIDAT_FARBIG(j,Color.ForestGreen);
						cellControls[board.ZM_INDEX[2]].KANDIDAT_FARBIG(j,Color.ForestGreen);
					}
					else if (iLST==(int)LoesTechn.SingleChain4 || iLST==(int)LoesTechn.SingleChain6 ||
							 iLST==(int)LoesTechn.SingleChain8 || iLST==(int)LoesTechn.SingleChainx ||
							 iLST==(int)LoesTechn.RemotePair)
					{
						// i is the second candidate to colour. It is set only when sI holds the
						// several-candidate text from above. Then i is whichever candidate of
						// ZM_MEHR_KANDIDATEN is not iMK: with 3 and 7 and iMK 3, i is 7. Otherwise
						// i stays 0.
						i = 0;ZN.Kandidaten=0;ZS2.Kandidaten=0;ZBl.Kandidaten=0;
						if (sI != String.Empty) //mod wenn ganz oben F-Farbe gebraucht wurde
						{
							sMK = sI;
							sI = string.Empty;
							ZBlb.Kandidaten = board.ZM_MEHR_KANDIDATEN;
							if (iMK == ZBlb.KandidatNr(1)) i=ZBlb.KandidatNr(2); else i=ZBlb.KandidatNr(1);
						}
						for (j=0;j<board.ZM_INDEX.Length;j++)
						{
							ii=board.ZM_INDEX[j];
							cellControls[ii].KANDIDAT_FARBIG(iMK,Color.Blue);
							cellControls[ii].KANDIDAT_FARBIG(i ,Color.Blue);
						}
					}
					else if (iLST==(int)LoesTechn.LeapFrog)
					{
						// The four rectangle cells are khaki. Only the exact ZM_INFO "II " (with a
						// trailing space) adds blue candidates in cells 2 and 3.
						cellControls[board.ZM_INDEX[0]].FARBE = Color.Khaki;
						cellControls[board.ZM_INDEX[1]].FARBE = Color.Khaki;
						cellControls[board.ZM_INDEX[2]].FARBE = Color.Khaki;
						cellControls[board.ZM_INDEX[3]].FARBE = Color.Khaki;
						switch (board.ZM_INFO) {
						case "II " : //nur II und keine I darf gesetzt werden
							cellControls[board.ZM_INDEX[2]].KANDIDAT_FARBIG(iMK,Color.Blue);
							cellControls[board.ZM_INDEX[3]].KANDIDAT_FARBIG(iMK,Color.Blue);
							break;
						}
					}
					else if (iLST==(int)LoesTechn.UniqueLoop)
					{
						// Blue marking happens only when ZM_INFO starts with '2'.
						if (board.ZM_INFO[0].Equals((char)'2'))  fKANDI_BLAU_ZEIGEN(iMK);  
					}
					else if (iLST==(int)LoesTechn.Unique_I || iLST==(int)LoesTechn.Unique_II || 
							 iLST==(int)LoesTechn.Unique_III || iLST==(int)LoesTechn.Unique_IV || 
							 iLST==(int)LoesTechn.Unique_Q || iLST==(int)LoesTechn.Unique_VI || 
							 iLST==(int)LoesTechn.Unique_VII) 
					{
						// Two candidates come from characters 1-2 and 3-4 of ZM_INFO. If those
						// four characters were "0307", j would be 3 and k 7, and both are coloured
						// in the first four marker cells.
						j    = System.Convert.ToInt32(board.ZM_INFO.Substring(1,2)); //suchen nach Kandidaten
						k    = System.Convert.ToInt32(board.ZM_INFO.Substring(3,2));
						for (l=0,m=-1;l<4;l++)
						{
							m = board.ZM_INDEX[l];
							cellControls[m].KANDIDAT_FARBIG(j,Color.Blue);
							cellControls[m].KANDIDAT_FARBIG(k,Color.Blue); 
						}
					}
					else if (iLST==(int)LoesTechn.NishioForcingChain || iLST==(int)LoesTechn.DynamicForcingChain ||
							 iLST==(int)LoesTechn.Coloring)
					{
						// Coloring takes its number from ZM_WERT, and the forcing chains take iMK.
						if (iLST==(int)LoesTechn.Coloring) j=board.ZM_WERT;
						else j = iMK;
						fKANDI_BLAU_ZEIGEN(j); 
					}
					else if (iLST==(int)LoesTechn.LockedQuad || iLST==(int)LoesTechn.FinnedALSx)
					{
						// iMK is coloured only in marker cells that still hold it.
						for (l=0,m=-1;l<board.ZM_INDEX.Length;l++)
						{
							m = board.ZM_INDEX[l];
							if (board.Zelle[m].fIstKandidatInZelle(iMK)) cellControls[m].KANDIDAT_FARBIG(iMK,Color.Blue);
						}
					}
					else if (iLST==(int)LoesTechn.BUG_I || iLST==(int)LoesTechn.BUG_II || 
							 iLST==(int)LoesTechn.BUG_III)
					{
						int[] iBugIx    = new int[] {-1,-1,-1};
						int[] iBugKandi = new int[] {-1,-1,-1};
						// ZM_INFO layout: character 1 is the entry count and character 2 the type.
						// Then each entry takes six characters, three for the candidate and three
						// for the cell index, so entry 1 reads its candidate at 9-11 and its index
						// at 12-14. The arrays hold three entries, so a count above 3 throws and
						// the catch ends the method.
						int   iBugAnz   = System.Convert.ToInt32(board.ZM_INFO.Substring(1,1));
						int   iBugArt   = System.Convert.ToInt32(board.ZM_INFO.Substring(2,1));
						for (i=0;i<iBugAnz;i++)
						{
							iBugKandi[i] = System.Convert.ToInt32(board.ZM_INFO.Substring(3+i*6,3));
							iBugIx[i]    = System.Convert.ToInt32(board.ZM_INFO.Substring(6+i*6,3));
							cellControls[iBugIx[i]].KANDIDAT_FARBIG(iBugKandi[i],Color.Blue);
						}
					}
					else if (iLST==(int)LoesTechn.BUG_LITE_I || iLST==(int)LoesTechn.BUG_LITE_II)
					{
						if (iLST==(int)LoesTechn.BUG_LITE_II) fKANDI_BLAU_ZEIGEN(iMK);
					}
					else if (iLST==(int)LoesTechn.RevertErrSingle || iLST==(int)LoesTechn.RevertErrSetze || 
							 iLST==(int)LoesTechn.RevertErrLosch || iLST==(int)LoesTechn.RevertErrRekursiv || 
							 iLST==(int)LoesTechn.RevertErrLV)
					{
						// All marker cells are khaki, and no single candidate is singled out.
						for (i=0;i<board.ZM_INDEX.Length;i++) cellControls[board.ZM_INDEX[i]].FARBE = Color.Khaki;
					}
					else if (iLST==(int)LoesTechn.Loop)
					{
						// Loop colours come from each cell's UCfarbe text: an "s" makes the cell
						// khaki. In any non-white cell, a candidate n is pink if "<n>p" appears
						// and blue if only "<n>b" appears; for example, "4b" turns candidate 4
						// blue.
						for (i=0;i<cellCount;i++)
						{
							if (board.Zelle[i].UCfarbe.IndexOf("s")>-1) cellControls[i].FARBE = Color.Khaki;
							if (cellControls[i].FARBE != Color.White)
							{
								for (j=1;j<=board.Zelle[i].KandidatAnzahl;j++) if (board.Zelle[i].UCfarbe.Length>1)
								{
									ii = board.Zelle[i].KandidatNr(j);
									if (board.Zelle[i].UCfarbe.IndexOf(ii.ToString()+"p")>-1) cellControls[i].KANDIDAT_FARBIG(ii,Color.DeepPink);
									else if (board.Zelle[i].UCfarbe.IndexOf(ii.ToString()+"b")>-1) cellControls[i].KANDIDAT_FARBIG(ii,Color.Blue);
								}
							}
						}
					}
					else if (iLST==(int)LoesTechn.ALS_XZ_AdvanceAIK || iLST==(int)LoesTechn.ALS_XZ_Overlap || 
							 iLST==(int)LoesTechn.ALS_XZ_Overlap2)
					{
						j = iMW;
						// AdvanceAIK uses the candidate iMK, and the two Overlap variants use the
						// value iMW.
						if (iLST==(int)LoesTechn.ALS_XZ_AdvanceAIK) j = iMK;
						fKANDI_BLAU_ZEIGEN(j);
					}
					else if (iLST==(int)LoesTechn.BasicFish) 
					{
						// Candidates come from characters 2-3 and 4-5 of ZM_INFO. The first two
						// marker cells are khaki, the next two pink, and both candidates are blue
						// in all four.
						j    = System.Convert.ToInt32(board.ZM_INFO.Substring(2,2)); //suchen nach Kandidaten
						k    = System.Convert.ToInt32(board.ZM_INFO.Substring(4,2));
						for (l=0,m=-1;l<4;l++)
						{
							m = board.ZM_INDEX[l];
							if (l<2) cellControls[m].FARBE = Color.Khaki;
							else cellControls[m].FARBE = Color.Pink;
							cellControls[m].KANDIDAT_FARBIG(j,Color.Blue);
							cellControls[m].KANDIDAT_FARBIG(k,Color.Blue); 
						}
						// Setting 255 makes the check below fail, so fErg_Zeigen is not called for
						// this technique.
						iLST=255;
					}
					else if (iLST==(int)LoesTechn.Coloring2 || iLST==(int)LoesTechn.MultiColoring)
						fKANDI_BLAU_ZEIGEN(iMK);
					// Results are drawn for technique numbers below 140, except Two-Sector
					// Disjoint Subsets. Start index 0 makes fErg_Zeigen skip marker entry 0.
					if (iLST!=(int)LoesTechn.TwoSetDisjoint && iLST<140) //ausser Two-Sector Disjoint Subsets
						fErg_Zeigen(0);  
				}
				catch {} 
				finally {}
			} 
			/// <summary>
			/// Marks one result cell: a candidate (iKandi not -1) in red, otherwise the value iWert
			/// in forest green. A number of 0 or less changes nothing. The cell is keyed by its own
			/// index in HtStrgTaste, so a repeated cell is stored once. Focus and iLetzInd end up
			/// on the last cell marked.
			/// </summary>
			private void fErg_Zeile_Zeigen(int iIndex, int iKandi, int iWert)
			{
				Color iCol; int  iVar=0;
				if (iKandi!=-1) 
				{
					iCol = Color.Red; 
					iVar = iKandi;
				}
				else
				{
					iCol = Color.ForestGreen; 
					iVar = iWert;
				}
				if (iVar > 0) 
				{
					cellControls[iIndex].AKTUELL(board.Zelle[iIndex],bOpti[(int)CALCARTEN.IndiKandiErsetzen],bBleistiftModus, 
										icKandiArt); 
					//gP_Normal des Label muß neu sein, sonst gibt Umschalten bei Wert zu den Kandis rote Rand mit falschem Background
					if (cellControls[iIndex].KANDIDAT_FARBE(iVar)!=iCol) cellControls[iIndex].KANDIDAT_FARBIG(iVar,iCol); //die stehen bleibenden roten Kandis
					// Records the cell in the shared HtStrgTaste table.
					HtStrgTaste[iIndex]=iIndex; 
					cellControls[iIndex].FOKUS(bOpti[(int)CALCARTEN.IndiKandiErsetzen]); //Index 0 ...den UserControls ist die Zelle zugeordnet
					iLetzInd = iIndex; 
				}
			} 										   
			/// <summary>
			/// Walks the marker cells after iElimStartIndex, skipping -1 entries and cells not
			/// flagged Kandi.
			/// </summary>
			public void fErg_Zeigen(int iElimStartIndex)  //schreibt die Eliminationskandis des ZellenMarker-Objects in die BetroffenenListe
			{
				ClsSudZelle ZM1 = new ClsSudZelle();
				int         i,ii,j;
				for (i=iElimStartIndex+1;i<board.ZM_INDEX.Length;i++)
				{
					ii = board.ZM_INDEX[i];
					if (ii>-1 && board.Zelle[ii].FCfarbe==(int)LoesErg.Kandi)
					{
						// With a candidate set, each of its candidates found in the cell is shown
						// in red, and a cell that already has a value gets every candidate of the
						// set. For example, a set holding 2 and 5 and a cell holding 5 gives one
						// call, with 5. With no set, the cell gets ZM_WERT in green.
						if (board.ZM_MEHR_KANDIDATEN>0) 
						{
							ZM1.Kandidaten=board.ZM_MEHR_KANDIDATEN;
							for (j=1;j<=ZM1.KandidatAnzahl;j++) 
								if (board.Zelle[ii].fIstKandidatInZelle(ZM1.KandidatNr(j)) || board.Zelle[ii].Wert > 0) 
										fErg_Zeile_Zeigen(ii,ZM1.KandidatNr(j),-1);
						}
						else fErg_Zeile_Zeigen(ii,-1,board.ZM_WERT);
					}
				}
			}
		#endregion

		#region INFO
			/// <summary>
			/// Maps a technique number to its display name. Numbers not listed keep " ohne Name ".
			/// With bNurName false, the name is wrapped as " &lt;name&gt;", the form used in the
			/// status label.
			/// </summary>
			private string T_NAME(byte iLoesungsTechnik,bool bNurName) //Techniknamen
			{
				string s = " ohne Name ";
				string sErr = "er";
				string sNa = "Nackter ";
				string sHi = "Versteckter ";
				string sUC = "Unique Rectangle ";
				// sI is " I", and the Roman numerals are built from it: sII is " II" and sIII is "
				// III".
				string sI   = ' '.ToString()+'I';
				string sII  = sI + 'I';
				string sIII = sII + 'I';
				string sBug = "BUG";
				string sEin = "Einzelgäng" + sErr;
				switch(iLoesungsTechnik)
				{
				case (int)LoesTechn.Unique_I:                  s = sUC + sI;break;
				case (int)LoesTechn.Unique_II:                 s = sUC + sII;break;
				case (int)LoesTechn.Unique_III:                s = sUC + sIII;break;
				// " I" plus "V" gives " IV".
				case (int)LoesTechn.Unique_IV:                 s = sUC + sI+"V";break;
				case (int)LoesTechn.Unique_Q:                  s = sUC + " V";break;
				case (int)LoesTechn.Unique_VI:                 s = sUC + " VI";break;
				case (int)LoesTechn.Unique_VII:                s = sUC + " VII";break;
				// The suffix looks at both board and BackupBoard and tests "II" before "I".
				case (int)LoesTechn.UniqueLoop:                s = "Unique Loop";if (board.ZM_INFO=="II" || BackupBoard.ZM_INFO=="II") s+=sII;else if (board.ZM_INFO=="I" || BackupBoard.ZM_INFO=="I") s+=sI;break;
				case (int)LoesTechn.SwordFish:                 s = "SwordFish";break;
				case (int)LoesTechn.JellyBag:                  s = "JellyFish";break;
				case (int)LoesTechn.SquirmBag:                 s = "SquirmBag";break;
				// "FH" in ZM_INFO adds 'Full House', otherwise "FD" adds 'Forced Digit'.
				case (int)LoesTechn.NakedSingle:               s = "Nackter "+sEin;if (board.ZM_INFO.IndexOf("FH")>-1) s+=" ('Full House')"; else if (board.ZM_INFO.IndexOf("FD")>-1) s+=" ('Forced Digit')";break;
				// For example, NakedPair becomes "Nackter 2er".
				case (int)LoesTechn.NakedPair:                 s = sNa+"2"+sErr;break;
				case (int)LoesTechn.NakedTriple:               s = sNa+"3"+sErr;break;
				case (int)LoesTechn.NakedQuad:                 s = sNa+"4"+sErr;break;
				case (int)LoesTechn.NakedQuint:                s = sNa+"5"+sErr;break;
				case (int)LoesTechn.NakedSext:                 s = sNa+"6"+sErr;break;
				case (int)LoesTechn.NakedSept:                 s = sNa+"7"+sErr;break;
				case (int)LoesTechn.NakedVers:                 s = sNa+"8"+sErr;break;
				case (int)LoesTechn.NakedNeun:                 s = sNa+"9"+sErr;break;
				case (int)LoesTechn.HiddenSingle:              s = "Versteckter "+sEin;break;
				case (int)LoesTechn.HiddenPair:                s = sHi+"2"+sErr;break;
				case (int)LoesTechn.HiddenTriple:              s = sHi+"3"+sErr;break;
				case (int)LoesTechn.HiddenQuad:                s = sHi+"4"+sErr;break;
				case (int)LoesTechn.HiddenQuint:               s = sHi+"5"+sErr;break;
				case (int)LoesTechn.HiddenSext:                s = sHi+"6"+sErr;break;
				case (int)LoesTechn.Intersection_BoxLine_Red:  s = "Block-Reihen-Reduktion";break;
				case (int)LoesTechn.Intersection_LineBox_Red:  s = "Reihen-Block-Reduktion";break;
				case (int)LoesTechn.LockedCandidatesPointing:  s = "Gesperrte Kandidaten";break;
				case (int)LoesTechn.XWing:                     s = "X-Wing";break;
				case (int)LoesTechn.XYWing:                    s = "XY-Wing";break;
				case (int)LoesTechn.XYZWing:                   s = "XYZ-Wing";break;
				case (int)LoesTechn.WXYZWing:                  s = "WXYZ-Wing";break;
				case (int)LoesTechn.W_Wing:                    s = "W-Wing";break;
				case (int)LoesTechn.MWing:                     s = "M-Wing";break;
				case (int)LoesTechn.ALS_Eins:                  s = "APE I";break;
				case (int)LoesTechn.ALS_Cross:                 s = "APE II";break;
				case (int)LoesTechn.MWingMove:                 s = "ATE I";break;
				case (int)LoesTechn.AXZCross:                  s = "ATE II";break;
				case (int)LoesTechn.BUG_I:                     s = sBug+sI;break;
				case (int)LoesTechn.BUG_II:                    s = sBug+sII;break;
				case (int)LoesTechn.BUG_III:                   s = sBug+sIII;break;
				case (int)LoesTechn.BUG_LITE_I:                s = sBug+" Lite"+sI;break;
				case (int)LoesTechn.BUG_LITE_II:               s = sBug+" Lite"+sII;break;
				case (int)LoesTechn.BasicFish:                 s = "MultiValue X-Wing";break;
				case (int)LoesTechn.SashimiFish:               s = "Basic Fish";break;
				case (int)LoesTechn.KomodoFish:                s = "Sashimi Fish";break;
				case (int)LoesTechn.TwoSetDisjoint:            s = "Two-Sector Disjoint Subsets";break;
				case (int)LoesTechn.Coloring:                  s = "Coloring";break;
				case (int)LoesTechn.SingleChain4:              s = "Single Chain 4fach";break;
				case (int)LoesTechn.SingleChain6:              s = "Single Chain 6fach";break;
				case (int)LoesTechn.SingleChain8:              s = "Single Chain 8fach";break;
				case (int)LoesTechn.SingleChainx:              s = "Single Chain xfach";break;
				case (int)LoesTechn.RemotePair:                s = "Remote Pair";break;
				case (int)LoesTechn.EmptyRectColumn:  
				case (int)LoesTechn.EmptyRectRow:              s = "Empty Rectangle";break;
				case (int)LoesTechn.LeapFrog:                  s = "Avoidable Rectangle";break;
				case (int)LoesTechn.FinnedSwordFish:           s = "Finned X-Wing";break;
				case (int)LoesTechn.FinnedBasicFish:           s = "Finned Fish";break; 
				case (int)LoesTechn.FinnedALSx:                s = "3erALS";break;
				case (int)LoesTechn.FinnedALS:                 s = "2erALS";break;
				case (int)LoesTechn.TrialError:                s = "Trial+Error";break;
				case (int)LoesTechn.Tasteneingabe:             s = "Tastatur-Eingabe";break;
				case (int)LoesTechn.Mouseclick:                s = "Maus-Eingabe";break;
				}
				if (!bNurName) s= " " + '<' + s + '>'; //für die Anzeigenänderung
				return s;
			}
		#endregion
	
		#region OPTIONS MENUE AUSWAHLEN
			/// <summary>
			/// Chooses a difficulty level and builds a new puzzle. Clicking the already checked
			/// entry does nothing.
			/// </summary>
			private void Menu_W_Click(object sender, System.EventArgs e)
			{   
				// The wait cursor doubles as a busy flag: clicks made while it is shown are
				// ignored.
				if (this.Cursor==Cursors.Default) 
				{
					this.Cursor = Cursors.WaitCursor;
					MenuItem item = sender as MenuItem;
					if (!item.Checked) 
					{
						foreach(MenuItem LevelMenuItem in item.Parent.MenuItems) 
							LevelMenuItem.Checked = false;
						item.Checked = true;
						// Menu positions are 0-based, so the first entry sets level 1.
						board.Level = item.Index + 1;
						GenerateNewPuzzle(true);
					}	
					this.Cursor = Cursors.Default;
				}
			}

			private void mI_LoesAnz_Click(object sender, System.EventArgs e)
			{
				if (this.Cursor==Cursors.Default) 
				{
					this.Cursor = Cursors.WaitCursor;		   
					lblStatus.Text = "moomento..";
					// The board is copied into CheckBoard so the count does not touch the displayed
					// puzzle.
					ARRAY_SPEICHERN(board,CheckBoard);  //Solvenzcheck
					// The start time is taken after the copy, so only the solving is measured.
					DateTime dStart = DateTime.Now;
					// 301 is passed as the limit, so one solution more than the 300 accepted can
					// be detected.
					iAnzLoesungen = CheckBoard.SUD_ITERATIV_LOESEN(301);
					// A count above 300 is reported as too many solutions. Otherwise the count is
					// shown with the elapsed time, for example "...Anzahl Lösungen: 1" followed by
					// the formatted time.
					if (iAnzLoesungen>300) lblStatus.Text = "...zu viele mögliche Lösungen! (>300) ...Sudoku UNGÜLTIG!";
					else lblStatus.Text = "...Anzahl Lösungen: " + iAnzLoesungen + FormatZeit(DateTime.Now.Subtract(dStart));
					this.Cursor=Cursors.Default;
				}
			}

			/// <summary>
			/// Ignored while a non-default cursor is shown, like the other menu handlers here.
			/// </summary>
			private void mI_LoesTipp_Click(object sender, System.EventArgs e)
			{
				// The two flags select hint or step mode: (false,true) here, (false,false) to
				// show the step, (true,false) to carry it out.
				if (this.Cursor==Cursors.Default) this.fLOESUNG_TIPP_SCHRITT(false,true); 
			}

			/// <summary>
			/// Calls fLOESUNG_TIPP_SCHRITT with both flags false.
			/// </summary>
			private void mI_LoesSchrittZeigen_Click(object sender, System.EventArgs e)
			{
				if (this.Cursor==Cursors.Default) this.fLOESUNG_TIPP_SCHRITT(false,false); 
			}

			/// <summary>
			/// Calls fLOESUNG_TIPP_SCHRITT with only the first flag true.
			/// </summary>
			private void mI_LoesSchritt_Click(object sender, System.EventArgs e)
			{
				if (this.Cursor==Cursors.Default) this.fLOESUNG_TIPP_SCHRITT(true,false); 
			}			
		#endregion
	}
}
