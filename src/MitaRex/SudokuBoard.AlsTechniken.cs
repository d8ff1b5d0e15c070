using System;
using System.Collections;

namespace MitaRex
{
	public partial class SudokuBoard
	{
		const byte cTechnik2erALS = 91;
		const byte cTechnik3erALS = 92;
		const byte cTechnik1_1_SrYr_Prä_Ketten_Gruppe = 99;
		const byte cTechnik2_1_SrYr_L_Ketten_Gruppe = 102;
		const byte cCOLORS_VOR_MARKIERUNG = 0;

		/// <summary>
		/// Functions to find patterns in tiles
		/// </summary>
		
		int fALS_SUCHEN(int iStart, int[] iALSIndex, int iAnzChain, int[] iALS, ref int iLfdNr)
		{
			// arguments are NOT passed byref, because we need the numbers unchanged for recursive call (if (iAnzChain==0) this call)
			// RekursiverAufruf: "actual startindex:iStart" : "AnzChain"  (das ist die Anzahl der im iALS gespeicherten Zellen -1!)
			if(iLfdNr == alsCells.Length - 1)  return 0; // alsCells is full
			
			int i=0;
			int ret=0;
			ZendaRix.ClsSudZelle aZL = new ZendaRix.ClsSudZelle() ;
			ZendaRix.ClsSudZelle iALSKand = new ZendaRix.ClsSudZelle() ;
			
			
			// Marks the start cell as already taken by setting i to 99, so a cell that is already
			// in the set is never added twice.
			for(i=0; i<=iAnzChain; i++) if(iALS[i]==iALSIndex[iStart]) {i=99; break;}
			// A cell with one candidate or fewer is solved and cannot be part of a set, so only
			// the skip-on-zero-chain branch below runs for it.
			if(i !=  99 && Zelle[iALSIndex[iStart]].KandidatAnzahl  > 1 ){ // das heisst auch: zelle ist ungelöst
				//** So, das hätten wir einmal    
				iAnzChain = iAnzChain + 1; // ist jetzt == Anzahl der Zellen im iALS
				// iALS is shared across recursion levels; deeper calls overwrite slots above
				// iAnzChain, which is why iAnzChain is passed by value.
				iALS[iAnzChain] = iALSIndex[iStart];
				
				//***********checking if the set holds one candidate more than cells
				iALSKand.Kandidaten = 0;
				// aZL collects an XOR of the candidate masks, but nothing below reads it.
				aZL.Kandidaten = 0;
				
				for(int k = 0; k<=iAnzChain; k++) { // loop über alle bis dato eingefügten Zellen im iALS 
					// The OR gives every candidate present in any cell of the set. For example,
					// cells {1,2} and {2,3} give {1,2,3}: three candidates for two cells.
					iALSKand.Kandidaten = iALSKand.Kandidaten | Zelle[ iALS[k] ].Kandidaten; // das ist die Summe aller Kandidaten im iALS 
					aZL.Kandidaten = aZL.Kandidaten ^ Zelle[iALS[k]].Kandidaten;
					
					// do we have in the als one candidate more than cells? then we add this set.
					if(iALSKand.KandidatAnzahl - 1  == iAnzChain + 1  &&  iALSKand.KandidatAnzahl - 1  == k + 1 ) {
						// hier wird der Zellenindex im ALS in alsCells eingetragen
						alsCells[iLfdNr] = new int[iAnzChain+1];
						// Copies the cells into a new array because iALS is reused by the
						// recursion that follows.
						for(int l = 0; l<iAnzChain+1; l++) alsCells[iLfdNr][l] = iALS[l];	

						// ret counts only the sets stored by this call and by the calls below it.
						ret++; // counts the Checked Worked ALS
						iLfdNr = iLfdNr + 1; // iLfdNr enthält dann die letztlich im Feld enthaltene Anzahl an Zellenindizes
						// Stops at Length-1, so the last slot of alsCells is never filled. The
						// guard at the top uses the same limit.
						if(iLfdNr ==  alsCells.Length - 1 ) return ret; // jetzt ist alsCells voll
						// Once the set is stored, the loop ends so the same cells are not stored
						// again for a later k.
						break;
					}
				}
				//**SO JETZT WERDEN DIE REKURSIVEN AUFRUFE gemacht für die von iStart aus erreichbaren Zellen, die ja noch zu prüfen sind
				for(int j = iStart + 1; j<iALSIndex.Length; j++)
					ret += fALS_SUCHEN(j, iALSIndex, iAnzChain, iALS , ref iLfdNr);
			}
			
			// At the top level (chain index 0) this also starts a fresh search from the next cell.
			// Starting with -1 makes the next call treat that cell as the first member of the set.
			if(iAnzChain==0 && iStart+1 < iALSIndex.Length) // hier darf nicht über iAnzChain < 2 gefiltert werden, sonst ALS 6:2,4Y nicht gefunden
				ret += fALS_SUCHEN(iStart + 1, iALSIndex, -1, iALS, ref iLfdNr);

			
			// These two assignments only drop the local references; they do not change what is
			// returned.
			aZL=null;
			iALSKand=null;

			return ret;
		}
		
