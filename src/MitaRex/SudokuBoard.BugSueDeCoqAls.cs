/*
 * Solving techniques for a standard grid, each working on the shared cell array Zelle, whose
 * Kandidaten bitmask holds each cell's candidates. The three bivalue-universal-grave variants,
 * BUG-lite, the two-disjoint-pair search, the per-digit grid search and the ALS pair search all
 * follow one pattern. Each calls CCCs_SCHRITT_SPEICHERN(0) before searching. When it finds a
 * pattern, it sets mTechnik, ZM_INDEX and sometimes ZM_INFO, highlights cells through FCfarbe, and
 * removes or places candidates. Without a step limit it returns the count at once. With a limit it
 * calls CCCs_SCHRITT_SPEICHERN(iMaxSchritt), returns only when that reports true, and otherwise
 * clears the highlights and keeps searching.
 */
using System.Windows.Forms;


namespace MitaRex {
public partial class SudokuBoard
{
	#region "—-o—- InGrid Solvers —-o—-"
	/// <summary>
	/// Classifies every unsolved cell by its candidate count, then tries the one-, two- and
	/// three-trivalue-cell variants chosen by bTechnik. A bTechnik above 80 runs all three in turn.
	/// Returns 0 when MitLoesung is false, when mSudokuTyp is not 0, or on any exception.
	/// </summary>
	public int SolveBivalueUniversalGrave(byte bTechnik, int iMaxSchritt) { //--- Bivalue Universal Grave ---
		if (!MitLoesung) return 0;
		int iAnz = 0; int iJ; int iK;
		int iC, iW; int iNrKandi;
		int iZaehler = 0; int iSchritte = 0; int iAnzKA;
		ZendaRix.ClsSudZelle clsZ = new ZendaRix.ClsSudZelle();
		// Holds the indices of the first three cells with exactly three candidates. The fourth
		// slot is only overwritten by the matching-cell search in the two-cell variant.
		int[] iZ = new int[4]{-1, -1, -1, -1};
		int iNrGefunden = 0;
		clsZ.Kandidaten = 0;
		
		try{
			if (mSudokuTyp == 0) {
				CCCs_SCHRITT_SPEICHERN(0); 
				iW = 0;
				// A cell with 2, 3 or 4 candidates adds to iSchritte; 2 also adds to iW, 3 to
				// iZaehler and 4 to iNrGefunden. A single candidate or more than four makes the
				// method return 0 immediately. Solved cells (count 0) are skipped.
				for (iC = 0; iC < cellCount; iC++) { 
					iAnzKA = Zelle[iC].KandidatAnzahl;
					if (iAnzKA > 0) {
						if (iAnzKA == 2) {
							iSchritte += 1;
							iW += 1;
						} else if (iAnzKA == 3) {
							iSchritte += 1;
							if (iZaehler < 3)  {
								iZ[iZaehler] = iC;
							}
							iZaehler += 1;
						} else if (iAnzKA == 4) {
							iSchritte += 1;
							iNrGefunden += 1;
						} else {
							// Gibt es noch Zellen mit anderen Kandidatenzahlen?
							return 0;
						}
					}
					// A fourth trivalue cell ends the search, because no variant handles more than
					// three.
					if (iZaehler > 3){
						return 0;
					}
				}
				// The sum matches only when no cell has four candidates. Example: 40 bivalue cells
				// and 2 trivalue cells give iW 40, iZaehler 2 and iSchritte 42, so the check
				// passes; one extra four-candidate cell makes iSchritte 43 and it fails.
				if ((iW + iZaehler) == iSchritte) 
					// ---nur ein Dreierpaar ---
				{
					if (bTechnik == (int)LoesTechn.BUG_I || bTechnik > 80) {
						if (iZaehler == 1) {
							for (iJ = 1; iJ <= 3; iJ++) {
								// KandidatNr is 1-based, so iJ runs over the cell's three
								// candidates in order.
								iW = Zelle[iZ[0]].KandidatNr(iJ);
								if (fBUG_ZUSATZ_KANDI_DA(iZ[0], iW)) {
									mTechnik = (byte)LoesTechn.BUG_I;
									ZM_INDEX = ALL_IX_MIT_UNGELOEST();
									ZM_INFO = ZM_INFO + "010";
									// Each number is padded to at least three digits by "00#":
									// digit 7 in cell 45 appends "007045" after the "010" tag.
									ZM_INFO = ZM_INFO + iW.ToString("00#") + iZ[0].ToString("00#");
									ZM_ERGAENZEN(-1, iW, iZ[0]);
									Zelle[iZ[0]].FCfarbe = 1;
									// The candidate is placed as the cell's value, and the count
									// is 1 for this placement.
									Zelle[iZ[0]].Wert = iW;
									iAnz += 1;
									if (iAnz > 0){
										if (iMaxSchritt > 0){
											if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)){
												return iAnz;
											}
										} else {
											return iAnz;
										}
									}
									// When the step was recorded but the limit is not yet reached,
									// only the highlight is cleared. The loop stops after the
									// first qualifying digit.
									Zelle[iZ[0]].FCfarbe = 0;
									break;
								}
							}
						}
					}
					ZendaRix.ClsSudZelle[] clsZZ;
					if (bTechnik == (int)LoesTechn.BUG_II || bTechnik > 80) {
						// One work cell per trivalue cell, each collecting at most one digit
						// chosen for that cell in the checks below.
						clsZZ = new ZendaRix.ClsSudZelle[2];
						clsZZ[0] = new ZendaRix.ClsSudZelle();
						clsZZ[1] = new ZendaRix.ClsSudZelle();
						if (iZaehler == 2) {
							// ---zwei Dreierpaare ---
							clsZ.Kandidaten = Zelle[iZ[0]].Kandidaten & Zelle[iZ[1]].Kandidaten;
							// ---Intersection der beiden Kandidatenlisten ---
							for (iJ = 1; iJ <= clsZ.KandidatAnzahl; iJ++) {
								iW = clsZ.KandidatNr(iJ);
								// Only a digit common to both cells and passing
								// fBUG_ZUSATZ_KANDI_DA for each of them leads to an elimination.
								if (fBUG_ZUSATZ_KANDI_DA(iZ[0], iW) && fBUG_ZUSATZ_KANDI_DA(iZ[1], iW)) {
									mTechnik = (byte)LoesTechn.BUG_II;
									ZM_INDEX = ALL_IX_MIT_UNGELOEST();
									ZM_INFO = ZM_INFO + "022";
									ZM_INFO = ZM_INFO + iW.ToString("00#") + iZ[0].ToString("00#");
									ZM_INFO = ZM_INFO + iW.ToString("00#") + iZ[1].ToString("00#");
									Zelle[iZ[0]].FCfarbe = 5;
									Zelle[iZ[1]].FCfarbe = 5;
									iNrKandi = iW;
									int[] iZweier = new int[2];
									iZweier[0] = iZ[0];
									iZweier[1] = iZ[1];
									// Removes the digit from the cells fINTERSECTION_ZELLEN_VON
									// returns for the two trivalue cells.
									iAnz = fLOESCHE_KANDIDAT_IN_REGION(iNrKandi, fINTERSECTION_ZELLEN_VON(iZweier));
									if (iAnz > 0){
										if (iMaxSchritt > 0){
											if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)){
												return iAnz;
											}
										} else {
											return iAnz;
										}
									}
									Zelle[iZ[0]].FCfarbe = 0;
									Zelle[iZ[1]].FCfarbe = 0;
								}
							}
							// ---        eine Zelle mit dieser Zelle muss einen Kandidaten noch haben    ---
							clsZ.Kandidaten = Zelle[iZ[0]].Kandidaten | Zelle[iZ[1]].Kandidaten;
							// ---Union der beiden Kandidatenlisten ---
							clsZZ[0].Kandidaten = 0;
							clsZZ[1].Kandidaten = 0;
							// For each trivalue cell, picks the first digit of the union that
							// passes fBUG_ZUSATZ_KANDI_DA for that cell and is deletable there.
							// The break keeps at most one digit per work cell.
							for (iK = 0; iK < 2; iK++) {
								for (iJ = 1; iJ <= clsZ.KandidatAnzahl; iJ++) {
									if (fBUG_ZUSATZ_KANDI_DA(iZ[iK], clsZ.KandidatNr(iJ)) 
										&& Zelle[iZ[iK]].fIstKandidatLoeschbar(clsZ.KandidatNr(iJ))) {
										{
											clsZZ[iK].fSetzKandidatInZelle(clsZ.KandidatNr(iJ));
											break;
										}
									}
								}
							}
							// Goes on only when each cell contributed one digit. Their union is
							// one or two digits, depending on whether the two picks match.
							if ((clsZZ[0].KandidatAnzahl + clsZZ[1].KandidatAnzahl) == 2) {
								clsZ.Kandidaten = clsZZ[0].Kandidaten | clsZZ[1].Kandidaten;
								//     ---Kandis in Zelle 1 und Zelle 2 lassen sich auch auf einer Position nur unterbringen  ---
								iZ[2] = -1;
								// Looks among the cells shared by both trivalue cells for one
								// whose candidate mask equals exactly the picked digits.
								foreach (int iSchnitt in fINTERSECTION_ZELLEN_VON(new int[]{iZ[0], iZ[1]})) {
									if (Zelle[iSchnitt].Kandidaten == clsZ.Kandidaten) {
										iZ[2] = iSchnitt;
										if (iZ[2] > -1) {
											iAnz = 0;
											mTechnik = (byte)LoesTechn.BUG_II;
											ZM_INDEX = ALL_IX_MIT_UNGELOEST();
											ZM_INFO = ZM_INFO + "023";
											ZM_INFO = ZM_INFO + clsZZ[0].KandidatNr(1).ToString("00#") + iZ[0].ToString("00#");
											ZM_INFO = ZM_INFO + clsZZ[1].KandidatNr(1).ToString("00#") + iZ[1].ToString("00#");
											// The matching cell's index is padded to two digits
											// ("0#"), unlike the three-digit fields before it.
											ZM_INFO = ZM_INFO + iZ[2].ToString("0#");
											Zelle[iZ[0]].FCfarbe = 5;
											Zelle[iZ[1]].FCfarbe = 5;
											Zelle[iZ[2]].FCfarbe = 3;
											iNrKandi = clsZZ[0].KandidatNr(1);
											//     ---ein Kandi schaltet eines in allen anderen gemeinsamen Zellen ab ---
											foreach (int iZelle1 in fINTERSECTION_ZELLEN_VON(new int[]{iZ[0], iZ[2]})) {
												if (iZelle1 != iZ[1]) {
													iAnz += fLOESCHE_KANDIDAT(iZelle1, iNrKandi);
												}
											}
											iNrKandi = clsZZ[1].KandidatNr(1);
											foreach (int iZelle2 in fINTERSECTION_ZELLEN_VON(new int[]{iZ[1], iZ[2]})) {
												if (iZelle2 != iZ[0]) {
													iAnz += fLOESCHE_KANDIDAT(iZelle2, iNrKandi);
												}
											}
											if (iAnz > 0) {
												if (iMaxSchritt > 0){
													if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)){
														return iAnz;
													}
												} else {
													return iAnz;
												}
											}
											Zelle[iZ[0]].FCfarbe = 0;
											Zelle[iZ[1]].FCfarbe = 0;
											if (iZ[2] > - 1) {
												Zelle[iZ[2]].FCfarbe = 0;
											}
										}
									}
								}
							}
							// This variant applies only when the two trivalue cells share a row,
							// column or block.
							if (mTabsZeile[iZ[0]] == mTabsZeile[iZ[1]] 
								|| mTabsSpalt[iZ[0]] == mTabsSpalt[iZ[1]] 
								|| mTabsBlock[iZ[0]] == mTabsBlock[iZ[1]]) {
								//     ---beide liegen in einer Zeile oderr Spalte oder Block     ---
								clsZ.Kandidaten = Zelle[iZ[0]].Kandidaten | Zelle[iZ[1]].Kandidaten;
								//     ---Union der beiden Kandidatenlisten ---
								clsZZ[0].Kandidaten = 0;
								clsZZ[1].Kandidaten = 0;
								for (iK = 0; iK < 2; iK++) {
									for (iJ = 1; iJ <= clsZ.KandidatAnzahl; iJ++) {
										iW = clsZ.KandidatNr(iJ);
										// A digit qualifies for a cell only if
										// fBUG_ZUSATZ_KANDI_DA with the pair as third argument is
										// false, and the digit does not appear exactly twice in
										// every one of the cell's row, column and block. It must
										// also appear exactly once in none of these houses and be
										// deletable in the cell.
										if (!fBUG_ZUSATZ_KANDI_DA(iZ[iK], iW, new int[]{iZ[0], iZ[1]})){
											if (fKANDI_ANZ_AUS_ZEILE(iZ[iK], iW) != 2 || fKANDI_ANZ_AUS_SPALTE(iZ[iK], iW) != 2 || fKANDI_ANZ_AUS_BLOCK(iZ[iK], iW) != 2){
												if (fKANDI_ANZ_AUS_ZEILE(iZ[iK], iW) != 1 && fKANDI_ANZ_AUS_SPALTE(iZ[iK], iW) != 1 && fKANDI_ANZ_AUS_BLOCK(iZ[iK], iW) != 1){
													if(Zelle[iZ[iK]].fIstKandidatLoeschbar(iW)){
														clsZZ[iK].fSetzKandidatInZelle(iW);
														break;
													}
												}
											}
										}
									}
								}
								// Both cells must have a picked digit, and the two digits must
								// differ.
								if ((clsZZ[0].KandidatAnzahl + clsZZ[1].KandidatAnzahl == 2) 
									&& (clsZZ[0].KandidatNr(1) != clsZZ[1].KandidatNr(1))) {
									iAnz = 0;
									mTechnik = (byte)LoesTechn.BUG_II;
									ZM_INDEX = ALL_IX_MIT_UNGELOEST();
									ZM_INFO = ZM_INFO + "024";
									// The digits are written crossed: the digit picked for the
									// second cell is logged next to the first cell's index, and
									// the other way round.
									ZM_INFO = ZM_INFO + clsZZ[1].KandidatNr(1).ToString("00#") + iZ[0].ToString("00#");
									ZM_INFO = ZM_INFO + clsZZ[0].KandidatNr(1).ToString("00#") + iZ[1].ToString("00#");
									Zelle[iZ[0]].FCfarbe = 5;
									Zelle[iZ[1]].FCfarbe = 5;
									//     ---Kandis in Zelle 1 und Zelle 2 lassen sich auch auf Posit in einer Zeile/Spalte unterbringen  ---
									iNrKandi = clsZZ[0].KandidatNr(1);
									// Here the digit is removed from the trivalue cell itself.
									// This happens only when the other cell passes
									// fBUG_ZUSATZ_KANDI_DA for that digit.
									if (Zelle[iZ[0]].fIstKandidatLoeschbar(iNrKandi)){
										if (fBUG_ZUSATZ_KANDI_DA(iZ[1], iNrKandi, new int[]{iZ[0], iZ[1]})){
											ZM_ERGAENZEN(iNrKandi, -1, iZ[0]);
											iAnz += Zelle[iZ[0]].fLoeschKandidatInZelle(iNrKandi, true, true);
										}
									}
									iNrKandi = clsZZ[1].KandidatNr(1);
									if (Zelle[iZ[1]].fIstKandidatLoeschbar(iNrKandi)){
										if (fBUG_ZUSATZ_KANDI_DA(iZ[0], iNrKandi, new int[]{iZ[0], iZ[1]})){
											ZM_ERGAENZEN(iNrKandi, -1, iZ[1]);
											iAnz += Zelle[iZ[1]].fLoeschKandidatInZelle(iNrKandi, true, true);
										}
									}
								}
								if (iAnz > 0) {
									if (iMaxSchritt > 0) {
										if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
											return iAnz;
										}
									} else {
										return iAnz;
									}
								}
								Zelle[iZ[0]].FCfarbe = 0;
								Zelle[iZ[1]].FCfarbe = 0;
							}
						}
					}
					// ---    drei Dreierzellen ---
					if (bTechnik == (int)LoesTechn.BUG_III || bTechnik > 80) {
						// All three trivalue cells are used, and only digits common to all three
						// are tried.
						if (iZaehler == 3) {
							clsZ.Kandidaten = Zelle[iZ[0]].Kandidaten & Zelle[iZ[1]].Kandidaten & Zelle[iZ[2]].Kandidaten;
							// ---Intersection der beiden Kandidatenlisten ---
							for (iJ = 1; iJ <= clsZ.KandidatAnzahl; iJ++) {
								iW = clsZ.KandidatNr(iJ);
								// A digit is skipped only if some cell fails the plain check and
								// also some cell fails the check restricted to the three cells.
								// Passing either full set of checks lets it through.
								if (!fBUG_ZUSATZ_KANDI_DA(iZ[0], iW) 
									|| !fBUG_ZUSATZ_KANDI_DA(iZ[1], iW) 
									|| !fBUG_ZUSATZ_KANDI_DA(iZ[2], iW)) {
									if (!fBUG_ZUSATZ_KANDI_DA(iZ[0], iW, new int[]{iZ[0], iZ[1], iZ[2]}) 
										|| !fBUG_ZUSATZ_KANDI_DA(iZ[1], iW, new int[]{iZ[0], iZ[1], iZ[2]}) 
										|| !fBUG_ZUSATZ_KANDI_DA(iZ[2], iW, new int[]{iZ[0], iZ[1], iZ[2]})) {
										continue;
									}
								}
								mTechnik = (byte)LoesTechn.BUG_III;
								ZM_INDEX = ALL_IX_MIT_UNGELOEST();
								ZM_INFO = ZM_INFO + "030";
								ZM_INFO = ZM_INFO + clsZ.KandidatNr(iJ).ToString("00#") + iZ[0].ToString("00#");
								ZM_INFO = ZM_INFO + clsZ.KandidatNr(iJ).ToString("00#") + iZ[1].ToString("00#");
								ZM_INFO = ZM_INFO + clsZ.KandidatNr(iJ).ToString("00#") + iZ[2].ToString("00#");
								Zelle[iZ[0]].FCfarbe = 5;
								Zelle[iZ[1]].FCfarbe = 5;
								Zelle[iZ[2]].FCfarbe = 5;
								iNrKandi = iW;
								int[] iDreier = new int[3];
								iDreier[0] = iZ[0];
								iDreier[1] = iZ[1];
								iDreier[2] = iZ[2];
								// Removes the digit from the cells fINTERSECTION_ZELLEN_VON
								// returns for all three trivalue cells.
								iAnz = fLOESCHE_KANDIDAT_IN_REGION(iNrKandi, fINTERSECTION_ZELLEN_VON(iDreier));
								if (iAnz > 0){
									if (iMaxSchritt > 0){
										if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)){
												return iAnz;
										}
									} else {
										return iAnz;
									}
								}
								Zelle[iZ[0]].FCfarbe = 0;
								Zelle[iZ[1]].FCfarbe = 0;
								Zelle[iZ[2]].FCfarbe = 0;
							}
						}
					}
				}
			}
			// Reached when no variant returned. That is 0 unless a recorded step left iAnz
			// positive.
			return iAnz;
		}catch{
			return 0;
		}finally{
			clsZ = null;
			iZ = null;		
		}
	}

	/// <summary>
	/// Searches six-cell patterns built from two bivalue cells iI and iJ. They lie in different
	/// blocks, share a row or column, and share exactly one digit. A third cell in the same line
	/// adds two corner cells in the blocks of iI and iJ and a sixth cell where the corners' shared
	/// cells meet the third cell's lines. Each complete pattern goes first to fBUG_LITE_I_LOESCHEN
	/// and, if that removes nothing, to fBUG_LITE_II_LOESCHEN. iSumme adds up removals across
	/// recorded steps.
	/// </summary>
	public int BUG_LITE(int iMaxSchritt) {
		if (!MitLoesung) return 0;
		int iAnz = 0, iSumme = 0, iI, iJ;
		ZendaRix.ClsSudZelle clsZNeunIrregulärPaar = new ZendaRix.ClsSudZelle();
		ZendaRix.ClsSudZelle clsZ = new ZendaRix.ClsSudZelle();
		ZendaRix.ClsSudZelle clsZZ = new ZendaRix.ClsSudZelle();
		int iKandiPaarZelle1 = 0, iKandiPaarZelle2 = 0, knoKandiPaarDrittZelle = 0;
		int[] iIndEbene3 = new int[0];

		try{
			CCCs_SCHRITT_SPEICHERN(0); 
			for (iI = 0; iI < cellCount; iI++) {
				if (Zelle[iI].KandidatAnzahl == 2) {
					iKandiPaarZelle1 = Zelle[iI].Kandidaten;
					for (iJ = 0; iJ < cellCount; iJ++) {
						iKandiPaarZelle2 = Zelle[iJ].Kandidaten;
						if (iJ != iI && Zelle[iJ].KandidatAnzahl == 2 
							&& mTabsBlock[iJ] != mTabsBlock[iI] && iKandiPaarZelle2 != iKandiPaarZelle1) {
							if (mTabsSpalt[iJ] == mTabsSpalt[iI] || mTabsZeile[iJ] == mTabsZeile[iI]) {
								clsZNeunIrregulärPaar.Kandidaten = iKandiPaarZelle1 & iKandiPaarZelle2;
								clsZ.Kandidaten = iKandiPaarZelle1 | iKandiPaarZelle2;
								// The union has three digits only when the two pairs share exactly
								// one digit.
								if (clsZ.KandidatAnzahl == 3) {
									// Removing the shared digit leaves one unshared digit from
									// each pair. Example: {1,2} and {1,3} share 1, so
									// knoKandiPaarDrittZelle holds {2,3}.
									clsZZ.Kandidaten = clsZ.Kandidaten;
									clsZZ.fLoeschKandidatInZelle(clsZNeunIrregulärPaar.KandidatNr(1), false, false);
									knoKandiPaarDrittZelle = clsZZ.Kandidaten;
									// The third cell must lie outside both blocks and contain both
									// unshared digits. It must not contain either full pair.
									foreach (int iDritt in fINTERSECTION_ZELLEN_VON(new int[]{iI, iJ})) {
										if (mTabsBlock[iDritt] != mTabsBlock[iI] && mTabsBlock[iDritt] != mTabsBlock[iJ] 
											&& ((Zelle[iDritt].Kandidaten & knoKandiPaarDrittZelle) == knoKandiPaarDrittZelle) 
											&& ((Zelle[iDritt].Kandidaten & iKandiPaarZelle1) != iKandiPaarZelle1) 
											&& ((Zelle[iDritt].Kandidaten & iKandiPaarZelle2) != iKandiPaarZelle2)) {
											iIndEbene3 = new int[0];
											// The line through iI crossing the line shared with
											// the third cell is scanned for the first corner. For
											// a shared row, this is iI's column.
											if (mTabsSpalt[iI] == mTabsSpalt[iDritt]) {
												iIndEbene3 = mZeilenIndex[mTabsZeile[iI]];
											} else if (mTabsZeile[iI] == mTabsZeile[iDritt]) {
												iIndEbene3 = mSpaltenIndex[mTabsSpalt[iI]];
											}
											foreach (int iEck1 in iIndEbene3) {
												if (mTabsBlock[iEck1] == mTabsBlock[iI] && iEck1 != iI 
													&& ((Zelle[iEck1].Kandidaten & iKandiPaarZelle1) == iKandiPaarZelle1) 
													&& ((Zelle[iEck1].Kandidaten & knoKandiPaarDrittZelle) != knoKandiPaarDrittZelle) 
													&& ((Zelle[iEck1].Kandidaten & iKandiPaarZelle2) != iKandiPaarZelle2)) {
													// Reassigning iIndEbene3 does not disturb the
													// enclosing foreach over it, because foreach over an
													// array keeps the array it started with. The new
													// array is the crossing line through iJ, used for
													// the second corner.
													if (mTabsSpalt[iJ] == mTabsSpalt[iDritt]) {
														iIndEbene3 = mZeilenIndex[mTabsZeile[iJ]];
													} else if (mTabsZeile[iJ] == mTabsZeile[iDritt]) {
														iIndEbene3 = mSpaltenIndex[mTabsSpalt[iJ]];
													}
													foreach (int iEck2 in iIndEbene3) {
														if (mTabsBlock[iEck2] == mTabsBlock[iJ] && iEck2 != iJ
															&& ((Zelle[iEck2].Kandidaten & iKandiPaarZelle2) == iKandiPaarZelle2) 
															&& ((Zelle[iEck2].Kandidaten & knoKandiPaarDrittZelle) != knoKandiPaarDrittZelle) 
															&& ((Zelle[iEck2].Kandidaten & iKandiPaarZelle1) != iKandiPaarZelle1)) {
															foreach (int iEck3 in fINTERSECTION_ZELLEN_VON(new int[]{iEck1, iEck2})) {
																// The sixth cell must share a row or column with the
																// third cell and hold both unshared digits, but
																// neither full pair.
																if (mTabsSpalt[iEck3] == mTabsSpalt[iDritt] || mTabsZeile[iEck3] == mTabsZeile[iDritt]) {
																	if (((Zelle[iEck3].Kandidaten & knoKandiPaarDrittZelle) == knoKandiPaarDrittZelle) 
																		&& ((Zelle[iEck3].Kandidaten & iKandiPaarZelle1) != iKandiPaarZelle1) 
																		&& ((Zelle[iEck3].Kandidaten & iKandiPaarZelle2) != iKandiPaarZelle2)) {
																		iAnz = fBUG_LITE_I_LOESCHEN(clsZ, 
																			iMaxSchritt, iI, iJ, iDritt, iEck1, iEck2, iEck3);
																		iSumme += iAnz;
																		if (iAnz > 0) {
																			if (iMaxSchritt > 0 && stepRecorder.SchrittNr < iMaxSchritt) {
																				// With a step limit not yet reached, the search
																				// continues through the remaining corners after a
																				// recorded step; iSumme adds up the removals of all.
																				continue;
																			} else {
																				return iSumme;
																			}
																		}
																		if (iAnz == 0) {
																			iAnz = fBUG_LITE_II_LOESCHEN(clsZ, iMaxSchritt, iI, iJ, iDritt, iEck1, iEck2, iEck3);
																			iSumme += iAnz;
																			if (iAnz > 0) {
																				if (iMaxSchritt > 0 && stepRecorder.SchrittNr < iMaxSchritt) {
																					continue;
																				} else {
																					return iSumme;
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
									}
								}
							}
						}
					}
				}
			}
			return iSumme;
		}catch{
			return 0;
		}finally{
			clsZNeunIrregulärPaar = null;
			clsZ = null;
			clsZZ = null;
			iIndEbene3 = null;
		}
	}
	
	/// <summary>
	/// iInd lists the six pattern cells, and Clös holds the pattern's three digits. If exactly one
	/// of the six has more than two candidates, every pattern digit is removed from that cell. A
	/// second such cell stops the scan with no elimination. The highlights are cleared afterwards
	/// unless a step is returned.
	/// </summary>
	private int fBUG_LITE_I_LOESCHEN(ZendaRix.ClsSudZelle Clös, int iMaxSchritt,params int[] iInd){
		int iAnz = 0; int iZelle = -1; int iI;

		for (iI = 0; iI < 6; iI++) {
			Zelle[iInd[iI]].FCfarbe = 5;
			if (Zelle[iInd[iI]].KandidatAnzahl > 2) { 
				if (iZelle == - 1) {
					iZelle = iInd[iI];
				} else {
					iZelle = -1;
					break;
				}
			}
		}
		if (iZelle != - 1) {
			mTechnik = (byte)LoesTechn.BUG_LITE_I;
			ZM_INDEX = iInd;
			// Example: pattern digits {1,2,3} and the extra cell {1,2,5}. fLOESCHE_KANDIDAT is
			// called for 1, 2 and 3 in that cell, leaving 5.
			foreach (int iKandi in Clös.fAlleKandidatenAusZelle()) {
				iAnz += fLOESCHE_KANDIDAT(iZelle, iKandi);
			}
			if (iAnz > 0) {
				if (iMaxSchritt > 0) {
					if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)){
						return iAnz;
					}
				} else {
					return iAnz;
				}
			}
		}
		for (iI = 0; iI < 6; iI++) {
			Zelle[iInd[iI]].FCfarbe = 0;
		}
		return iAnz;
	}

	/// <summary>
	/// Needs exactly two of the six cells with three candidates and none with more. A third
	/// trivalue cell or any four-candidate cell cancels the search. The two cells' extra digits
	/// outside Clös must be one single digit, which is then removed from the cells both of them
	/// share.
	/// </summary>
	private int fBUG_LITE_II_LOESCHEN(ZendaRix.ClsSudZelle Clös, int iMaxSchritt, params int[] iInd){
		int iAnz = 0; int iZelle1 = -1; int iZelle2 = -1;
		ZendaRix.ClsSudZelle clsZZZ = new ZendaRix.ClsSudZelle();

		int iI;
		for (iI = 0; iI < 6; iI++) {
			Zelle[iInd[iI]].FCfarbe = 5;
			if (Zelle[iInd[iI]].KandidatAnzahl > 3) { 
				iZelle1 = -1; iZelle2 = -1;
				break;
			} else if (Zelle[iInd[iI]].KandidatAnzahl == 3) {
				if (iZelle1 == - 1) {
					iZelle1 = iInd[iI];
				} else if (iZelle2 == - 1) {
					iZelle2 = iInd[iI];
				} else {
					iZelle1 = -1; iZelle2 = -1; 
					break;
				}
			}
		}
		if (iZelle1 != -1 && iZelle2 != - 1) {
			// Example: trivalue cells {1,2,7} and {2,3,7} with pattern digits {1,2,3}. The union
			// without the pattern is {7}, so 7 is eliminated. Extras {7} and {8} would give two
			// digits and no elimination.
			clsZZZ.Kandidaten = Zelle[iZelle1].Kandidaten | Zelle[iZelle2].Kandidaten;
			clsZZZ.Kandidaten = clsZZZ.Kandidaten & ~(Clös.Kandidaten);
			if (clsZZZ.KandidatAnzahl == 1) {
				mTechnik = (byte)LoesTechn.BUG_LITE_II;
				ZM_INDEX = iInd;
				foreach (int iZiel in fINTERSECTION_ZELLEN_VON(new int[]{iZelle1, iZelle2})) {
					iAnz += fLOESCHE_KANDIDAT(iZiel, clsZZZ.KandidatNr(1));
				}
				if (iAnz > 0) {
					if (iMaxSchritt > 0){
						if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)){
							return iAnz;
						}
					} else {
						return iAnz;
					}
				}	
			}
		}
		for (iI = 0; iI < 6; iI++) {
			Zelle[iInd[iI]].FCfarbe = 0;
		}
		return iAnz;
	}
	
	/// <summary>
	/// Pairs every two bivalue cells with disjoint candidates, and keeps up to three cells they
	/// share that lie in the first cell's block. If these cells together hold exactly two more
	/// digits than they have kept cells, digits are removed in two ways. Without a catch,
	/// exceptions from here reach the caller.
	/// </summary>
	public int SolveSueDeCoq(int iMaxSchritt) {
		int[] iPaarIndex; int[] iAlleIdxPaare;
		ZendaRix.ClsSudZelle clsZ = new ZendaRix.ClsSudZelle();
		try{
			CCCs_SCHRITT_SPEICHERN(0); 
			int iI; int iJ; int iPaar;
			short iK; int iL; int iR; int iAnz = 0; int iSumme = 0;
			iAlleIdxPaare = fALL_IX_MIT_KANDIDATENPAAR();
			// At least four bivalue cells are needed before any pair is tried.
			if (iAlleIdxPaare.Length < 4) {
				return 0;
			}
			for (iPaar = 0; iPaar < iAlleIdxPaare.Length; iPaar++) {
				for (iL = 0; iL < iAlleIdxPaare.Length; iL++) {
					if (iPaar != iL) {
						if ((Zelle[iAlleIdxPaare[iPaar]].Kandidaten & Zelle[iAlleIdxPaare[iL]].Kandidaten) == 0) {
							// ---definitiv in jeder Loesung in diesem Block ---
							iPaarIndex = fINTERSECTION_ZELLEN_VON(new int[]{iAlleIdxPaare[iPaar], iAlleIdxPaare[iL]});
							// Only pairs whose shared-cell list has exactly six entries are used.
							if (iPaarIndex.Length == 6) {
								iJ = 0;
								for (iI = 0; iI < 6; iI++) {
									// The qualifying cells are compacted into the front of
									// iPaarIndex, and iJ counts them, up to three.
									if (mTabsBlock[iPaarIndex[iI]] == mTabsBlock[iAlleIdxPaare[iPaar]] && Zelle[iPaarIndex[iI]].Kandidaten > 1) {
										iPaarIndex[iJ++] = iPaarIndex[iI];
									}
									if (iJ == 3) {
										break;
									}
								}
								if (iJ < 2) {
									continue;
								}
								// Example: pairs {1,2} and {3,4} with two kept cells whose
								// candidates fall within {1,2,3,4}. The union has 4 digits, which
								// equals iR = 2 + 2, so the pattern holds.
								iR = iJ + 2;
								clsZ.Kandidaten = Zelle[iAlleIdxPaare[iPaar]].Kandidaten | Zelle[iAlleIdxPaare[iL]].Kandidaten;
								for (iK = 0; iK < iJ; iK++) {
									clsZ.Kandidaten |= Zelle[iPaarIndex[iK]].Kandidaten;
								}
								if (clsZ.KandidatAnzahl == iR) {
									//                                 ---Combina-Extended-Subset-Counting-Grid (fast wie Sue de Coq)    ---
									Zelle[iAlleIdxPaare[iPaar]].FCfarbe = 15;
									Zelle[iAlleIdxPaare[iL]].FCfarbe = 3;
									for (iK = 0; iK < iJ; iK++) {
										Zelle[iPaarIndex[iK]].FCfarbe = 4;
									}
									// With two kept cells, the third slot repeats the first, so
									// the five-entry ZM_INDEX holds no cell outside the pattern.
									if (iR == 4) {
										iPaarIndex[iJ] = iPaarIndex[0];
									}
									int[] iIndex = new int[5];
									iIndex[0] = iAlleIdxPaare[iPaar];
									iIndex[1] = iAlleIdxPaare[iL];
									iIndex[2] = iPaarIndex[0];
									iIndex[3] = iPaarIndex[1];
									iIndex[4] = iPaarIndex[2];
									ZM_INDEX = iIndex;
									mTechnik = (byte)LoesTechn.TwoSetDisjoint;
									iAnz = 0;
									// The union is saved, because the second elimination starts
									// again from the full set.
									int iTmp = clsZ.Kandidaten;
									clsZ.fLoeschKandidatInZelle(Zelle[iAlleIdxPaare[iL]].KandidatNr(1), false, false);
									clsZ.fLoeschKandidatInZelle(Zelle[iAlleIdxPaare[iL]].KandidatNr(2), false, false);
									// With the second pair's digits taken out, the first iJ
									// remaining digits are removed from every other cell of the
									// first pair's block. The first pair cell and the kept cells
									// are excluded.
									foreach (int iBlockZelle in ALL_IX_AUS_BLOCK(iAlleIdxPaare[iPaar], false)) {
										if (iBlockZelle != iAlleIdxPaare[iPaar] && iBlockZelle != iPaarIndex[0] && iBlockZelle != iPaarIndex[1] 
											&& iBlockZelle != iPaarIndex[2]) {
											for (iK = 1; iK <= iJ; iK++) {
												iAnz += fLOESCHE_KANDIDAT(iBlockZelle, clsZ.KandidatNr(iK));
											}
										}
									}
									// The full union is restored. The first pair's digits are then
									// taken out, and the rest are removed from cells shared by the
									// second pair cell and the first kept cell, except the other
									// kept cells.
									clsZ.Kandidaten = iTmp;
									// Sue de Coq
									clsZ.fLoeschKandidatInZelle(Zelle[iAlleIdxPaare[iPaar]].KandidatNr(1), false, false);
									clsZ.fLoeschKandidatInZelle(Zelle[iAlleIdxPaare[iPaar]].KandidatNr(2), false, false);
									int[] iZweier = new int[2];
									iZweier[0] = iAlleIdxPaare[iL];
									iZweier[1] = iPaarIndex[0];
									foreach (int iSchnitt in fINTERSECTION_ZELLEN_VON(iZweier)) {
										if (iSchnitt != iPaarIndex[1] && iSchnitt != iPaarIndex[2]) {
											for (iK = 1; iK <= iJ; iK++) {
												iAnz += fLOESCHE_KANDIDAT(iSchnitt, clsZ.KandidatNr(iK));
											}
										}
									}
									iSumme += iAnz;
									if (iAnz > 0) {
										// With a step limit the running total is returned. Without
										// one, the first pattern ends the search, so iAnz equals
										// iSumme.
										if (iMaxSchritt > 0){
											if(CCCs_SCHRITT_SPEICHERN(iMaxSchritt)){
												return iSumme;
											}
										} else {
											return iAnz;
										}
									}
								}
							}
						}
					}
				}
			}
			return iSumme;
		}finally{
			iPaarIndex = null;
			clsZ = null;
			iAlleIdxPaare = null;
		}
	}
	// Alle Lineare Solver:
	// 1. Sameness Rule: Ebene liefert alle Zellen zu einem mgl.Kandidaten
	// 2.                in 2. 3. 4. For-Loop die Zellen zum Kandidaten untersuchen
	// Lineare Technik ist auch Pointer
	public int GRID_ANALYSE(int iTechnik, int iMaxSchritt) {
		// For each digit 1..gridSize with at least four candidate cells, calls fGRID_SUCHEN for
		// every start index iE with region orders built from 1, 2 and 3. fGRID_REGION maps these
		// to row, column and block. The first call that reports removals ends both loops.
		int iAnz = 0, iI, iJ;
		bool blnE4erSuchOn = false;
		// ---just looking for XY Chains with too big expense ---
		int[] iE4Index;
		// ---index of single grid zones ---
		int[] iPaarIndex;
		// ---index of Zellen with 4 kandi ---
		for (iI = 1; iI <= gridSize; iI++) {
			iAnz = 0; 
			// ---forming two arrays for performance ---
			iPaarIndex = fALL_IX_MIT_KANDIDAT(iI);
			iJ = iPaarIndex.Length;
			if (iJ < 4) {
				continue;
			}
			// Step recording is reset per digit, not once per call.
			CCCs_SCHRITT_SPEICHERN(0);
			// Work buffer sized to the digit's candidate-cell count and handed to every
			// fGRID_SUCHEN call for this digit.
			iE4Index = new int[iJ];
			
			for (short iE = 0; iE < gridSize; iE++) {
				// The orders row-column-block and column-row-block are always tried, before the
				// techniques excluded below are filtered out.
				iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 1, 2, 3, iTechnik, iMaxSchritt);
				if (iAnz > 0) {
					break;
				}
				iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 2, 1, 3, iTechnik, iMaxSchritt);
				if (iAnz > 0) {
					break;
				}
				if (blnE4erSuchOn && iE < 2) {
					iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 1, 4, 3, iTechnik, iMaxSchritt);
					if (iAnz > 0) {
						break;
					}
					iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 2, 4, 3, iTechnik, iMaxSchritt);
					if (iAnz > 0) {
						break;
					}
					iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 4, 1, 3, iTechnik, iMaxSchritt);
					if (iAnz > 0) {
						break;
					}
					iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 4, 2, 3, iTechnik, iMaxSchritt);
					if (iAnz > 0) {
						break;
					}
					iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 3, 4, 1, iTechnik, iMaxSchritt);
					if (iAnz > 0) {
						break;
					}
					iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 4, 3, 2, iTechnik, iMaxSchritt);
					if (iAnz > 0) {
						break;
					}
					if (iTechnik < 4 && iTechnik > 12) {
						// != Pointer2
						iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 1, 2, 4, iTechnik, iMaxSchritt);
						if (iAnz > 0) {
							break;
						}
						iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 2, 1, 4, iTechnik, iMaxSchritt);
						if (iAnz > 0) {
							break;
						}
					}
				}
				// For techniques 24, 32, 56 and 63, continue moves to the next iE. The four orders
				// that do not end in block are skipped for these.
				switch (iTechnik) {
				case 24:
					continue;
				case 32:
					continue;
				case 56:
					continue;
				case 63:
					continue;
				}
				// != Kraken=Filter2=Pointer1=USFish=BF6Fish
				iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 1, 3, 2, iTechnik, iMaxSchritt);
				if (iAnz > 0) {
					break;
				}
				iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 2, 3, 1, iTechnik, iMaxSchritt);
				if (iAnz > 0) {
					break;
				}
				iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 3, 1, 2, iTechnik, iMaxSchritt);
				if (iAnz > 0) {
					break;
				}
				iAnz = fGRID_SUCHEN(iI, iE, iPaarIndex, -1, iE4Index, 3, 2, 1, iTechnik, iMaxSchritt);
				if (iAnz > 0) {
					break;
				}
			}
			// The first digit with a removal ends the scan; with a step limit fGRID_SUCHEN returns
			// a count only for the step that reaches the limit.
			if (iAnz > 0) {
				break;
			}
		}
		iPaarIndex = null;
		iE4Index = null;
		return iAnz;
	}
	
	/// <summary>
	/// Returns the row, column or block number of the cell for region numbers 1, 2 and 3. Any other
	/// number gives -2.
	/// </summary>
	private int fGRID_REGION(int iRegionNr, int iIndex) {
		int k = -2;
		switch (iRegionNr) {
		  case 1:
		    k = mTabsZeile[iIndex];
		    break;
		  case 2:
				k = mTabsSpalt[iIndex];
				break;
		  case 3:
				k = mTabsBlock[iIndex];
				break;
		}
		return k;
	}
	
	/// <summary>
	/// Builds the sorted ALS list, then tests each set against every other set no longer than
	/// itself. The first positive count from fALS_PRUEFEN_U_LOESCHEN is returned.
	/// </summary>
	public int FindAlsPairs(int iMaxSchritt) {
		// ---Almost Unavoidable Set Chains #A2 Stage 2---
		int iAnz = 0; int iI;
		int iArSize = 0;
		try{
			CCCs_SCHRITT_SPEICHERN(0); 
			iArSize = fALS_SPEICHERN();
			for (iI = 0; iI < iArSize; iI++) {
				for (int iJ = 0; iJ < iArSize; iJ++) {
					// The list is sorted by ascending length, so the first longer set means all
					// later ones are longer too.
					if (alsCells[iJ].Length > alsCells[iI].Length) {
						break;
					}
					if (iJ == iI) {
						continue;
					}
					iAnz = fALS_PRUEFEN_U_LOESCHEN(alsCells[iI], alsCells[iJ], iMaxSchritt);
					if (iAnz > 0) {
						return iAnz;
					}
				}
			}
			return iAnz;
		}finally{
			// alsCells is dropped after every call, so each search rebuilds it through
			// fALS_SPEICHERN.
			alsCells = null;
		}
	}
	
	/// <summary>
	/// Fills alsCells from fALS_SUCHEN over each row, each column and each block, using the cell
	/// lists with the false flag. It then removes repeats and sorts the sets by length. Returns the
	/// number of sets kept.
	/// </summary>
	private int fALS_SPEICHERN() {
		// The list has room for 900 sets, and fALS_SUCHEN extends the count through ref iAnz.
		alsCells = new int[900][];
		int iAnz = 0;
		int[] iInd = new int[gridSize];
		// ---ganze Liste ---
		int[] iIdx = new int[gridSize];
		// ---randvolle Zeile und Spalte werden hier nicht gebraucht ---
		ZendaRix.ClsSudZelle clsZK = new ZendaRix.ClsSudZelle(); 
		ZendaRix.ClsSudZelle clsZ = new ZendaRix.ClsSudZelle();
		try{
			int iI = 0;
			for (iI = 0;iI < gridSize; iI++) {
				// iI*gridSize is passed as the cell index for row iI. Rows are searched when they
				// have at least one listed cell, columns and blocks only with more than one.
				iInd = ALL_IX_AUS_ZEILE(iI*gridSize, false);
				if (iInd.Length > 0) {
					fALS_SUCHEN(0, iInd, -1, iIdx, ref iAnz);
				}
			}
			int iAnzZeile = iAnz;
			for (iI = 0; iI < gridSize; iI++) {
				iInd = ALL_IX_AUS_SPALTE(iI, false);
				if (iInd.Length > 1) {
					fALS_SUCHEN(0, iInd, -1, iIdx, ref iAnz);
				}
			}
			int iAnzSpalte = iAnz;
			for (iI = 0; iI < gridSize; iI++) {
				iInd = ALL_IX_AUS_BLOCK(mBlockIndex[iI][0], false);
				if (iInd.Length > 1) {
					fALS_SUCHEN(0, iInd, -1, iIdx, ref iAnz);
				}
			}
			// es kann auch zweimal vorkommen, wenns aber schneller geht ...
			// ---remove the double found - sets of one length - ---
			for (iI = iAnzZeile; iI < iAnz; iI++) {
				if (alsCells[iI].Length == 1) {
					alsCells[iI] = alsCells[--iAnz];
					alsCells[iAnz] = null; 
					iI--;
				}
			}
			// ----remove the single Zelle sets ---
			for (iI = iAnzSpalte; iI < iAnz; iI++) {
				// The work cells serve as bitsets of the row and column numbers the set covers.
				// The +1 is needed because candidate numbers start at 1.
				clsZK.Kandidaten = 0;			
				clsZ.Kandidaten = 0;
				foreach (int ind in alsCells[iI]) {
					clsZK.fSetzKandidatInZelle(mTabsZeile[ind] + 1);
					clsZ.fSetzKandidatInZelle(mTabsSpalt[ind] + 1);
				}
				// A block set lying in one row or one column was already found by that line's
				// search, so it is removed. Example: cells in row 4 at columns 0 and 2 give the
				// row set {5}, whose count is 1.
				if (clsZK.KandidatAnzahl == 1 || clsZ.KandidatAnzahl == 1) {
					alsCells[iI] = alsCells[--iAnz];
					alsCells[iAnz] = null; 
					iI--;
				}
			}
			int iKurz = 0; int[] iTmp;
			int iL; int iK;
			// One pass per length moves all sets of that length to the front in turn. This leaves
			// alsCells ascending by length, which the pairing loop in FindAlsPairs relies on.
			for (iL = 1; iL <= gridSize; iL++) {
				for (iK = 0; iK < iAnz; iK++) {
					if (alsCells[iK].Length == iL) {
						iTmp = alsCells[iKurz];
						alsCells[iKurz] = alsCells[iK];
						alsCells[iK] = iTmp;
						iKurz++;
					}
				}
			}
			return iAnz;
		}finally{
			iInd = null;
			iIdx = null;
			clsZK = null;
			clsZ = null;
		}
	}
	#endregion
}
}
