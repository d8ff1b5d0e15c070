using System;
using System.Collections;
using ZendaRix;

namespace MitaRex
{
	public partial class SudokuBoard
	{
		/// <summary>
		/// XYZ-WING
		/// </summary>
		/// <param name="iMaxSchritt">zu sichernde Schritte</param>
		public int XYZ_WING(int iMaxSchritt) {
			int s, ind, X_anz = 0;

			// CCCs_SCHRITT_SPEICHERN(0) resets step saving before the search; with iMaxSchritt > 0
			// each removal is saved and the search only stops when the save call returns true.
			CCCs_SCHRITT_SPEICHERN(0);  // löscht 1.Schritt
			for (s = 0; s < this.cellCount; s++)	{
				// The pivot cell holds exactly the three values X, Y, Z; its block supplies one
				// pair cell and its row or column the other.
				if (Zelle[s].KandidatAnzahl == 3) {
					// gehe hier durch irgendeine Zelle hindurch jede Zahl des Kandidatensatzes als Z-Element (Schnittpunkt)
					// -> 3 Zahlen
					foreach (int iZD_ind in ALL_IX_AUS_BLOCK(s, false)) {
						if (Zelle[iZD_ind].KandidatAnzahl == 2) {
							// gehe hier durch irgendeine Zelle hindurch jede Zahl des Kandidatensatzes als X-Element
							// -> 2 Zahlen
							foreach (int iZW_ind in ALL_IX_AUS_ZEILE_SPALTE(s)) {
								// The two pair cells must not share a region; otherwise the
								// pattern collapses to a plain pair.
								if (Zelle[iZW_ind].KandidatAnzahl == 2 &&
									 iZD_ind != iZW_ind &&
									 !fINDEX_IN_EINER_REGION(iZD_ind, iZW_ind)) {
									// vereine XZ-, YZ- und XY-Zelle, es bleibt 3-2-2 = 1 gleichbleibende Zahl (Z-Element)
									if (Zelle[s].Kandidaten == (Zelle[iZD_ind].Kandidaten | Zelle[iZW_ind].Kandidaten)) {
										// bilde den Schnitt von XZ-Zelle mit YZ-Zelle
										var rTmpZelle = new ClsSudZelle();
										rTmpZelle.Kandidaten = (Zelle[iZD_ind].Kandidaten & Zelle[iZW_ind].Kandidaten);
										// Z-Element liegt irgendwo in diesem Schnittermenge
										if (Zelle[iZD_ind].Kandidaten != Zelle[iZW_ind].Kandidaten && rTmpZelle.KandidatAnzahl == 1) {
											// die rTmpZelle enthält Z-Element
											ind = rTmpZelle.KandidatNr(1);	// -> der Z-Wert
											// alle Zellen in einer Schnittmenge(Zeile/Spalte|Block) und nicht in den Zellen iZW_ind, iZD_ind
											ZM_INDEX = new[] { s, iZD_ind, iZW_ind };
											// X|Y-Zellen des XYZ-WING
											Zelle[s].FCfarbe = 3;
											Zelle[iZD_ind].FCfarbe = 5;
											Zelle[iZW_ind].FCfarbe = 5;
											mTechnik = (byte)LoesTechn.XYZWing;
											X_anz = 0;
											// Only cells lying in a region of the pivot and both
											// pair cells lose Z; the count of removed candidates
											// is returned.
											X_anz = this.fLOESCHE_KANDIDAT_IN_REGION(ind, this.fINTERSECTION_ZELLEN_VON(new[] { s, iZD_ind, iZW_ind }));
											if (X_anz > 0) {
												if (iMaxSchritt > 0) {
													if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt))
														return X_anz;
												} else {
													return X_anz;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// WXYZ-WING
		/// </summary>
		/// <param name="iMaxSchritt">anzu sichernde Schritte</param>
		public int WXYZ_WING(int iMaxSchritt) {
			int s, X_anz = 0;
			int[] zsbdIX, zzsIX ;

			var rTmpZelle = new ClsSudZelle();

			CCCs_SCHRITT_SPEICHERN(0);		// löscht 1.Schritt

			// suche erste Zelle mit Vollkandidaten
			for (s = 0; s < this.cellCount; s++) {
				// A four-candidate pivot is matched with one two-candidate cell from one region
				// and two cells of two or three candidates from the other.
				if (Zelle[s].KandidatAnzahl == 4) {
					// Kandidatensatz der Vollkandidatenzelle in Zeile/Spalte | Block
					// [zelle[s].Kandidaten] -2-> [Z], [W] und -2-> [X], [Y]
					zsbdIX = ALL_IX_AUS_ZEILE_SPALTE(s);
					zzsIX = ALL_IX_AUS_BLOCK(s, false);

					foreach (int iZD_ind in zzsIX) {
						//	Zellen aus Block: welche den 1. vom 2. KandidatenSatz der Vollkandidatenzelle enthalten
						if (Zelle[iZD_ind].KandidatAnzahl == 2 &&
							  Zelle[s].fIstKandidatInZelle(Zelle[iZD_ind].KandidatNr(1)) &&
							  Zelle[s].fIstKandidatInZelle(Zelle[iZD_ind].KandidatNr(2))) {
							//	Zellen aus Zeile/Spalte, die GLEICHZEITG den 1.+2. Kandidaten von Vollkandidatenzelle enthalten
							// jede Zelle aus Zeile/Spalte kann die Zelle[iZD_ind] sein -> muss durchprobiert werden
							foreach (int iZW_ind in zsbdIX) {
								// wähle die aus Zellen mit 2-Kandidaten und mit 3-Kandidaten aus,
								// welche doch irgendeine der Kandidaten(Z,W)-Zahlen haben
								if ((Zelle[iZW_ind].KandidatAnzahl == 2 || Zelle[iZW_ind].KandidatAnzahl == 3)
									 && iZW_ind != iZD_ind) {
									//	gehe durch alle Paare und suche die irgendwo in der Zeile/Spalte oder Block stehen
									foreach (int iXD_ind in zsbdIX) {
										if ((Zelle[iXD_ind].KandidatAnzahl == 2 || Zelle[iXD_ind].KandidatAnzahl == 3)
										    && iXD_ind != iZD_ind	  && iXD_ind != iZW_ind) {
											//	die in eine Region liegen (Block)
											if (this.fINDEX_IN_EINER_REGION(iZW_ind, iXD_ind)) {
												//	versuche zu eliminieren
												X_anz = fWXYZ_WING_LOESCHEN(s, iZD_ind, iZW_ind, iXD_ind, iMaxSchritt);
												// With step saving the loop moves on to find further
												// patterns; without it the first elimination is
												// returned at once.
												if (X_anz > 0) { if (iMaxSchritt > 0) { continue; } else { return X_anz; } }
											}
										}
									}
								}
							}
						}
					}

					foreach (int iZD_ind in zsbdIX) {
						//	Zellen aus Zeile/Spalte: welche den 1. vom 2. KandidatenSatz der Vollkandidatenzelle enthalten
						if (Zelle[iZD_ind].KandidatAnzahl == 2 &&
					       Zelle[s].fIstKandidatInZelle(Zelle[iZD_ind].KandidatNr(1)) &&
					       Zelle[s].fIstKandidatInZelle(Zelle[iZD_ind].KandidatNr(2))) {
							// suche in block das Paar, in welchem die Kandidatenwerte vom XYZWING vorkommen
							foreach (int iZW_ind in zzsIX) {
								if ((Zelle[iZW_ind].KandidatAnzahl == 2 || Zelle[iZW_ind].KandidatAnzahl == 3)	&& iZW_ind != iZD_ind) {
									// gehe durch die Zellen im Block und suche die die in einer Zeile/Spalte liegen
									foreach (int iXD_ind in zzsIX) {
										if ((Zelle[iXD_ind].KandidatAnzahl == 2 || Zelle[iXD_ind].KandidatAnzahl == 3)
										    && iXD_ind != iZD_ind && iXD_ind != iZW_ind) {
											if (this.fINDEX_IN_EINER_REGION(iZW_ind, iXD_ind)) {
										X_anz = fWXYZ_WING_LOESCHEN(s, iZD_ind, iZW_ind, iXD_ind, iMaxSchritt);
												if (X_anz > 0) { if (iMaxSchritt > 0) { continue; } else { return X_anz; } }
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// prüft Splitung der Zelle -> ZZS -> 2 Zellen + spaltet ZZ + ZS -> 3 Zellen
		/// dabei ensteht jedesmal die gleiche Zelle, die kann doch weitergespalten werden
		/// </summary>
		/// <param name="iIndWXYZ">Index der WXYZ-Zelle</param>
		/// <param name="iIndWZ">Index der WZ-Zelle</param>
		/// <param name="iIndXZ">Index der XZ-Zelle</param>
		/// <param name="iIndYZ">Index der YZ-Zelle</param>
		/// <param name="iMaxSchritt">anzuzeigende Schritte</param>
		public int fWXYZ_WING_LOESCHEN(int iIndWXYZ, int iIndWZ, int iIndXZ, int iIndYZ, int iMaxSchritt) {
			// If the WZ cell shares a region with both other cells, the pattern is not a wing and
			// nothing is removed.
			if (this.fINDEX_IN_EINER_REGION(iIndWZ, iIndXZ) && this.fINDEX_IN_EINER_REGION(iIndWZ, iIndYZ))
				return 0;

			int X_anz = 0;
			// vereine WZ-, XZ- und YZ-Zelle, es bleibt 4-2-2-2 = 1 gleichbleibende Zahl (Z-Element)
			var rTmpZelle = new ClsSudZelle();
			// The three wing cells together must hold exactly the pivot's four values, and the XZ
			// and YZ cells alone must not cover them, so WZ brings a value of its own.
			if (Zelle[iIndWXYZ].Kandidaten == (Zelle[iIndWZ].Kandidaten | Zelle[iIndXZ].Kandidaten | Zelle[iIndYZ].Kandidaten) &&
				  Zelle[iIndWXYZ].Kandidaten != (Zelle[iIndXZ].Kandidaten | Zelle[iIndYZ].Kandidaten)) {
				// bilde den Schnitt von zelle[iIndWZ].Kandidaten -1-> KandId und KandId -3-> zelle[iIndXZ|iIndYZ].Kandidaten
				rTmpZelle.Kandidaten = (Zelle[iIndWZ].Kandidaten & (Zelle[iIndXZ].Kandidaten | Zelle[iIndYZ].Kandidaten));
				// Z-Element liegt irgendwo in diesem Schnitt
				if (Zelle[iIndWZ].Kandidaten != Zelle[iIndXZ].Kandidaten &&
					 Zelle[iIndWZ].Kandidaten != Zelle[iIndYZ].Kandidaten &&
					 rTmpZelle.KandidatAnzahl == 1) {
					// die rTmpZelle enthält Z-Element
					var iZahl = rTmpZelle.KandidatNr(1);	// -> der Z-Wert
					int[] iZelle;

					// alle Zellen in einer Schnittmenge(Zeile/Spalte|Block)

					ZM_INDEX = new[] { iIndWXYZ, iIndWZ, iIndXZ, iIndYZ };
					X_anz = 0;
					// X|Y-Zellen des WXYZ-WING einfärben
					Zelle[iIndWXYZ].FCfarbe = 3;
					Zelle[iIndWZ].FCfarbe = 5;
					Zelle[iIndXZ].FCfarbe = 5;
					Zelle[iIndYZ].FCfarbe = 5;
					mTechnik = (byte)LoesTechn.WXYZWing;
					
					# region	gebe alle XZ (YZ) - Zellen aus, die den Z-Wert enthalten -> in Zeile/Spalte| Block schauen

					// A wing cell lacking Z is replaced by the pivot index, so the intersection
					// uses only cells that could hold Z; the pivot always stays in the list.
					iZelle = new[] { iIndWXYZ, iIndWZ, iIndXZ, iIndYZ };

					// nimm die Zelle aus, wenn keine kein Z-Wert in sich haben
					if (!Zelle[iIndWZ].fIstKandidatInZelle(iZahl))	iZelle[1] = iIndWXYZ;
					if (!Zelle[iIndXZ].fIstKandidatInZelle(iZahl))	iZelle[2] = iIndWXYZ;
					if (!Zelle[iIndYZ].fIstKandidatInZelle(iZahl))	iZelle[3] = iIndWXYZ;

					//merkt die Anzahl der gelöschten Kandidaten
					X_anz = this.fLOESCHE_KANDIDAT_IN_REGION(iZahl, fINTERSECTION_ZELLEN_VON(iZelle));

					if (X_anz > 0) { if (iMaxSchritt > 0) { if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return X_anz; } else { return X_anz; } }

					#endregion

					// The pivot's colour is reset so it is not left marked when no step was taken.
					Zelle[iIndWXYZ].FCfarbe = 0;
				}
			}
			return X_anz;
		}

		/// <summary>
		/// W-WING : ER:"W" = ZZ + hinweis auf ZS ER:"-" leer zwischen den Strichen = nicht ermittelter ZS-Wert
		/// </summary>
		/// <param name="iMaxSchritt">zu sichernde Schritte bei Progess</param>
		public int W_WING(int iMaxSchritt) {

			int ind, anz = 0;
			int[] PairIND;	// enthält alle Indizes, deren Kandidat in Zeile, Spalte oder Block genau zweimal vorkommt
			string tmpString = String.Empty;

			for (int iZS = 1; iZS <= this.gridSize; ++iZS) {
				// suche alle Paarindizies heraus
				PairIND = this.fALL_IX_MIT_ZELLENPAAR(iZS);
				// muss mindestens 2 Zellen mit dem ZZ-Wert geben
				if (PairIND.Length < 2)	continue;

				CCCs_SCHRITT_SPEICHERN(0);		// löscht 1.Schritt

				// Each unordered pair of cells is taken once through the PairIND[i] < PairIND[k]
				// test, whatever the loop bounds.
				for (int i = 0; i < PairIND.Length - 1; ++i) {
					for (int k = 1; k < PairIND.Length; ++k) {
						fALL_IX_WEISS();	// setzt alle weissen GV-Zellen
						if (PairIND[i] < PairIND[k])  // Paare nur einmal vergleichen
						{
							tmpString = string.Empty;

							// Zellen in Zeile|Spalte ->  XzW = z + W-Schalter + W
							if (mTabsZeile[PairIND[i]] == mTabsZeile[PairIND[k]] && fKANDI_ANZ_AUS_ZEILE(PairIND[i], iZS) == 2) {
								tmpString = "Z" + mTabsZeile[PairIND[k]].ToString("0#");
							}	// Zellen in Spalte
							else if (mTabsSpalt[PairIND[i]] == mTabsSpalt[PairIND[k]] && fKANDI_ANZ_AUS_SPALTE(PairIND[i], iZS) == 2) {
								tmpString = "S" + mTabsSpalt[PairIND[k]].ToString("0#");
							}	// Zellen in Block
							else if (mTabsBlock[PairIND[i]] == mTabsBlock[PairIND[k]] && fKANDI_ANZ_AUS_BLOCK(PairIND[i], iZS) == 2) {
								tmpString = "B" + mTabsBlock[PairIND[k]].ToString("0#");
							}
							tmpString += iZS.ToString("0#");	// ZZ-Wert

							// tmpString always carries the two-digit value; a length above 2 means
							// a strong link region was found.
							if (tmpString.Length > 2) { // darf nicht leer sein
								// PairIND[i|k] zij Z|W Z + 2 andere Zellen mit ZW-Kandidaten
								foreach (int W_ind in fINTERSECTION_ZELLEN_VON(new[] { PairIND[i] })) {
									// W_ind is a two-candidate peer of the first end holding the
									// digit; ind becomes its other value.
									if (PairIND[i] != W_ind && PairIND[k] != W_ind && Zelle[W_ind].KandidatAnzahl == 2 && Zelle[W_ind].fIstKandidatInZelle(iZS)) {
										ind = Zelle[W_ind].KandidatNr(1);
										if (ind == iZS)
											ind = Zelle[W_ind].KandidatNr(2);
										// die 2. andere Zelle mit dem XZ Kandidaten
										foreach (int Z_ind in fINTERSECTION_ZELLEN_VON(new[] { PairIND[k] })) {
											// Z_ind is a peer of the second end with the same two
											// candidates; their common peers then lose ind.
											if ( PairIND[i] != Z_ind && PairIND[k] != Z_ind && W_ind != Z_ind && Zelle[W_ind].Kandidaten == Zelle[Z_ind].Kandidaten) {
												// ZM_Index belegen: iZS,(2 Zellenpaar), XZ-Werte aus W|Z-Zellen löschen
												ZM_INDEX = new[] { PairIND[i], PairIND[k], W_ind, Z_ind };
												ZM_INFO	= tmpString; // vorher gebildeten String
												Zelle[PairIND[i]].FCfarbe = 3;
												Zelle[PairIND[k]].FCfarbe = 3;
												Zelle[W_ind].FCfarbe = 5;
												Zelle[Z_ind].FCfarbe = 5;
												mTechnik = (byte)LoesTechn.W_Wing;
												anz = 0;
												anz = this.fLOESCHE_KANDIDAT_IN_REGION(ind, fINTERSECTION_ZELLEN_VON(new[] { W_ind, Z_ind }));

												if (anz > 0)
													if (iMaxSchritt > 0) { if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return anz; }
													else { return anz; }
											}
										}
									}
								}
							} // if ( (TmpString.Length > 2) )
						} // if (PairIND[i] < PairIND[k])
					}
				}
			}
			return anz;
		}

		/// <summary>
		/// M-WING
		/// </summary>
		public int M_WING(int iMaxSchritt) {
			int rind, rind2, CellIND, index, anz = 0;

			CCCs_SCHRITT_SPEICHERN(0);		// löscht 1.Schritt

			for (int iwZZ = 0; iwZZ < cellCount; iwZZ++) {	// suche alle Zellen mit 2 Kandidaten heraus
				// M-Wing: two cells with the same pair, plus a third cell azOB_ind seeing both.
				if (Zelle[iwZZ].KandidatAnzahl == 2 ) { // es gibt NUR solche Paare und andere Zellen die diese enthalten
					for (int irZZ = 0; irZZ < cellCount; irZZ++) { // suche das 2. Zellenpaar, mit den gleichen Kandidatenwerten
						if (iwZZ != irZZ && Zelle[iwZZ].Kandidaten == Zelle[irZZ].Kandidaten) {
							// suche die Zellen die irgendwo in beiden Regionen (Zeile/Spalte , Block) stehen ALSO in Überlappungen (intersection)
							foreach (int azOB_ind in this.fINTERSECTION_ZELLEN_VON(new[] { iwZZ, irZZ })) {
								// Kandidatenwerte sammeln, davon bildet 1 Stück den Link und 2. wird gelöscht
								for (rind = 1; rind <= 2; rind++) {
									// rHaKaeZahl : Gelöschte Kandidaten
									index = Zelle[iwZZ].KandidatNr(rind);
									// rZahl : Link Kandidaten  (verbinde: Zeile/Spalte)
									rind2 = Zelle[iwZZ].KandidatNr(3 - rind);
									// suche die Zelle, in welcher rZahl vorhanden ist
									if (Zelle[azOB_ind].fIstKandidatInZelle(rind2)) {
										// cZell_ind : [Zeile/Spalte/Block] nicht: iZZ,irZZ,Cell-iInd NAND  eliminiert rZahl
										if (fKANDI_ANZ_AUS_ZSBD(fINTERSECTION_ZELLEN_VON( new[] {iwZZ, azOB_ind}), rind2) == 0)
										{
											// iIR , cZellIND NAND rZahl
											if (fKANDI_ANZ_AUS_ZSBD(fINTERSECTION_ZELLEN_VON(new[] { irZZ, azOB_ind }), rind2) == 0)
											{
												// suche in der 3.Zelle den Link ind aus
												for (rind2 = 1; rind2 <= 3; rind2++) {
													// in der 3. Zelle wird nach dem Link in ind gesucht, das wird von STRONG_LINK_INDEX_IN_ZSBD
													// ausgewählt, wenn sich mit INDEX 2 Zellen werden gesucht werden
													CellIND = STRONG_LINK_INDEX_IN_ZSBD(index, irZZ, rind2 );
													// A strong link on the eliminated value from the
													// second pair cell yields CellIND; cells seeing both
													// it and the first pair cell lose that value.
													if (CellIND > -1) {
														anz = 0;
														mTechnik = (byte)LoesTechn.MWing;
														ZM_INDEX = new[] { iwZZ, irZZ, azOB_ind, CellIND };
														Zelle[iwZZ].FCfarbe = 5;
														Zelle[irZZ].FCfarbe = 5;
														Zelle[azOB_ind].FCfarbe = 3;
														anz = anz + this.fLOESCHE_KANDIDAT_IN_REGION(index,
															fINTERSECTION_ZELLEN_VON(new[] { iwZZ, CellIND }));

														if (anz > 0) { if (iMaxSchritt > 0) { if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return anz; } else { return anz; } }

														// setzt wieder weiss
														Zelle[iwZZ].FCfarbe = 0;
														Zelle[irZZ].FCfarbe = 0;
														Zelle[azOB_ind].FCfarbe = 0;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return anz;
		}

		/// <summary>
		///	COLORING
		/// </summary>
		/// <param name="iTechnik">Operationstyp festlegen: SIMPLECOL, TWICECOL</param>
		/// <param name="iMaxSchritt">maximale Schritte speichern</param>
		public int COLORING( int iTechnik, int iMaxSchritt) {
			int loeschAnz, indAnz;
			int anz = 0;
			int indForInd; // Index des FC-Indizies aus der Kette
			int[] gZI;
			for (int iZS = 1; iZS <= this.gridSize; iZS++) {
				// Anzahl der Kandidaten mit ZelleAnz
				gZI = fALL_IX_MIT_ZELLENPAAR(iZS);

				// Fewer than four cells holding the digit cannot give two chains of alternating
				// colour, so the digit is skipped.
				if (gZI.Length < 4) continue;	// zu wenig Kandidaten im Spiel

				CCCs_SCHRITT_SPEICHERN(0);  // löscht 1.Schritt

				// Each cell of gZI is tried as a chain start on a freshly whitened board, so
				// colours from the previous start do not carry over.
				for (int iStart = 0; iStart < gZI.Length; iStart++) 				{
					fALL_IX_WEISS();//setzt alle weissen GV-Zellen
					indAnz = 0; // ist ZeigerPosition
					indForInd = fCOLORING_REKURSIV(iZS, iStart, gZI, 8, ref indAnz);
				
					// Technique 67: the colour of the conflict cell cannot be true, so every chain
					// cell of that colour is set to the digit's opposite placement via
					// ZM_ERGAENZEN and marked with colour 1.
					if (iTechnik == 67 && indForInd > -1) {
						// FC-Farben holen, der einen Farbfehler enthielt
						int tmpFarbe = Zelle[indForInd].FCfarbe;

						// die Ketten als Muster
						ZM_INDEX = gZI;
						loeschAnz = 0;
						for (int i = 0; i < gZI.Length; i++) {
							// alle Zellen mit dieser FC-Farbe einfärben und löschen
							if (Zelle[gZI[i]].FCfarbe == tmpFarbe && Zelle[gZI[i]].FCfarbe != 0) {

								// der Typ geht diesen schnittmenge durch...
								mTechnik = (byte)LoesTechn.Coloring;
									
								// Nr: Kandidatenwert
								// in jeder der Reg2(reg1->SP, reg3 -> BD) (je einschl aller Zellen) eliminieren, ausgenommen der Zelle
								ZM_ERGAENZEN(-1, iZS, gZI[i]);
								Zelle[gZI[i]].FCfarbe = 1;
								Zelle[gZI[i]].Wert = iZS;
								loeschAnz += 1;
							}
						}
						if (loeschAnz > 0) {
							if (iMaxSchritt > 0) {
								if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt))
									return loeschAnz;
							} else {
								return loeschAnz;
							}
						}
					}

					// Technique 68 needs a first chain of at least two steps; each still
					// uncoloured cell then seeds a second chain in colours 4/10.
					if (iTechnik == 68 && indAnz > 1) {
						
						// die ColoNr aus der Kette rekursiv löschen
						// schlage die indForInd in dem gZI-Feld nach

						// durch alle Kandidaten
						for (int iCheck = 0; iCheck < gZI.Length; iCheck++) {
							// den ausnehmen der den einfarbige Kandidat hat
							if (gZI[iCheck] != gZI[iStart] && Zelle[gZI[iCheck]].FCfarbe == 0) {
								anz = 0;
								fCOLORING_REKURSIV( iZS, iCheck, gZI, 4, ref anz);
								// zwei Ketten existieren GRÜN-ROT
								if ((indAnz >= 2 && anz > 2) || ( indAnz > 2 && anz >= 2 ) ) {
									var bRck = false;
									var passed = false;
									for (int i = 0; i < gZI.Length; i++) {
										if (Zelle[gZI[i]].FCfarbe == 4	) {
											foreach (int GleichIx in mGZellenIndex[gZI[i]]) {
												if (Zelle[GleichIx].FCfarbe == 8)
													bRck = true;
												if (Zelle[GleichIx].FCfarbe == 9)
													passed = true;
											}
											// A 4-cell that sees both an 8-cell and a 9-cell would
											// contradict the first chain either way, so the
											// candidate is removed from every 4-coloured cell.
											if (bRck) {
												if (passed) {
													ZM_INDEX = gZI; // artificial-Cell
													loeschAnz = 0;
													// anz is set to -1 so the chain-length count of the
													// second chain is not reused by a later pass.
													anz = -1;
													for (int n = 0; n < gZI.Length; n++) {
														if (Zelle[gZI[n]].FCfarbe == 4) {
															mTechnik = (byte)LoesTechn.MultiColoring;
															// Nr: Kandidatenwert, alle 2 REG außer Zelle löschen
															loeschAnz += this.fLOESCHE_KANDIDAT(gZI[n], iZS);															
														}
													}
													if (loeschAnz > 0) {
														if (iMaxSchritt > 0) {
															if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt))
																return loeschAnz;
														} else {
															return loeschAnz;
														}
													}
												}
											}
										}
									}

									// Technique 69 pass: when a 4-cell sees an 8-cell, each
									// 10-cell that sees a 9-cell forms a pair whose common peers
									// lose the digit.
									bRck = false;
									for (int i = 0; i < gZI.Length; i++) {
										if (Zelle[gZI[i]].FCfarbe == 4) {
											foreach (int GleichIX in this.mGZellenIndex[gZI[i]]) {
												if (Zelle[GleichIX].FCfarbe == 8)
													bRck = true;
											}
											if (bRck) {
												for (int n = 0; n < gZI.Length; n++) {
													if (Zelle[gZI[n]].FCfarbe == 10) {
														foreach (int GleichIx in this.mGZellenIndex[gZI[n]]) {
															if (Zelle[GleichIx].FCfarbe == 9) {
																ZM_INDEX = gZI; // artificial-Cell
																mTechnik = (byte)LoesTechn.Coloring2;
																loeschAnz = this.fLOESCHE_KANDIDAT_IN_REGION(
																	iZS, fINTERSECTION_ZELLEN_VON(
																		new [] { gZI[n], GleichIx }));
																if (loeschAnz > 0) {
																	if (iMaxSchritt > 0) {
																		if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt))
																			return loeschAnz;
																	} else {
																		return loeschAnz;
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
								// Colours 4 and 10 of the second chain are cleared before the next
								// seed so that chain starts from white cells; the first chain's
								// 8/9 colours stay.
								for (int i = 0; i < gZI.Length; i++) {
									if (Zelle[gZI[i]].FCfarbe == 10 || Zelle[gZI[i]].FCfarbe == 4) {
										Zelle[gZI[i]].FCfarbe = 0;
									}
								}
							}
						}
					}

					// Der XC_ein2_aus3_vier1]- Typ [multiple-Forcing-Chain]
					// X-COLORING einer Kandidaten-Zelle - Paar: vier aus Kette(GRÜN,ROT) + 1 aus Startzelle(WEISS) - Typ
					if (iTechnik == 86 && indAnz > 1 && indForInd == -1) {
						// multiple-Forcing-Chain - eine aus Startzelle, das ist WEISS und die anderen 3 aus der Kette
						anz = this.X_COLORS(iZS, iStart, gZI, iMaxSchritt);
						if (anz > 0) {
							if (iMaxSchritt > 0) {
								continue;
							} else {
								return anz;
							}
						}
					}
				} // for(i = 0; ...)
			} // for (..)
			return 0;
		}

		private int fCOLORING_REKURSIV(int iNr, int iStartIndex, int[] iPaarIndex, byte FolgeFarbe, ref int iAnzChain) {
			int starter = -1;
			int iKontrolle;
			int iLinkZelle; // Id der Zelle mit einer Farbe
			var indexLst = new ArrayList();

			// iStartIndex is the start's place in iPaarIndex. The start is white or, from the
			// caller, coloured opposite to FolgeFarbe; a start already carrying FolgeFarbe would
			// pass its own colour on, so it returns -1 at once and ends that branch.
			if (Zelle[iPaarIndex[iStartIndex]].FCfarbe != FolgeFarbe) {
				iKontrolle = iPaarIndex[iStartIndex];
				for (int i = 0; i < iPaarIndex.Length; i++) {
					iLinkZelle = iPaarIndex[i];
					// Skip the start cell itself and any cell already carrying the colour about to
					// be given, so no cell is coloured twice in one pass.
					if (iLinkZelle == iKontrolle || Zelle[iLinkZelle].FCfarbe == FolgeFarbe) {
						continue;
					}
					if (!this.KEIN_STRONG_LINK(iNr, iKontrolle, iLinkZelle)) {
						Zelle[iLinkZelle].FCfarbe = FolgeFarbe;
						// Anzahl der gleich gefärbten (Type: Verwandter) Zellen in den REG1-3
						for (int k = 0; k < iPaarIndex.Length; k++) {
							iLinkZelle = iPaarIndex[k];
							if (iLinkZelle == iPaarIndex[i]) {
								continue;
							}
							// Regionen mit FC-Kandidatenzahl überlappen!  -> Konflikt
							if (mTabsZeile[iLinkZelle] == mTabsZeile[iPaarIndex[i]] ||
							    mTabsSpalt[iLinkZelle] == mTabsSpalt[iPaarIndex[i]] ||
							    mTabsBlock[iLinkZelle] == mTabsBlock[iPaarIndex[i]]) {
								// A second cell of the same colour sharing a row, column or block
								// with the new one is a colour clash; the start cell index is
								// returned as the marker of that conflict.
								if (Zelle[iLinkZelle].FCfarbe == FolgeFarbe) {
									return iKontrolle;
								}
							}
						}
						indexLst.Add(i);
						// hier darf nur die aktuelle  Ind-Farbe
						// zurück gegeben werden, nicht die gesuchte -> Endlosschleife
					}
				}
				// No strong link left from here: the chain ends and -1 (no conflict) goes back up.
				if (indexLst.Count == 0) return starter;
				// The two colour pairs 8/9 and 4/10 are flipped here so that each step of the
				// chain alternates colours; a colour outside these pairs would be passed on
				// unchanged.
				if (FolgeFarbe == 9) {
					FolgeFarbe = 8;
				} else if (FolgeFarbe == 8) {
					FolgeFarbe = 9;
				}
				// FarbeVerhältnis
				if (FolgeFarbe == 10) {
					FolgeFarbe = 4;
				} else if (FolgeFarbe == 4) {
					FolgeFarbe = 10;
				}
				// rekursiv weiterschlagen, diese Kandidaten behalten zunächst ihre Farben
				int[] indArr = new int[indexLst.Count]; // kopiere aus Arraylist nach Int-Array
				for (int i = 0; i < indexLst.Count; i++) {
					indArr[i] = System.Convert.ToInt32(indexLst[i]);
				}
				
				// das sind die weissen Zellen
				for (int k = 0; k < indexLst.Count; k++) {
					// iAnzChain counts every recursive step, so after the call it gives the chain
					// length that COLORING tests with indAnz > 1 and the anz thresholds.
					iAnzChain = iAnzChain + 1;
					// The first conflict found anywhere below stops the whole search and bubbles
					// straight up.
					starter = this.fCOLORING_REKURSIV(iNr, indArr[k], iPaarIndex, FolgeFarbe, ref iAnzChain);
					if (starter > -1) {
						return starter;
					}
				}
			}
			// hier kommt man rein, wenn ketten-ende erreicht...
			return starter;
		}

		// Start Chain-Coloring
		public int COLORING_CHAIN(int iSollAnzahl, int iMaxSchritt) {
			// Twin-step chain colouring (iSollAnzahl 2) runs only when MitLoesung is set;
			// otherwise nothing is searched and 0 is returned.
			if (iSollAnzahl == 2 && !MitLoesung)
				return 0;

			int loeschAnz = 0;

			int[] gZI;
			for (int iZS = 1; iZS <= this.gridSize; iZS++) {
				// Anzahl der Kandidaten mit ZelleAnz
				// alle Zell-Indizies die diesen Kandidaten enthalten
				gZI = this.fALL_IX_MIT_ZELLENPAAR(iZS);

				if (gZI.Length < 4) continue;

				CCCs_SCHRITT_SPEICHERN(0);  // löscht 1.Schritt
											// über alle Zellen-Indizies mit ZZ-Kandidat
				for (int iStart = 0; iStart < gZI.Length; iStart++) {
					// prüfe ZZ-Kandidat in der Zelle, der muss mind 2x drin sein
					if (!Zelle[gZI[iStart]].fIstKandidatInZelle(iZS)
					    || Zelle[gZI[iStart]].KandidatAnzahl < 2) {
						continue;
					}

					// The successor table is rebuilt for each start cell, with -1 meaning no
					// successor, and all colours are cleared before the chain search.
					this.iForcAInd = new int[cellCount];

					// setze alle Zell-Idizies auf -1, d.h. es gibt KEINEN Nachfolger ...
					for (int i = 0; i < cellCount; i++) {
						this.iForcAInd[i] = -1;
						Zelle[i].FCfarbe = 0;
					}
					// nul FC-Indizies
					loeschAnz = 0;
					// suche in gZI[start..] die Kandidaten mit DIREKTen folgern, soll-Anzahl 2
					loeschAnz = fCOLORING_CHAIN_SUCHEN(iZS, gZI[iStart], gZI, -1, iSollAnzahl, iMaxSchritt);
					if (loeschAnz > 0) {
						if (iMaxSchritt > 0) {
							continue;
						} else {
							return loeschAnz;
						}
					}
				}
			}
			// The successor table is released after the search so no stale chain data remains
			// between calls.
			this.iForcAInd = null;

			return loeschAnz;
		} // public int COLORING_CHAIN(int iSollAnzahl, int iMaxSchritt)
			// Ende Chain-Coloring
	} // class SudokuBoard
}