		/// <summary>
		/// Tests two almost-locked sets that share candidates. If a candidate lies in a single row,
		/// column or block across both sets, every other shared candidate is removed from the cells
		/// that see all the cells holding it. Returns the number removed, or 0.
		/// </summary>
		int fALS_PRUEFEN_U_LOESCHEN(int[] ALS_A, int[] ALS_B , int iMaxSchritt)
		{
			// blocked cells in region without one cann be erased
			int i, j, k;
			int ret = 0;
			
			//*********
			// localy used tiles
			ZendaRix.ClsSudZelle aZL = new ZendaRix.ClsSudZelle();
			ZendaRix.ClsSudZelle ZL = new ZendaRix.ClsSudZelle();
			//********** 

			int[] iZellenIndexListe;
			int[] Zellenindex;
			
			try{
				// for the search and drawing: selecting all cells in this als to give them different colors 
				fALL_IX_WEISS();
				
				// Returns 0 when the sets share a cell, so overlapping sets never reach the
				// removal below.
				aZL.Kandidaten =  fALS_ALLE_KANDI(ALS_A, ALS_B);
				
				// At least two shared candidates are needed: one acts as the restricted link and
				// another is the one removed.
				if(aZL.KandidatAnzahl > 1){
					ZendaRix.ClsSudZelle zZeilen = new ZendaRix.ClsSudZelle();
					ZendaRix.ClsSudZelle zSpalten = new ZendaRix.ClsSudZelle();
					ZendaRix.ClsSudZelle zBloecke = new ZendaRix.ClsSudZelle();

				
					// Each shared candidate is tried in turn as the candidate that restricts the
					// two sets.
					for(i = 1; i <= aZL.KandidatAnzahl; i++){
						int iKandi = aZL.KandidatNr(i);
						zZeilen.Kandidaten = 0;
						zSpalten.Kandidaten = 0;
						zBloecke.Kandidaten = 0;
						
						// this candidate we try to delete; have to be in all regions marked
						for(j = ALS_A.Length - 1; j>=0 ; j--) {
							//++ merkt Zeile, Spalte und Block der Zellen mit dem Kandidaten
							if(Zelle[ ALS_A[j]].fIstKandidatInZelle(iKandi))  {
								// Row, column and block numbers are stored shifted by one, because
								// a candidate mask cannot hold position 0.
								zZeilen.fSetzKandidatInZelle(mTabsZeile[ ALS_A[j]] + 1); 
								zSpalten.fSetzKandidatInZelle(mTabsSpalt[ ALS_A[j]] + 1); 
								zBloecke.fSetzKandidatInZelle(mTabsBlock[ ALS_A[j]] + 1); 
							}
						}
						for(j = ALS_B.Length - 1; j>=0 ; j--) {
							//++ merkt Zeile, Spalte und Block der Zellen mit dem Kandidaten
							if(Zelle[ ALS_B[j]].fIstKandidatInZelle(iKandi))  {
										zZeilen.fSetzKandidatInZelle(mTabsZeile[ ALS_B[j]] + 1); 
										zSpalten.fSetzKandidatInZelle(mTabsSpalt[ ALS_B[j]] + 1); 
										zBloecke.fSetzKandidatInZelle(mTabsBlock[ ALS_B[j]] + 1); 
							}
						}
						// the candidate lies in only one row, column or block of both als
						if(zZeilen.KandidatAnzahl == 1 || zSpalten.KandidatAnzahl == 1 || zBloecke.KandidatAnzahl == 1) {
							// the cells colored in blue in this (ALS) region
							iZellenIndexListe = new int[ALS_A.Length + ALS_B.Length];
							//The cells colored in red in this (ALS) region
							Zellenindex = new int[iZellenIndexListe.Length];
							
							int aktKandi = -1;
							for(int l = 1; l <= aZL.KandidatAnzahl; l++){
								//the candidate, we intend to delete
								aktKandi = aZL.KandidatNr(l);
								if(aktKandi !=  iKandi) {
									k = 0;
									for(j = 0; j<ALS_A.Length; j++) {
										// Colour 3 marks set A and colour 12 marks set B on the
										// board. Later pairs paint over earlier ones with the same
										// colours.
										Zelle[ALS_A[j]].FCfarbe = 3;
										iZellenIndexListe[j] = ALS_A[j];
										if(Zelle[ALS_A[j]].fIstKandidatInZelle(aktKandi)) Zellenindex[k++] = ALS_A[j];
									}
									for(j = 0; j<ALS_B.Length; j++) {
										Zelle[ALS_B[j]].FCfarbe = 12;
										iZellenIndexListe[ALS_A.Length + j] = ALS_B[j];
										if(Zelle[ALS_B[j]].fIstKandidatInZelle(aktKandi)) Zellenindex[k++] = ALS_B[j];
									}
									int[] ZIL = new int[k];
									// Only the cells holding aktKandi are kept, so the
									// intersection is taken only over cells that really contain
									// the candidate.
									Array.Copy(Zellenindex, ZIL, k); // Dieser Array wird tatsächlich die zu bearbeitenden Zellen enthalten
									ZM_INDEX = iZellenIndexListe; // dieser wird nur zur Anzeige auf dem Spielfeld benutzt!
									
									mTechnik = cTechnik2erALS;
									// fINTERSECTION_ZELLEN_VON gives the cells that see every
									// listed cell. Removing aktKandi there is valid because one of
									// the two sets must hold it.
									ret = fLOESCHE_KANDIDAT_IN_REGION(aktKandi, fINTERSECTION_ZELLEN_VON(ZIL)); 
									// With iMaxSchritt 0 the first success returns at once.
									// Otherwise the step is recorded, and the method returns only
									// when CCCs_SCHRITT_SPEICHERN reports true.
									if(ret > 0) if( iMaxSchritt > 0) {
											if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return ret;
										} else return ret;
								}
							}
						}
					}
				}
				return 0;
			}
			finally{
				//**********
				aZL = null;
				ZL = null;

				//**********
				iZellenIndexListe = null;
				Zellenindex = null;
				}
		}
		
		/// <summary>
		/// Searches for chains of three almost-locked sets i-j-x, where j is linked to both i and x
		/// by different restricted candidates. A candidate common to i and x, and not in j, is
		/// removed from the cells that see all of its cells in i and x.
		/// </summary>
		public int FindThreeAlsPattern(int iMaxSchritt)
		{
			int i, j, k, x;
			int ret = 0;
			int max;
			int z;
			
			// localy used tiles
			ZendaRix.ClsSudZelle zRestKandi = new ZendaRix.ClsSudZelle() ;
			ZendaRix.ClsSudZelle a = new ZendaRix.ClsSudZelle() ;
			ZendaRix.ClsSudZelle b = new ZendaRix.ClsSudZelle() ;

			int[] iZellenIndexListe;
			int iPos1 = 0;
			int iPos2 = 0;

			try{
				
				// Called with 0 before the search begins; the same call opens
				// ALIGNED_ALS_EXCLUSION and FindColorContradiction.
				CCCs_SCHRITT_SPEICHERN(0);

				//****
				//  ####################loeschen####################
				//******
				max = fALS_SPEICHERN();
				
				for(i = 0; i<max  ; i++){
					for(j = 0; j<max; j++){
						if(j==i) continue;
						// k enthält die EGK-Candidates der ALS i und j
						k = fALS_EGK_SUCHEN(alsCells[i], alsCells[j]);
						if(k == 0) continue;
						
						
						for(x = 0; x<max; x++){
							if(x==i || x==j) continue;
							z = fALS_EGK_SUCHEN(alsCells[j], alsCells[x]);
							// If both links used the same candidate, the chain would prove
							// nothing, so those pairs are skipped.
							if(z>0 && k!=z) // bei k==z brauchen wir keine Prüfung!
							{
								fALL_IX_WEISS();
								
								// gathering Candidates of all cells in the two outer als
								a.Kandidaten = 0;
								for(short y = 0; y<alsCells[i].Length; y++) a.Kandidaten = a.Kandidaten | Zelle[alsCells[i][y]].Kandidaten;
								b.Kandidaten = 0;
								for(short y = 0; y<alsCells[x].Length; y++) b.Kandidaten = b.Kandidaten | Zelle[alsCells[x][y]].Kandidaten;
								zRestKandi.Kandidaten = a.Kandidaten | b.Kandidaten;
								
								//removing the Candidates of the middle als
								for(short y = 0; y<alsCells[j].Length; y++) {
									// Removes every candidate of the middle set from the union of
									// the outer sets. A candidate that is in j cannot be
									// eliminated through this chain.
									for(short l = 1; l <= Zelle[alsCells[j][y]].KandidatAnzahl; l++) zRestKandi.fLoeschKandidatInZelle(Zelle[alsCells[j][y]].KandidatNr(l), true, false);
								}
								// there is only one candidate left
								if(zRestKandi.KandidatAnzahl == 1) zRestKandi.Wert = zRestKandi.KandidatNr(1);

								ret = 0;
								// for all remaining candidates:
								for(short y = 1; y <= zRestKandi.KandidatAnzahl; y++) {
									int iKandi = zRestKandi.KandidatNr(y);
									
									// the candidate has to be in both outer als
									if(a.fIstKandidatInZelle(iKandi) && b.fIstKandidatInZelle(iKandi))
									{
										// initializing which indexes blue cells are is (necessary for throwing them out afterwards) and marking at the game site with colors
										iZellenIndexListe = new int[alsCells[i].Length + alsCells[x].Length];
										ZM_INDEX = new int[iZellenIndexListe.Length + alsCells[j].Length]; // dieser Array enthält die zur Anzeige zu markierenden Zellen
										iPos1 = 0;
										iPos2 = 0;
										for(short l = 0; l<alsCells[i].Length; l++)
										{
											if(Zelle[alsCells[i][l]].fIstKandidatInZelle(iKandi)) iZellenIndexListe[iPos1++] = alsCells[i][l]; // Dieses Feld enthält dann die als1 in der Technik betroffenen Zellen für iKandi
											Zelle[alsCells[i][l]].FCfarbe =  15; ZM_INDEX[iPos2++] = alsCells[i][l];
										}
										for(short l = 0; l<alsCells[x].Length; l++)
										{
											if(Zelle[alsCells[x][l]].fIstKandidatInZelle(iKandi)) iZellenIndexListe[iPos1++] = alsCells[x][l];
											// A cell found in both outer sets gets colour 16, so
											// overlaps stand out from the colours 15 and 9.
											if(Zelle[alsCells[x][l]].FCfarbe ==  15) Zelle[alsCells[x][l]].FCfarbe =  16; else Zelle[alsCells[x][l]].FCfarbe =  9;
											ZM_INDEX[iPos2++] = alsCells[x][l];
										}
										for(short l = 0; l<alsCells[j].Length; l++)
										{
											Zelle[alsCells[j][l]].FCfarbe =  8; ZM_INDEX[iPos2++] = alsCells[j][l];
										}
										// Unused slots are set to -1, so fINTERSECTION_ZELLEN_VON
										// gets a full-length list that still ends with -1 entries.
										for(; iPos1 < iZellenIndexListe.Length; iPos1++) iZellenIndexListe[iPos1] = -1; // the rest of the Array we leave empty
										//**********************
										mTechnik = cTechnik3erALS;
										ret = fLOESCHE_KANDIDAT_IN_REGION(iKandi, fINTERSECTION_ZELLEN_VON(iZellenIndexListe)); // Loeschen der in dieser Technik betroffenen Zellen, die nicht außerhalb stehen
										// The step is recorded per candidate. A true result from
										// CCCs_SCHRITT_SPEICHERN stops the whole search.
										if(ret > 0) if(iMaxSchritt > 0)  { // der ganze ALS1X2Y - Block in 1 Schritt 
												if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return ret;
											}
											else return ret;
									}
								}
							}
						}
					}
				}
				return 0;
			}

			finally{
				//**********
				alsCells = null;
				iZellenIndexListe = null;
				zRestKandi = null;	
				a = null;	
				b = null;	
			}
		}

		/// <summary>
		/// Uses a bivalue cell (a set with one cell) as the pivot, with two sets j and f each
		/// linked to it. When the two links cover both of its candidates, a candidate common to j
		/// and f is removed from the cells that see all of its cells in j and f.
		/// </summary>
		public int ALIGNED_ALS_EXCLUSION(int iMaxSchritt)
		{
			int i, j, f, k, l, x, y, ret = 0;
			int max;

			int notcommonAlsCnt;
			bool blOk;		

			
			// localy used tiles 
			ZendaRix.ClsSudZelle zRestKandi = new ZendaRix.ClsSudZelle();
			ZendaRix.ClsSudZelle bivALSKandidates = new ZendaRix.ClsSudZelle() ;
			ZendaRix.ClsSudZelle ALS1KandidatenInChain = new ZendaRix.ClsSudZelle() ;
			ZendaRix.ClsSudZelle aufeinanderFolgendeALSInChain1 = new ZendaRix.ClsSudZelle() ;
			ZendaRix.ClsSudZelle ALS2KandidatenInChain = new ZendaRix.ClsSudZelle() ;


			int[] iZellenIndexListe;
			int[] indizes;
			int posi1 = 0;
			int posi2 = 0;

			try{
				CCCs_SCHRITT_SPEICHERN(0);
				//****
				//  ####################loeschen####################
				//******
				max = fALS_SPEICHERN();
				
				for(i = 0; i<max; i++) {
					// Only single-cell sets can be the pivot, because the code reads exactly
					// KandidatNr(1) and KandidatNr(2) of cell [0].
					if(alsCells[i].Length != 1) continue;
					// j is the Anchor
					for(j = 0; j<max; j++) {
						if(j==i) continue;
						//find an xy-als; x==1
						k = fALS_EGK_SUCHEN(alsCells[j], alsCells[i]);
						if(k == 0) continue;
						
						// f is frame
						for(f = j+1; f<max; f++) {
							if(i==f) continue;
							notcommonAlsCnt = 0;
							
							for(y = 0; y<alsCells[j].Length; y++) {
								for(x = 0; x<alsCells[f].Length; x++) if(alsCells[j][y] ==  alsCells[f][x]) {
										notcommonAlsCnt = 1;
										// Setting y to 999 also ends the outer loop, so any cell
										// shared by j and f skips this f.
										y = 999;
										break;
									}
							}
							if(notcommonAlsCnt > 0) continue;
							
							// get kandidates which are common on both als
							l = fALS_EGK_SUCHEN(alsCells[i], alsCells[f]);
							if(l > 0) 
							{
								ALS1KandidatenInChain.Kandidaten =  k | l; // union of commen kandidates in als1<->als2 and in als2<->als3
								
								// Requires the two link candidates together to equal the pivot's
								// candidates exactly; only then must one of the two link
								// candidates be true in j or f.
								if(ALS1KandidatenInChain.Kandidaten !=  Zelle[alsCells[i][0]].Kandidaten) continue;
								
								// j first als
								ALS2KandidatenInChain.Kandidaten = 0;
								for(y = 0; y<alsCells[j].Length; y++) ALS2KandidatenInChain.Kandidaten = ALS2KandidatenInChain.Kandidaten | Zelle[alsCells[j][y]].Kandidaten;
								// f second als
								aufeinanderFolgendeALSInChain1.Kandidaten = 0;
								for(y = 0; y<alsCells[f].Length; y++) aufeinanderFolgendeALSInChain1.Kandidaten = aufeinanderFolgendeALSInChain1.Kandidaten | Zelle[alsCells[f][y]].Kandidaten;
								ALS1KandidatenInChain.Kandidaten = ALS2KandidatenInChain.Kandidaten | aufeinanderFolgendeALSInChain1.Kandidaten;
								
								// The pivot's two candidates are removed from the union, because
								// they serve as links and cannot be eliminated here.
								ALS1KandidatenInChain.fLoeschKandidatInZelle(Zelle[alsCells[i][0]].KandidatNr(1), false, false);
								ALS1KandidatenInChain.fLoeschKandidatInZelle(Zelle[alsCells[i][0]].KandidatNr(2), false, false);
								//joining kandis
								ret = 0;
								for(y = 1; y<=ALS1KandidatenInChain.KandidatAnzahl ; y++) {
									blOk = false;
									int iKandi = ALS1KandidatenInChain.KandidatNr(y);
									if(ALS2KandidatenInChain.fIstKandidatInZelle(iKandi) && aufeinanderFolgendeALSInChain1.fIstKandidatInZelle(iKandi)) blOk = true;
									if(blOk==true)
									{
										iZellenIndexListe = new int[alsCells[j].Length + alsCells[f].Length] ;
										// The extra slot holds the pivot cell for display.
										indizes = new int[iZellenIndexListe.Length + 1]; // ins ZM_INDEX werden die Zellen eingetragen, die angezeigt werden sollen
										posi1 = 0;
										posi2 = 0;
										for(short w = 0; w<alsCells[j].Length; w++)
										{
											if(Zelle[alsCells[j][w]].fIstKandidatInZelle(iKandi)) iZellenIndexListe[posi1++] = alsCells[j][w];
											Zelle[alsCells[j][w]].FCfarbe =  15;
											indizes[posi2++] = alsCells[j][w];
										}
										for(short w = 0; w<alsCells[f].Length; w++)
										{
											if(Zelle[alsCells[f][w]].fIstKandidatInZelle(iKandi)) iZellenIndexListe[posi1++] = alsCells[f][w];
											Zelle[alsCells[f][w]].FCfarbe =  9;
											indizes[posi2++] = alsCells[f][w];
										}
										indizes[posi2++] = alsCells[i][0];Zelle[alsCells[i][0]].FCfarbe =  8;
										for(; posi1 < iZellenIndexListe.Length; posi1++) iZellenIndexListe[posi1] = -1; // der Rest bleibt leer
										//**********************
										ZM_INDEX = indizes;
										mTechnik = cTechnik1_1_SrYr_Prä_Ketten_Gruppe;
										ret = fLOESCHE_KANDIDAT_IN_REGION(iKandi, fINTERSECTION_ZELLEN_VON(iZellenIndexListe)); // Loeschen der in dieser Technik betroffenen Zellen, die nicht außerhalb stehen
										if(ret > 0) if(iMaxSchritt > 0)  { // der ganze ALS1X2Y - Block in 1 Schritt 
												if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return ret;
											}
											else return ret;
										// reset marking colors after usinging for marking a technique
										for(short w = 0; w<alsCells[j].Length; w++) Zelle[alsCells[j][w]].FCfarbe =  cCOLORS_VOR_MARKIERUNG;
										for(short w = 0; w<alsCells[f].Length; w++) Zelle[alsCells[f][w]].FCfarbe =  cCOLORS_VOR_MARKIERUNG;
										Zelle[alsCells[i][0]].FCfarbe =  cCOLORS_VOR_MARKIERUNG;
									}
								}
							}
						}
					}
				}
				return 0;				
			}

			finally{
				//**********
				alsCells = null;
				iZellenIndexListe = null;
				indizes = null;

				zRestKandi = null;
				bivALSKandidates = null;
				ALS1KandidatenInChain = null;
				aufeinanderFolgendeALSInChain1 = null;
				ALS2KandidatenInChain = null;

			}
		}

		/// <summary>
		/// Returns the candidates shared by two sets, or 0 when they share any cell.
		/// </summary>
		int fALS_ALLE_KANDI(int[] ALS_A, int[] ALS_B)
		{
			int i, j;
			
			ZendaRix.ClsSudZelle A = new ZendaRix.ClsSudZelle() ;
			ZendaRix.ClsSudZelle B = new ZendaRix.ClsSudZelle() ;
			A.Kandidaten = 0;
			B.Kandidaten = 0;
			
			for(i = 0; i<ALS_A.Length ; i++)
			{
				A.Kandidaten = A.Kandidaten | Zelle[ ALS_A[i] ].Kandidaten;
				
			
				for(j = 0; j<ALS_B.Length ; j++)
				{
					// The overlap check runs inside the A loop, so every pair of cells is compared
					// before a result is returned.
					if(ALS_A[i] ==  ALS_B[j]) return 0; // die ALS überschneiden sich in ihren Zellen
					B.Kandidaten = B.Kandidaten | Zelle[ ALS_B[j] ].Kandidaten ;
				}
			}
			return A.Kandidaten & B.Kandidaten;
		}
		/// <summary>
		/// Returns the single restricted common candidate of two disjoint sets as a mask, or 0. The
		/// candidate must appear in only one cell of each set, and those two cells must share a
		/// house.
		/// </summary>
		int fALS_EGK_SUCHEN(int[] ALS_A, int[] ALS_B)
		{
			int i, j, x;
			
			ZendaRix.ClsSudZelle A = new ZendaRix.ClsSudZelle();
			ZendaRix.ClsSudZelle EGK = new ZendaRix.ClsSudZelle();
			EGK.Kandidaten = 0;
			A.Kandidaten = fALS_ALLE_KANDI(ALS_A, ALS_B);
			
			if(A.KandidatAnzahl > 0)
			{
				// checking every cell of the als 1 if it strong linked with an cell of als 2
				for(i = 0; i<ALS_A.Length; i++)
				{
					for(j = 0; j<ALS_B.Length; j++)
					{
						EGK.Kandidaten = Zelle[ ALS_A[i] ].Kandidaten & Zelle[ ALS_B[j] ].Kandidaten;
						if(EGK.KandidatAnzahl ==  1) // if there is only one commen candidate in ALS_A[i] and ALS_B[j]
						{
							// Every commen candidates (here there is only 1) of this ALSs has to be strong linked 
							int iKandi = EGK.KandidatNr(1);
							if(fINDEX_IN_EINER_REGION(ALS_A[i], ALS_B[j]))
							{
								for(x = 0; x<ALS_A.Length; x++) if(ALS_A[x] != ALS_A[i])  if(Zelle[ ALS_A[x] ].fIstKandidatInZelle(iKandi)) {x = 99; break;}
								// x is 99 only after the break, so another cell in A holding the
								// candidate rules this pair out. The break leaves the j loop, and
								// the search goes on with the next i.
								if(x==99) {break;}
								for(x = 0; x<ALS_B.Length; x++) if(ALS_B[x] != ALS_B[j])	if(Zelle[ ALS_B[x] ].fIstKandidatInZelle(iKandi)) {x = 99; break;}
								if(x==99) {break;}
								
								return EGK.Kandidaten;
							}
						}
					}
				}
			}
			return 0;
		}
  
		/// <summary>
		/// Starts a two-colour chain from each bivalue cell on its first candidate. Each start
		/// clears all colouring before it begins.
		/// </summary>
		public int FindColorContradiction(int iMaxSchritt)
		{
			int i;
			int Ergebnis = 0;
			
			CCCs_SCHRITT_SPEICHERN(0);
			
			for(int ii = 0; ii<cellCount ; ii++) 
				if(Zelle[ii].KandidatAnzahl ==  2) // KandidatAnzahl==2 = Deterministisches Paar - strong link
				{
					Ergebnis = 0;
					// deleting old CCCs
					ZM_INDEX = new int[0];
					for(int j = 0; j<cellCount; j++)
					{
						Zelle[j].FCfarbe =  0;
						Zelle[j].UCfarbe = string.Empty;
					}
					// first candidate of cell in the candi-pair
					i = Zelle[ii].KandidatNr(1);
					// "s" at the start of UCfarbe marks the cell where the chain began.
					Zelle[ii].UCfarbe = Zelle[ii].UCfarbe + ("s");

					Ergebnis = fUC_REKURSIV(i, ii, "b", iMaxSchritt); // here we delete Candidates, if we can
					if(Ergebnis > 0) {
						// In stepping mode the search goes on with further start cells after a
						// success, so the result reports only the last start.
						if(iMaxSchritt > 0) continue; else return Ergebnis;
					}
				}
			return Ergebnis;
		}

		/// <summary>
		/// Colours the strong-link chain of candidate iNr out from iStartIndex. UCfarbe holds pairs
		/// of candidate and colour letter ("b" or "p"). Contradictions found in the colouring set
		/// values or remove candidates. Returns the number of changes, or 0.
		/// </summary>
		int fUC_REKURSIV(int iNr, int iStartIndex, string sFolgeFarbe, int iMaxSchritt)
		{
			int i, j, k;
			int ret = 0;
			ArrayList ALindices = new ArrayList();

			int[] iZIL = ZM_INDEX;
			string s = Int_ToString(iNr);	// the candidate as text
			string sFarb = "b";	// the opposite colour
			// sFarb is always the colour opposite to sFolgeFarbe, and it is the colour given to
			// the start cell.
			if(sFolgeFarbe.Equals("b")) sFarb = "p";
			
			if(Zelle[iStartIndex].KandidatAnzahl > 1 )
			{				
				// registering start cell
				if(Zelle[iStartIndex].UCfarbe.IndexOf(s) == -1)
				{
					ZM_ERGAENZEN(-1, -1, iStartIndex);
					Zelle[iStartIndex].UCfarbe = Zelle[iStartIndex].UCfarbe + ( s) + (sFarb);
				}
					
				// foreach cell in Region of this cell, exsept the start cell
				foreach( int iZi in mGZellenIndex[iStartIndex] )
					// if cell not finished and the candidate is loeschbar, so only in two cells
					if(iZi != iStartIndex && Zelle[iZi].FCfarbe == 0 && Zelle[iZi].fIstKandidatLoeschbar(iNr) && Zelle[iZi].UCfarbe.IndexOf(s) == -1 && ! KEIN_STRONG_LINK(iNr, iStartIndex, iZi) )
					{
						ZM_ERGAENZEN(-1, -1, iZi);
						Zelle[iZi].UCfarbe = Zelle[iZi].UCfarbe + (s) + (sFolgeFarbe);
						
						if(Zelle[iZi].FCfarbe == 0) Zelle[iZi].FCfarbe = 3;

	
						iZIL = ZM_INDEX; // the last changed cells
						
						// 1 Kette
						i = Zelle[iZi].UCfarbe.IndexOf(sFolgeFarbe);
						if(i > -1)
						{
							// The colour occurs twice in this cell, so the cell is on the same
							// colour through two paths. The opposite colour must therefore be
							// true.
							i = Zelle[iZi].UCfarbe.IndexOf(sFolgeFarbe, i + 1);
							if(i > -1)
							{							
								// The letters t, u, v, w and x are added to the first marked cell
								// only for the display, and each is removed again right after.
								Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe + ( "t");
								ret = fUC_WERT_SETZEN(iNr, sFarb);
								if(ret > 0)
								{
									if(iMaxSchritt > 0) { if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return ret; }
										else return ret;
									ZM_INDEX = iZIL;
								}
								// removing the added letter from the UC-line (done for recursiv call); eg: s9bs8ps7bs5bt --> s9bs8ps7b(rmin t)s5b(+t)
								Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe.Replace("t", "");
								if(ret > 0) return ret;
							}
						}
					
						// 1 Kette andere Seite
						if(ret == 0) foreach(int e in mGZellenIndex[iZi])
							if(e != iZi && Zelle[e].UCfarbe.IndexOf(s + sFolgeFarbe) > -1)
							{
								Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe + ( "u");
								Zelle[e].FCfarbe = 3;
								ret = fUC_WERT_SETZEN(iNr, sFarb);
								if(ret > 0)
								{
									if(iMaxSchritt > 0) { if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return ret; }
										else return ret;
									ZM_INDEX = iZIL;
								}
								Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe.Replace(  "u", "");
								// Colour 2 is the colour for a finished cell. Here it overwrites
								// the 3 set just above.
								Zelle[e].FCfarbe = 2;
							}
						
						// 2 Ketten in der aktuellen Zelle muß glEICHE Seite ABER anderes Candi aufweisen
						if(ret == 0  && Zelle[iZi].UCfarbe.IndexOf(sFolgeFarbe) > -1 && Zelle[iZi].UCfarbe.IndexOf(sFarb)  > -1 && Zelle[iZi].KandidatAnzahl > 2)
						{
							mTechnik = cTechnik2_1_SrYr_L_Ketten_Gruppe;
							Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe + ( "v");
							for(j = 1 ; j <= Zelle[iZi].KandidatAnzahl ; j++)
							{
								k = Zelle[iZi].KandidatNr(j);
								if(Zelle[iZi].UCfarbe.IndexOf(Int_ToString(k)) == -1) // alle Kandidaten der Zelle, die nicht in Kette liegen
								{
									ZM_ERGAENZEN(k, -1, iZi); // Bemerkung: wenn Wert gesetzt würde, würden der andere Knoten schon als Loesung betrachtet werden
									ret = ret + Zelle[iZi].fLoeschKandidatInZelle(k, true, true);
								}
							}
							if(ret > 0) {
										if(iMaxSchritt > 0) { if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return ret; }
											else return ret;
										ZM_INDEX = iZIL;
									}
							Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe.Replace( "v", "");
						}
						
						// 3 weak link
						if(ret == 0)
						{
							// Any cell seeing both iZi (colour sFolgeFarbe) and a cell of colour
							// sFarb cannot hold iNr.
							for(int z = 0; z < cellCount; z++)
								if(Zelle[z].KandidatAnzahl > 1 && z != iZi)
									foreach(int iNachbar in mGZellenIndex[z])
										if(iNachbar != z && iNachbar != iZi && iNachbar != iStartIndex && Zelle[iNachbar].UCfarbe.IndexOf(s + sFarb) > -1)
										{
											ret = 0;
											Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe + ( "w");
											Zelle[iNachbar].FCfarbe = 3;
											// all cells which share a region with both cells
											foreach(int iSchnitt in fINTERSECTION_ZELLEN_VON(new int[] { iNachbar, iZi }))
											// deleting the candidate in all cells which are not part of the chain
												if(Zelle[iSchnitt].UCfarbe.IndexOf(s) == -1)
												{
													mTechnik = cTechnik2_1_SrYr_L_Ketten_Gruppe;
													ret = ret + fLOESCHE_KANDIDAT(iSchnitt, iNr);
												}
											if(ret > 0) {
														if(iMaxSchritt > 0) { if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return ret; }
															else return ret;
														ZM_INDEX = iZIL;
													}
											Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe.Replace(( "w"), "");
											Zelle[iNachbar].FCfarbe =  2;
										}
						}
						
						// 4 weak link with cell which has only one strong or weak link, cell cannot be the solution
						if(ret == 0)
						{
							// The length test runs before the colour tests because && binds
							// tighter than ||, so length 2 alone is enough.
							if(Zelle[iZi].UCfarbe.Length == 2 || Zelle[iZi].UCfarbe.Length == 4 && Zelle[iZi].UCfarbe.IndexOf(sFolgeFarbe) > -1 && Zelle[iZi].UCfarbe.IndexOf(sFarb) > -1 )
							{
								// cell which can no longer be the solution
								foreach(int e in mGZellenIndex[iZi])
									if(e != iZi && Zelle[e].fIstKandidatLoeschbar(iNr) && Zelle[e].UCfarbe.IndexOf(s) == -1 && Zelle[e].UCfarbe.IndexOf(sFarb) > -1 )
									{
										mTechnik = cTechnik2_1_SrYr_L_Ketten_Gruppe;
										Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe + ( "x");
										ZM_ERGAENZEN(iNr, -1, e);
										ret = Zelle[e].fLoeschKandidatInZelle(iNr, true, true);
										if(ret > 0) {
													if(iMaxSchritt > 0) { if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) return ret; }
														else return ret;
													ZM_INDEX = iZIL;
												}
										Zelle[ ZM_INDEX[0] ].UCfarbe = Zelle[ ZM_INDEX[0] ].UCfarbe.Replace( "x", "");
									}
							}
						}

						// The cell is marked as done before the recursion, so later branches do
						// not take it again.
						Zelle[iZi].FCfarbe = 2;
						ALindices.Add(iZi);

						// 2. Glied an die Kette anhängen Zweige mit Abzweig wieder farbe anpassen -  
						if(Zelle[iZi].KandidatAnzahl==2) // only 1 Candidate-possibility
						{
							i = Zelle[iZi].KandidatNr(1);
							if(i == iNr) i = Zelle[iZi].KandidatNr(2);
							if(Zelle[iZi].UCfarbe.IndexOf(Int_ToString(i)) == -1)
							{
								ret = fUC_REKURSIV(i, iZi, sFolgeFarbe, iMaxSchritt);
								if(ret > 0) return ret;
							}
						}
					}
			} else return ret;
			
			if(ALindices.Count==0) return ret;
			int[] newalindices = new int[ALindices.Count];
			// ArrayList holds boxed ints, so they are converted back before the breadth step.
			for(i = 0; i<ALindices.Count; i++) newalindices[i] = Convert.ToInt32(ALindices[i]);
			
			for(int i3 = 0; i3<ALindices.Count; i3++)
			{
				// Neighbours coloured in this round start the next level with the opposite colour.
				ret = fUC_REKURSIV(iNr, newalindices[i3], sFarb, iMaxSchritt);
				if(ret > 0) return ret;
			}
			return 0;
		}
		
		int fUC_WERT_SETZEN(int iNr, string sRichtigFarbe) {
			int Ergebnis = 0;
			mTechnik = cTechnik2_1_SrYr_L_Ketten_Gruppe;
			for(int j = 0; j<cellCount; j++)
				if(Zelle[j].FCfarbe != 5 && Zelle[j].FCfarbe != 3 && Zelle[j].UCfarbe.Length > 1 && Zelle[j].UCfarbe.IndexOf(iNr.ToString() + sRichtigFarbe.ToString()) > -1 && Zelle[j].fIstKandidatInZelle(iNr))
				{
					ZM_ERGAENZEN(-1, iNr, j);
					Zelle[j].FCfarbe = 1;
					Zelle[j].Wert = iNr;
					Ergebnis++;
				}
			return Ergebnis;
		}			
	}
}
