/*
 * Applies subset and pattern techniques to the Zelle array: naked and hidden singles and subsets,
 * intersection singles, XY-Wings and two Unique_III/Unique_IV helpers. Each technique sets
 * mTechnik, ZM_INDEX and ZM_INFO, passes cells to ZM_ERGAENZEN, colours them through FCfarbe, then
 * either writes a value into a cell or sums the counts returned by fLOESCHE_KANDIDAT. Region
 * membership comes from the mTabsZeile/mTabsSpalt/mTabsBlock/mTabsFarbB lookups and the matching
 * index arrays, and candidate sets are ZendaRix.ClsSudZelle masks combined with | and &. A
 * productive step returns at once when iMaxSchritt is 0; otherwise it goes to
 * CCCs_SCHRITT_SPEICHERN(iMaxSchritt) and the search goes on unless that returns true.
 */
using System.Collections;
using System;

namespace MitaRex
{
	public partial class SudokuBoard
	{
		#region private Methoden

		/// <summary>
		/// Works on two cells iIndex1 and iIndex2 whose extra candidates are iDreierKandi1 and
		/// iDreierKandi2, and looks for cells that together with them lock both extras. It first
		/// tries one outside cell holding exactly the two extras, then pairs of outside cells whose
		/// union is a triple containing both. Returns the count of the last productive pattern, or
		/// 0.
		/// </summary>
		private int fUR_III_ELIMINIEREN(int iIndex1, int iIndex2, int iDreierKandi1, int iDreierKandi2, int iEinzelKandi1, int iEinzelKandi2, int[] iInd4er, int iMaxSchritt)
		{
			int iErgebnis = 0;
			// Info text is "2" plus both single candidates as two digits, e.g. 4 and 7 give
			// "20407".
			string sKandi = "2" + (iEinzelKandi1.ToString("0#")) + (iEinzelKandi2.ToString("0#"));
			// Equal extras cannot form the pattern, so nothing is searched and 0 is returned.
			if (iDreierKandi1 != iDreierKandi2) {
				ZendaRix.ClsSudZelle zTripel = new ZendaRix.ClsSudZelle();
				// Room for two regions' worth of cells; filled from the front and iAnz counts the
				// used slots.
				int[] tmpIX = new int[gridSize + gridSize];
				int iAnz = 0;
				int[] tmpInd = null;
				int i = 0;
				int[] tmpPaar = {
					iIndex1,
					iIndex2
				};
				//Alle gemeinsam sichtbaren Zellen, die einen der Dreierkandidaten enthalten
				tmpInd = fINTERSECTION_ZELLEN_VON(tmpPaar);
				foreach (int ix in tmpInd) {
					// The two pattern cells themselves are not partners.
					if (ix != iIndex1 & ix != iIndex2) {
						if (Zelle[ix].fIstKandidatInZelle(iDreierKandi1) | Zelle[ix].fIstKandidatInZelle(iDreierKandi2)) {
							tmpIX[iAnz++] = ix;
						}
					}
				}
				// Clears the colour of the two pattern cells before partners are marked with
				// colour 5.
				Zelle[iIndex1].FCfarbe = 0;
				Zelle[iIndex2].FCfarbe = 0;

				for (i = 0; i < iAnz; i++) {
					// A partner with exactly the two extras acts like a naked pair with the
					// pattern; both extras then leave every cell seen by all three.
					if (Zelle[tmpIX[i]].KandidatAnzahl == 2 && Zelle[tmpIX[i]].fIstKandidatInZelle(iDreierKandi1) && Zelle[tmpIX[i]].fIstKandidatInZelle(iDreierKandi2)) {
						mTechnik = (byte)LoesTechn.Unique_III;
						ZM_INDEX = iInd4er;
						ZM_INFO = sKandi;
						iErgebnis = 0;
						// The partner is passed to ZM_ERGAENZEN and coloured before the
						// eliminations, so the recorded step shows it.
						ZM_ERGAENZEN(-1,-1, tmpIX[i]);
						Zelle[tmpIX[i]].FCfarbe = 5;
						int[] tmpIx = {
							iIndex1,
							iIndex2,
							tmpIX[i]
						};
						// Cells seen by both pattern cells and the partner; the three given cells
						// are skipped in the loop below.
						tmpInd = fINTERSECTION_ZELLEN_VON(tmpIx);
						foreach (int ix in tmpInd) {
							if (ix != iIndex1 & ix != iIndex2 & ix != tmpIX[i]) {
								iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(ix, iDreierKandi1);
								iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(ix, iDreierKandi2);
							}
						}
						// A pattern that removes nothing is not a step; the loop keeps looking.
						if (iErgebnis > 0) {
							if (iMaxSchritt > 0) {
								if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
									return iErgebnis;
								}
							} else {
								return iErgebnis;
							}
						}
					}
				}
				// Second pass: every unordered pair of collected partners, each pair once (b > a).
				for (int a = 0; a < iAnz - 1; a++) {
					for (int b = a + 1; b < iAnz; b++) {
						// Union of the two partners' candidates, e.g. {3,5} and {5,8} with extras
						// 3 and 8 give {3,5,8}, which passes the triple test.
						zTripel.Kandidaten = Zelle[tmpIX[a]].Kandidaten | Zelle[tmpIX[b]].Kandidaten;
						if (zTripel.KandidatAnzahl == 3 && zTripel.fIstKandidatInZelle(iDreierKandi1) && zTripel.fIstKandidatInZelle(iDreierKandi2)) {
							mTechnik = (byte)LoesTechn.Unique_III;
							ZM_INDEX = iInd4er;
							ZM_INFO = sKandi;
							iErgebnis = 0;
							ZM_ERGAENZEN(-1,-1, tmpIX[a]);
							Zelle[tmpIX[a]].FCfarbe = 5;
							ZM_ERGAENZEN(-1,-1, tmpIX[b]);
							Zelle[tmpIX[b]].FCfarbe = 5;
							// These masks collect the row, column and block numbers of the four
							// cells, shifted by one because candidate numbers start at 1.
							ZendaRix.ClsSudZelle zZeilen = new ZendaRix.ClsSudZelle();
							ZendaRix.ClsSudZelle zSpalten = new ZendaRix.ClsSudZelle();
							ZendaRix.ClsSudZelle zBloecke = new ZendaRix.ClsSudZelle();
							zZeilen.Kandidaten = 0;
							zSpalten.Kandidaten = 0;
							zBloecke.Kandidaten = 0;
							zZeilen.fSetzKandidatInZelle(mTabsZeile[iIndex1] + 1);
							zZeilen.fSetzKandidatInZelle(mTabsZeile[iIndex2] + 1);
							zZeilen.fSetzKandidatInZelle(mTabsZeile[tmpIX[a]] + 1);
							zZeilen.fSetzKandidatInZelle(mTabsZeile[tmpIX[b]] + 1);
							zSpalten.fSetzKandidatInZelle(mTabsSpalt[iIndex1] + 1);
							zSpalten.fSetzKandidatInZelle(mTabsSpalt[iIndex2] + 1);
							zSpalten.fSetzKandidatInZelle(mTabsSpalt[tmpIX[a]] + 1);
							zSpalten.fSetzKandidatInZelle(mTabsSpalt[tmpIX[b]] + 1);
							zBloecke.fSetzKandidatInZelle(mTabsBlock[iIndex1] + 1);
							zBloecke.fSetzKandidatInZelle(mTabsBlock[iIndex2] + 1);
							zBloecke.fSetzKandidatInZelle(mTabsBlock[tmpIX[a]] + 1);
							zBloecke.fSetzKandidatInZelle(mTabsBlock[tmpIX[b]] + 1);
							// Without a shared region the list stays empty and nothing is removed.
							tmpInd = new int[0];
							// One set bit means all four cells share that block; a shared row or
							// column below overrides the choice, using the row-and-block or
							// column-and-block cell list when the block is also shared.
							if (zBloecke.KandidatAnzahl == 1) {
								tmpInd = mBlockIndex[mTabsBlock[iIndex1]];
							}
							if (zZeilen.KandidatAnzahl == 1) {
								if (zBloecke.KandidatAnzahl == 1) {
									tmpInd = ALL_IX_AUS_ZEILE_BLOCK(iIndex1);
								} else {
									tmpInd = mZeilenIndex[mTabsZeile[iIndex1]];
								}
							}
							if (zSpalten.KandidatAnzahl == 1) {
								if (zBloecke.KandidatAnzahl == 1) {
									tmpInd = ALL_IX_AUS_SPALTE_BLOCK(iIndex1);
								} else {
									tmpInd = mSpaltenIndex[mTabsSpalt[iIndex1]];
								}
							}
							foreach (int ix in tmpInd) {
								// The four cells of the pattern keep their candidates.
								if (ix != iIndex1 & ix != iIndex2 && ix != tmpIX[a] && ix != tmpIX[b]) {
									// Removes every candidate of the triple, not only the two
									// extras, from the chosen region.
									for (i = 1; i <= zTripel.KandidatAnzahl; i++) {
										iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(ix, zTripel.KandidatNr(i));
									}
								}
							}
							if (iErgebnis > 0) {
								if (iMaxSchritt > 0) {
									if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
										return iErgebnis;
									}
								} else {
									return iErgebnis;
								}
							}
						}
						// Partner colours are cleared before the next pair is tried; a recorded
						// step has already returned before this line.
						Zelle[tmpIX[a]].FCfarbe = 0;
						Zelle[tmpIX[b]].FCfarbe = 0;
					}
				}
			}
			return iErgebnis;
		}


		/// <summary>
		/// For two pattern cells in one row or column: when one single candidate occurs exactly
		/// twice in that line, the other single candidate is removed from both cells. Blocks are
		/// not checked here.
		/// </summary>
		private int fUR_IV_ELIMINIEREN(int iIndex1, int iIndex2, int iEinzelKandi1, int iEinzelKandi2, int[] iInd4er, int iMaxSchritt)
		{
			int iErgebnis = 0;
			string sKandi = "2" + (iEinzelKandi1.ToString("0#")) + (iEinzelKandi2.ToString("0#"));
			// Same row: tests both orders of the two single candidates, counts taken via
			// fKANDI_ANZ_AUS_ZEILE.
			if (mTabsZeile[iIndex1] == mTabsZeile[iIndex2]) {
				// e.g. iEinzelKandi1 counted 2 times and iEinzelKandi2 4 times, so iEinzelKandi2
				// goes from both cells.
				if (fKANDI_ANZ_AUS_ZEILE(iIndex1, iEinzelKandi1) == 2 && fKANDI_ANZ_AUS_ZEILE(iIndex1, iEinzelKandi2) > 2) {
					mTechnik = (byte)LoesTechn.Unique_IV;
					ZM_INDEX = iInd4er;
					ZM_INFO = sKandi;
					iErgebnis = 0;
					iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(iIndex1, iEinzelKandi2);
					iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(iIndex2, iEinzelKandi2);
					if (iErgebnis > 0) {
						if (iMaxSchritt > 0) {
							if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
								return iErgebnis;
							}
						} else {
							return iErgebnis;
						}
					}
				}
				// Mirror case with the roles of the two single candidates swapped.
				if (fKANDI_ANZ_AUS_ZEILE(iIndex1,iEinzelKandi2) == 2 && fKANDI_ANZ_AUS_ZEILE(iIndex1,iEinzelKandi1) > 2) {
					mTechnik = (byte)LoesTechn.Unique_IV;
					ZM_INDEX = iInd4er;
					ZM_INFO = sKandi;
					iErgebnis = 0;
					iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(iIndex1, iEinzelKandi1);
					iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(iIndex2, iEinzelKandi1);
					if (iErgebnis > 0) {
						if (iMaxSchritt > 0) {
							if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
								return iErgebnis;
							}
						} else {
							return iErgebnis;
						}
					}
				}
			}
			// Same checks for a shared column, using fKANDI_ANZ_AUS_SPALTE.
			if (mTabsSpalt[iIndex1] == mTabsSpalt[iIndex2]) {
				if (fKANDI_ANZ_AUS_SPALTE(iIndex1, iEinzelKandi1) == 2 && fKANDI_ANZ_AUS_SPALTE(iIndex1, iEinzelKandi2) > 2) {
					mTechnik = (byte)LoesTechn.Unique_IV;
					ZM_INDEX = iInd4er;
					ZM_INFO = sKandi;
					iErgebnis = 0;
					iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(iIndex1, iEinzelKandi2);
					iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(iIndex2, iEinzelKandi2);
					if (iErgebnis > 0) {
						if (iMaxSchritt > 0) {
							if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
								return iErgebnis;
							}
						} else {
							return iErgebnis;
						}
					}
				}
				// Mirror case for the column.
				if (fKANDI_ANZ_AUS_SPALTE(iIndex1, iEinzelKandi2) == 2 && fKANDI_ANZ_AUS_SPALTE(iIndex1, iEinzelKandi1) > 2) {
					mTechnik = (byte)LoesTechn.Unique_IV;
					ZM_INDEX = iInd4er;
					ZM_INFO = sKandi;
					iErgebnis = 0;
					iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(iIndex1, iEinzelKandi1);
					iErgebnis = iErgebnis + fLOESCHE_KANDIDAT(iIndex2, iEinzelKandi1);
					if (iErgebnis > 0) {
						if (iMaxSchritt > 0) {
							if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
								return iErgebnis;
							}
						} else {
							return iErgebnis;
						}
					}
				}
			}

			return iErgebnis;
		}

		#endregion
		#region öffentliche Methoden

		/// <summary>
		/// Tests the row, column and block of iInd for a digit that every other cell of that region
		/// rules out, and writes it into iInd; returns 1 after one placement, else 0.
		/// </summary>
		public int INTERSECTION(int iInd, int iMaxSchritt)
		{
			//Line intersection and reduction

			ZendaRix.ClsSudZelle zFehlend = new ZendaRix.ClsSudZelle();
			ZendaRix.ClsSudZelle tClsSudZelle1 = new ZendaRix.ClsSudZelle();
			ZendaRix.ClsSudZelle zZeilen = new ZendaRix.ClsSudZelle();
			ZendaRix.ClsSudZelle zSpalten = new ZendaRix.ClsSudZelle();
			ZendaRix.ClsSudZelle zBloecke = new ZendaRix.ClsSudZelle();
			int[] tmpIX = new int[0];
			int i;
			int iKandi;
			int iSchritte = 0;
			//Elim in den ausgewählten Zeilen und Spalten u. Block
			bool bIstIn = true;

			try {
				// Cells without candidates are skipped and return 0.
				if (Zelle[iInd].KandidatAnzahl > 0) {
					bool bIstNormalIn;
					bool bIstBlockIn;
					bool bIstZeileIn;
					bool bIstSpalteIn;
					int iRegMax = 3;
					// j selects the region: 0 row, 1 column, 2 block.
					for (byte j = 0; j < iRegMax; j++) {
						fALL_IX_WEISS();
						switch (j) {
							case 0:
								tmpIX = mZeilenIndex[mTabsZeile[iInd]];
								break;
							case 1:
								tmpIX = mSpaltenIndex[mTabsSpalt[iInd]];
								break;
							case 2:
								tmpIX = mBlockIndex[mTabsBlock[iInd]];
								break;
						}
						// Starts from all candidates and clears each digit already placed in the
						// region, leaving the missing digits.
						zFehlend.Kandidaten = allCandidates;
						//Alle vorhandenen Ziffern auslöschen und nur wenn noch einer kam wird weitergesucht
						foreach (int ix in tmpIX) {
							if (Zelle[ix].Wert != 0) {
								zFehlend.fLoeschKandidatInZelle(Zelle[ix].Wert, false, false);
							}
						}
						// With only one digit missing the method returns 0 at once, also for the
						// regions not yet tested.
						if (zFehlend.KandidatAnzahl == 1) {
							return 0;
						}
						for (i = 1; i <= zFehlend.KandidatAnzahl; i++) {
							iKandi = zFehlend.KandidatNr(i);
							tClsSudZelle1.Kandidaten = 0;
							zZeilen.Kandidaten = 0;
							zSpalten.Kandidaten = 0;
							zBloecke.Kandidaten = 0;
							// bIstIn stays true only while every other cell of the region is
							// covered for iKandi.
							bIstIn = true;
							foreach (int ix in tmpIX) {
								//Zelle selbst nicht auswerten
								if (ix == iInd) {
									continue;
								}
								// For mSudokuTyp 2, a cell whose Ergebnis has a different parity
								// than iKandi is not checked.
								if (mSudokuTyp == 2) {
									if (Zelle[ix].Ergebnis % 2 == 0 && iKandi % 2 != 0) {
										continue;
									}
									if (Zelle[ix].Ergebnis % 2 != 0 && iKandi % 2 == 0) {
										continue;
									}
								}
								// A cell counts as covered when it has a value or when iKandi is
								// reported by WERT_IN_BLOCK, WERT_IN_ZEILE or WERT_IN_SPALTE for
								// it.
								bIstNormalIn = Zelle[ix].Wert > 0;
								bIstBlockIn = WERT_IN_BLOCK(ix, iKandi) & ! bIstNormalIn;
								bIstZeileIn = WERT_IN_ZEILE(ix, iKandi) & ! bIstNormalIn;
								bIstSpalteIn = WERT_IN_SPALTE(ix, iKandi) & ! bIstNormalIn;
								bIstIn = bIstIn & (bIstNormalIn | bIstBlockIn | bIstZeileIn | bIstSpalteIn);
								if (bIstIn == false) {
									break;
								}
								// Records which block, row or column covered the cell; blocks are
								// preferred over rows and rows over columns.
								if (bIstBlockIn) {
									zBloecke.fSetzKandidatInZelle(mTabsBlock[ix] + 1);
								} else if (bIstZeileIn) {
									zZeilen.fSetzKandidatInZelle(mTabsZeile[ix] + 1);
								} else if (bIstSpalteIn) {
									zSpalten.fSetzKandidatInZelle(mTabsSpalt[ix] + 1);
								}
							}
							// All other cells covered and iKandi still a candidate of iInd, so
							// iInd takes it.
							if (bIstIn && Zelle[iInd].fIstKandidatInZelle(iKandi)) {
								mTechnik = (byte)LoesTechn.HiddenSingle;
								ZM_INDEX = tmpIX;
								//Anzahl Rest Indexe und Info Text
								switch (j) {
									case 0:
										// Info is the region letter plus its number, e.g. row 4
										// gives "Z04".
										ZM_INFO = "Z" + mTabsZeile[iInd].ToString("0#");
										break;
									case 1:
										ZM_INFO = "S" + mTabsSpalt[iInd].ToString("0#");
										break;
									case 2:
										ZM_INFO = "B" + mTabsBlock[iInd].ToString("0#");
										break;
								}
								ZM_ERGAENZEN(-1, iKandi , iInd);
								Zelle[iInd].FCfarbe = 1;
								Zelle[iInd].Wert = iKandi;
								// The placement goes to stepRecorder before returning 1.
								stepRecorder.SchrittHinzufuegen(this);
								return 1;
							}
						}
					}
				}
				return iSchritte;
			} finally {
				zFehlend = null;
				zBloecke = null;
				zZeilen = null;
				zSpalten = null;
				tClsSudZelle1 = null;
				tmpIX = null;
			}
		}
		/// <summary>
		/// Returns the cells found in mGZellenIndex of every given index, leaving out the given
		/// indexes themselves. A single index returns its mGZellenIndex array directly; a -1 entry
		/// ends the list early.
		/// </summary>
		public int[] fINTERSECTION_ZELLEN_VON(params int[] iIndex)
		{

			//Liefert alle Zellen in dem alle Verknüpften Zellen vorkommen nach Auschluss der Ausgangszelle(n)
			int i;
			int j;
			int k;
			System.Collections.Hashtable htGemeinsam = new System.Collections.Hashtable();
			System.Collections.IDictionaryEnumerator tmpenum;
			// Starts with the first cell's list and narrows it once per further index.
			int[] tmpIn = mGZellenIndex[iIndex[0]];

			// e.g. indexes (a, b, c): the list of a is intersected with b's list, then with c's
			// list.
			for (i = 1; i < iIndex.Length; i++) {
				// The Hashtable removes duplicates; the result follows its enumeration order, not
				// ascending order.
				htGemeinsam.Clear();
				if (iIndex[i] == -1) {
					break;
				}
				int[] tmpva = mGZellenIndex[iIndex[i]];
				for (j = 0; j < tmpIn.Length; j++) {
					for (k = 0; k < tmpva.Length; k++) {
						if (tmpIn[j] == tmpva[k]) {
							htGemeinsam[tmpva[k]] = tmpva[k];
						}
					}
				}
				//Seine selbst löschen
				htGemeinsam.Remove(iIndex[0]);
				//Die Zugrunde liegenden löschen
				htGemeinsam.Remove(iIndex[i]);

				// The intersection replaces tmpIn and becomes the base for the next index.
				tmpIn = new int[htGemeinsam.Count];
				tmpenum = htGemeinsam.GetEnumerator();
				k = 0;
				while (tmpenum.MoveNext()) {
					tmpIn[k++] = System.Convert.ToInt32(tmpenum.Value);
				}
			}

			return tmpIn;
		}

		/// <summary>
		/// Searches naked singles and, unless iSollAnzahl is 1, naked subsets across row, column,
		/// block and the mTabsFarbB regions. iSollIndex -1 scans every cell; otherwise only that
		/// cell, and only if it still has candidates. iSollAnzahl 0 accepts any subset size, 1 only
		/// singles, larger values only that size.
		/// </summary>
		public int NACKTE_SUCHEN(int iSollIndex, int iSollAnzahl, int iMaxSchritt)
		{
			int iSolli = -1;
			int iZIX = -1;
			string tmpiInfo = string.Empty;
			int iStartIX = 0;
			int iAlle = cellCount;
			int tmpIx;
			int tmpIy;
			int iSchritte = 0;
			int iAnzNackte = 0;
			int tmpIxX;
			int i;
			int zs;
			int ix = 0;
			int[] inG = new int[gridSize];
			int[] tmpInd = new int[gridSize];
			int[] gelb = new int[cellCount];

			int iRegMax = 4;

			if (iSollIndex > -1) {
				if (Zelle[iSollIndex].KandidatAnzahl == 0)
					return 0;
				iStartIX = iSollIndex;
				iAlle = iSollIndex + 1;
			}

			// CCCs_SCHRITT_SPEICHERN is called with 0 before the search starts.
			CCCs_SCHRITT_SPEICHERN(0);

			for (zs = iStartIX; zs < iAlle; zs++) {
				//Index von Zelle
				for (i = 0; i < iRegMax; i++) {
					// Region 0 row, 1 column, 2 block, 3 the region from mTabsFarbB; tmpInd is the
					// list returned by the ALL_IX_AUS_* helper with false.
					switch (i) {
						case 0:
							iZIX = mTabsZeile[zs];
							tmpInd = ALL_IX_AUS_ZEILE(mZeilenIndex[iZIX][0], false);
							break;
						case 1:
							iZIX = mTabsSpalt[zs];
							tmpInd = ALL_IX_AUS_SPALTE(mSpaltenIndex[iZIX][0], false);
							break;
						case 2:
							iZIX = mTabsBlock[zs];
							tmpInd = ALL_IX_AUS_BLOCK(mBlockIndex[iZIX][0], false);
							break;
						case 3:
							iZIX = mTabsFarbB[zs];
							tmpInd = fALL_IX_AUS_ZSBD(mTabsFarbB[mFarbBlIndex[iZIX][0]], mFarbBlIndex, false);
							break;
					}
					// Info is the region code from RegionCodes plus the 1-based region number,
					// e.g. region 2 adds "03".
					tmpiInfo = SudoGuCls4.SudokuConstants.RegionCodes[i + 1];

					if (tmpInd.Length == 0)
						continue;
					tmpiInfo += (iZIX + 1).ToString("0#");

					// iSolli becomes the position of cell zs inside tmpInd, or stays -1.
					iSolli = -1;
					for (int iPos = 0; iPos < tmpInd.Length; iPos++) {
						if (zs == tmpInd[iPos])
							iSolli = iPos;
					}

					// When one cell is asked for, regions whose list does not contain it are
					// skipped.
					if (iSollIndex > -1 && iSolli == -1)
						continue;

					for (ix = 0; ix < tmpInd.Length; ix++) {
						tmpIx = tmpInd[ix];
						// With a given cell only that cell is tested, and the break at the end of
						// the loop leaves after one pass.
						if (iSollIndex > -1)
							tmpIx = iSollIndex;
						//Alle Zellen mit 1 Kandi abarbeiten
						if (Zelle[tmpIx].KandidatAnzahl == 1 && iSollAnzahl < 2 && gelb[tmpIx] == 0) {
							// The region chosen for display is the first of block, row, column and
							// the mTabsFarbB region whose ALL_IX_AUS_* list holds only this cell;
							// otherwise mGZellenIndex of the cell is used.
							if (ALL_IX_AUS_BLOCK(tmpIx, false).Length == 1) {
								// Einsam implizit Nackt
								ZM_INDEX = mBlockIndex[mTabsBlock[tmpIx]];
							} else if (ALL_IX_AUS_ZEILE(tmpIx, false).Length == 1) {
								// Einsam implizit Nackt
								ZM_INDEX = mZeilenIndex[mTabsZeile[tmpIx]];
							} else if (ALL_IX_AUS_SPALTE(tmpIx, false).Length == 1) {
								// Einsam implizit Nackt
								ZM_INDEX = mSpaltenIndex[mTabsSpalt[tmpIx]];
							} else if (ALL_IX_AUS_FARBBLOCK(tmpIx, false).Length == 1) {
								// Einsam implizit Nackt
								ZM_INDEX = mFarbBlIndex[mTabsFarbB[tmpIx]];
							} else {
								// Einsam explizit Nackt
								ZM_INDEX = mGZellenIndex[tmpIx];
							}
							ZM_INFO = tmpiInfo;
							mTechnik = (byte)LoesTechn.NakedSingle;
							// tmpIxX counts digits 1..gridSize already placed around the cell.
							tmpIxX = 0;
							for (tmpIy = 1; tmpIy <= gridSize; tmpIy++) {
								// A full-length region is searched as a whole; otherwise block,
								// then row, then column are searched and each finding cell is
								// coloured 5.
								if (ZM_INDEX.Length == gridSize) {
									foreach (int tIx in ZM_INDEX) {
										if (Zelle[tIx].Wert == tmpIy) {
											tmpIxX++;
											break;
										}
									}
								} else {
									//Block aber keine Zeile
									bool istNoch = false;
									foreach (int iX in mBlockIndex[mTabsBlock[tmpIx]]) {
										if (Zelle[iX].Wert == tmpIy) {
											Zelle[iX].FCfarbe = 5;
											tmpIxX++;
											istNoch = true;
											break;
										}
									}
									if (istNoch == false) {
										//Zeile nachsehen
										foreach (int iX in mZeilenIndex[mTabsZeile[tmpIx]]) {
											if (Zelle[iX].Wert == tmpIy) {
												Zelle[iX].FCfarbe = 5;
												tmpIxX++;
												istNoch = true;
												break;
											}
										}
									}
									if (istNoch == false) {
										//Spalte
										foreach (int iX in mSpaltenIndex[mTabsSpalt[tmpIx]]) {
											if (Zelle[iX].Wert == tmpIy) {
												Zelle[iX].FCfarbe = 5;
												tmpIxX++;
												istNoch = true;
												break;
											}
										}
									}
								}
							}
							// e.g. gridSize 9 with 8 distinct digits found: 8 + 1 == 9, so the
							// info gets "IC" plus "FH" for a full region or "FD" otherwise.
							if (tmpIxX + 1 == gridSize) {
								//Icicle
								ZM_INFO = tmpiInfo + "IC";
								if (ZM_INDEX.Length == gridSize) {
									ZM_INFO += "FH";
								} else {
									ZM_INFO += "FD";
								}
							} else {
								// Otherwise the colour-5 marks set above are cleared again.
								for (int iZ = 0; iZ < cellCount; iZ++) {
									if (Zelle[iZ].FCfarbe == 5) {
										Zelle[iZ].FCfarbe = 0;
									}
								}
							}
							// The single remaining candidate becomes the cell's value.
							ZM_ERGAENZEN(-1, Zelle[tmpIx].KandidatNr(1), tmpIx);
							Zelle[tmpIx].FCfarbe = 1;
							Zelle[tmpIx].Wert = Zelle[tmpIx].KandidatNr(1);
							iSchritte = 1;

							if (iSchritte > 0) {
								if (iMaxSchritt > 0) {
									if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
										return iSchritte;
									}
								} else {
									return iSchritte;
								}
								// Only reached when the step was saved and the search goes on: i =
								// 999 ends the region loop, break ends the cell loop, and gelb
								// keeps the cell from being taken again.
								i = 999;
								ix = 999;
								gelb[tmpIx] = tmpIx;
								break;
							}
						}
						// Naked subsets: the recursion starts from one cell, so iAnzNackte starts
						// at 1.
						if (iSollAnzahl != 1) {
							ZM_INFO = tmpiInfo;
							for (int iNr = 0; iNr < gridSize; iNr++) {
								inG[iNr] = -1;
							}
							//1 weil die Ausgangszelle mit einfließt
							iAnzNackte = 1;

							// If zs is not in tmpInd, the current position ix is used as the start
							// cell.
							if (iSolli == -1 | iSolli >= tmpInd.Length) {
								iSolli = ix;
							}
							inG[0] = tmpInd[iSolli];
							// Searches subsets that contain the start cell, drawn from tmpInd.
							iSchritte = fNACKTE_REKURSIV(iSolli, tmpInd, inG, ref iAnzNackte, iSollAnzahl, iMaxSchritt);

							// With iMaxSchritt > 0 a found subset does not end the search; only
							// ZM_INFO is reset for the next region.
							if (iSchritte > 0) {
								if (iMaxSchritt > 0) {
								} else {
									return iSchritte;
								}
								ZM_INFO = tmpiInfo;
							}
						}
						if (iSollIndex > -1) {
							break;
						}
					}
				}
			}

			return iSchritte;
		}

		//Benutzer will eine bestimmte Anzahl nackter
		private int fNACKTE_REKURSIV(int x, int[] iSuchZellen, int[] iInd, ref int iAnzNackte, int iSollAnzahl, int iMaxSchritt)
		{
			// iInd[0..iAnzNackte-1] is the current set; a set as large as gridSize is never tested
			// or extended.
			if (iAnzNackte == gridSize) {
				return 0;
			}

			int i;
			int iLoesch = 0;
			int iSollGleich;
			int iSollAnz;
			ZendaRix.ClsSudZelle zVereint = new ZendaRix.ClsSudZelle();

			//Normal alle ( also nackte Setgröße und max auszugebende gleich)
			if (iSollAnzahl == 0) {
				// iSollAnzahl 0 makes the required size equal to the current size, so every size
				// can match.
				iSollAnz = iAnzNackte;
				//Manuell ist gewünscht
			} else {
				iSollAnz = iSollAnzahl;
			}

			// Colours of the whole region are reset before the current set is coloured 5 and
			// passed to ZM_ERGAENZEN.
			foreach (int iZ in iSuchZellen) {
				Zelle[iZ].FCfarbe = 0;
			}
			zVereint.Kandidaten = 0;
			string tmpiInfo = ZM_INFO;
			ZM_INDEX = new int[0];
			ZM_INFO = tmpiInfo;
			// A set containing a cell with one candidate returns 0, so it is neither reported nor
			// extended.
			for (i = 0; i < iAnzNackte; i++) {
				if (Zelle[iInd[i]].KandidatAnzahl == 1) {
					//Nur Unechte als Teilmenge soll es erst mal geben
					return 0;
				}
				// Union of the set's candidates; a naked subset needs as many candidates as cells.
				zVereint.Kandidaten = zVereint.Kandidaten | Zelle[iInd[i]].Kandidaten;
				Zelle[iInd[i]].FCfarbe = 5;
				ZM_ERGAENZEN(-1,-1, iInd[i]);
			}

			// e.g. two cells {1,2} and {1,2}: union count 2, size 2, so a NakedPair when the size
			// matches.
			if (iAnzNackte == zVereint.KandidatAnzahl && iAnzNackte == iSollAnz && iAnzNackte > 1) {
				switch (iAnzNackte) {
					case 2:
						mTechnik = (byte)LoesTechn.NakedPair;
						break;
					case 3:
						mTechnik = (byte)LoesTechn.NakedTriple;
						break;
					case 4:
						mTechnik = (byte)LoesTechn.NakedQuad;
						break;
					case 5:
						mTechnik = (byte)LoesTechn.NakedQuint;
						break;
					case 6:
						mTechnik = (byte)LoesTechn.NakedSext;
						break;
					case 7:
						mTechnik = (byte)LoesTechn.NakedSept;
						break;
					case 8:
						mTechnik = (byte)LoesTechn.NakedVers;
						break;
					case 9:
						mTechnik = (byte)LoesTechn.NakedNeun;
						break;
				}
				// Info gets the subset size as two digits, e.g. "03" for a triple.
				ZM_INFO = tmpiInfo + iAnzNackte.ToString("0#");
				foreach (int tIx in iSuchZellen) {
					iSollGleich = 1;
					for (i = 0; i < iAnzNackte; i++) {
						if (iInd[i] == tIx) {
							iSollGleich = 0;
							break;
						}
					}
					// Only unsolved region cells outside the set lose the set's candidates.
					if (iSollGleich == 1 && Zelle[tIx].Wert == 0) {
						for (i = 1; i <= zVereint.KandidatAnzahl; i++) {
							iLoesch = iLoesch + fLOESCHE_KANDIDAT(tIx, zVereint.KandidatNr(i));
						}
					}
				}
				if (iLoesch > 0) {
					if (iMaxSchritt > 0) {
						if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
							return iLoesch;
						}
					} else {
						return iLoesch;
					}
					ZM_INFO = tmpiInfo;
				}
			}
			// Extends the set with later cells whose cell index is larger than the last added one.
			for (i = x + 1; i < iSuchZellen.Length; i++) {
				if (iSuchZellen[x] >= iSuchZellen[i]) {
					continue;
				}
				// Adds the cell, recurses, then removes it again and restores -1, so iInd and
				// iAnzNackte are unchanged when the loop moves on.
				iInd[iAnzNackte] = iSuchZellen[i];
				iAnzNackte = iAnzNackte + 1;
				iLoesch = fNACKTE_REKURSIV(i, iSuchZellen, iInd, ref iAnzNackte, iSollAnzahl, iMaxSchritt);
				if (iLoesch > 0) {
					if (iMaxSchritt > 0) {
					} else {
						return iLoesch;
					}
				}
				iAnzNackte = iAnzNackte - 1;
				iInd[iAnzNackte] = -1;
			}
			return iLoesch;
		}

		/// <summary>
		/// Searches hidden singles and hidden subsets of size iAnzahl in row, column, block and the
		/// mTabsFarbB regions. For iAnzahl 1 it first tries INTERSECTION on the cells listed by
		/// fPRIORITÄTEN_LISTE. With iSollIndex -1 every cell is a start cell; otherwise only that
		/// one, and it must hold at least iAnzahl candidates.
		/// </summary>
		public int VERSTECKTE_SUCHEN(int iSollIndex, int iAnzahl, int iMaxSchritt, bool bNur1erGrößerKleiner)
		{
			//bNur1erGrößerKleiner = True bedeutet Verstekt nur 1er vorher muss mindestens eine „andere“ Technik angewendet werden
			//bNur1erGrößerKleiner = False nur 1er ist vordringlich

			int x;
			int iFall;
			int i;
			int iKandi;
			int iAnzZel = 0;
			int iSchritte = 0;
			int tmpixMaxZ = 0;
			bool bIstIn;
			int iStartIX = 0;
			int iAlle = cellCount;
			string tmpiInfo = string.Empty;
			int[] ix = new int[gridSize];
			int[] gleich = new int[gridSize];
			int[] iStartZelle = new int[gridSize];
			int[] gelb = new int[cellCount];

			if (iSollIndex > -1) {
				if (Zelle[iSollIndex].KandidatAnzahl == 0 || Zelle[iSollIndex].KandidatAnzahl < iAnzahl)
					return 0;
				iStartIX = iSollIndex;
				iAlle = iSollIndex + 1;
			}

			// CCCs_SCHRITT_SPEICHERN(0) is called only when bNur1erGrößerKleiner is false.
			if (bNur1erGrößerKleiner == false) {
				CCCs_SCHRITT_SPEICHERN(0);
			}

			if (iAnzahl == 1) {
				int tmpII = -1;
				int tmpIr = 0;
				// Asks fPRIORITÄTEN_LISTE for positions 0, 1, 2, ... until it returns -1, trying
				// INTERSECTION on each cell index it gives.
				do {
					iAnzZel = 0;
					tmpII = fPRIORITÄTEN_LISTE(tmpIr++);
					if (tmpII > -1)
						iAnzZel = INTERSECTION(tmpII, iMaxSchritt);
					if (iAnzZel > 0) {
						if (iMaxSchritt > 0) {
							if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
								return iAnzZel;
							}
						} else {
							return iAnzZel;
						}
					}
				} while (tmpII > -1);
			}
			for (int zs = iStartIX; zs < iAlle; zs++) {
				//Auf Anzahl Kandis achten
				if (Zelle[zs].KandidatAnzahl == 0 || Zelle[zs].KandidatAnzahl < iAnzahl) {
					continue;
				}
				// iReg 0 row, 1 column, 2 block, 3 the region from mTabsFarbB; info is "Z", "S",
				// "B" or "F" plus the region number.
				for (int iReg = 0; iReg < 4; iReg++) {
					fALL_IX_WEISS();
					switch (iReg) {
						case 0:
							iStartZelle = mZeilenIndex[mTabsZeile[zs]];
							tmpiInfo = "Z" + mTabsZeile[zs].ToString("0#");
							break;
						case 1:
							iStartZelle = mSpaltenIndex[mTabsSpalt[zs]];
							tmpiInfo = "S" + mTabsSpalt[zs].ToString("0#");
							break;
						case 2:
							iStartZelle = mBlockIndex[mTabsBlock[zs]];
							tmpiInfo = "B" + mTabsBlock[zs].ToString("0#");
							break;
						case 3:
							iStartZelle = mFarbBlIndex[mTabsFarbB[zs]];
							tmpiInfo = "F" + mTabsFarbB[zs].ToString("0#");
							break;
					}
					if (iStartZelle.Length == 0) {
						continue;
					}
					tmpixMaxZ = 0;
					// Resets both work lists to -1 for each region.
					for (x = 0; x < gridSize; x++) {
						gleich[x] = -1;
						ix[x] = -1;
					}
					//Alle Kandidaten der Zelle in der Zeile/Spalte/Block durchsuchen
					for (x = 1; x <= Zelle[zs].KandidatAnzahl; x++) {
						// iFall counts the region cells that still hold the candidate.
						iFall = 0;
						//Kandidat von Feldindex
						iKandi = Zelle[zs].KandidatNr(x);
						//Kandidat in wie vielen Zellen der Region vorhanden
						foreach (int Z in iStartZelle) {
							//Ziffer schon vorhanden
							if (Zelle[Z].Wert == iKandi) {
								// If the digit is already placed in the region, x = 999 ends the
								// candidate loop and tmpixMaxZ 0 rejects the region.
								x = 999;
								tmpixMaxZ = 0;
								iFall = 0;
								break;
							}
							if (Zelle[Z].fIstKandidatInZelle(iKandi))
								iFall += 1;
						}
						//Nur wenn Bedingung erfüllt Kandidatenindex speichern
						if (iFall <= iAnzahl && iFall > 0) {
							// Candidates found in 1 to iAnzahl cells are collected in ix.
							ix[tmpixMaxZ++] = iKandi;
						}
					}
					//Wenn Bedingung nicht in Zelle reingehört, nächste Region
					if (tmpixMaxZ != iAnzahl) {
						continue;
					}
					// Exactly one such candidate for iAnzahl 1: each region cell with more than
					// one candidate that holds it is a hidden-single target.
					if (tmpixMaxZ == 1 && iAnzahl == 1) {
						foreach (int z in iStartZelle) {
							iSchritte = 0;
							//Kandidat nur in die aktuelle Zelle stellen und Ziffer ergänzen
							if (Zelle[z].fIstKandidatInZelle(ix[0]) && Zelle[z].KandidatAnzahl > 1) {
								mTechnik = (byte)LoesTechn.HiddenSingle;
								if (bNur1erGrößerKleiner && mTechnik != (byte)LoesTechn.HiddenSingle || bNur1erGrößerKleiner == false && mTechnik == (byte)LoesTechn.HiddenSingle && Zelle[z].KandidatAnzahl > 1) {
									// gelb keeps a cell from being placed twice when the search
									// continues after a saved step.
									if (gelb[z] == 0) {
										ZM_INDEX = iStartZelle;
										ZM_INFO = tmpiInfo;
										ZM_ERGAENZEN(-1, ix[0], z);
										Zelle[z].FCfarbe = 1;
										Zelle[z].Wert = ix[0];
										iSchritte = 1;
										if (iSchritte > 0) {
											if (iMaxSchritt > 0) {
												if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
													return iSchritte;
												}
											} else {
												return iSchritte;
											}
											gelb[z] = z;
										}
									}
								}
							}
						}
					} else {
						if (bNur1erGrößerKleiner && tmpixMaxZ == 1) {
							continue;
						}
						//Alle Zellen der Region sammeln, die einen der versteckten Kandidaten enthalten
						x = 0;
						// Gathers every region cell holding any hidden candidate, without
						// duplicates, and colours it 1.
						for (i = 0; i < tmpixMaxZ; i++) {
							foreach (int tIx in iStartZelle) {
								if (Zelle[tIx].fIstKandidatInZelle(ix[i])) {
									bIstIn = true;
									foreach (int it in gleich) {
										if (it == tIx)
											bIstIn = false;
									}
									if (bIstIn) {
										gleich[x++] = tIx;
										Zelle[tIx].FCfarbe = 1;
									}
								}
							}
						}
						// The set is handled only when its first collected cell does not lie after
						// zs.
						if (gleich[0] > zs)
							continue;
						//Wenn die Versteckte Anzahl nicht der gewünschten entspricht nächste Region
						if (x != iAnzahl) {
							continue;
						}
						// Exactly iAnzahl cells hold the iAnzahl hidden candidates, so a hidden
						// subset is reported.
						ZM_INDEX = iStartZelle;
						ZM_INFO = tmpiInfo;

						switch (iAnzahl) {
							case 2:

								mTechnik = (byte)LoesTechn.HiddenPair;
								break;
							case 3:
								mTechnik = (byte)LoesTechn.HiddenTriple;
								break;
							case 4:
								mTechnik = (byte)LoesTechn.HiddenQuad;
								break;
							case 5:
								mTechnik = (byte)LoesTechn.HiddenQuint;
								break;
							case 6:
								mTechnik = (byte)LoesTechn.HiddenSext;
								break;
						}

						//Loeschen
						iSchritte = 0;
						// Removes from each collected cell every digit 1..gridSize that is not a
						// hidden candidate; the -1 entries in ix never match.
						for (i = 0; i < iAnzahl; i++) {
							for (int ii = 1; ii <= gridSize; ii++) {
								//Alle Kandidaten die nicht verstekt sind löschen
								bIstIn = true;
								// e.g. hidden pair 3 and 8 in cells A and B: every other candidate
								// leaves A and B.
								foreach (int k in ix) {
									if (k == ii)
										bIstIn = false;
								}
								if (bIstIn)
									iSchritte += fLOESCHE_KANDIDAT(gleich[i], ii);
							}
						}
						if (iSchritte > 0) {
							if (iMaxSchritt > 0) {
								if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
									return iSchritte;
								}
							} else {
								return iSchritte;
							}
						}
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Finds XY-Wings among cells returned by fALL_IX_MIT_KANDIDATENPAAR, trying every triple
		/// once with each cell as pivot; returns the first productive count, else 0.
		/// </summary>
		public int XY_WING(int iMaxSchritt)
		{
			int tmpxa;
			int tmpxb;
			int x;
			int iValLoesch = 0;

			//Alle Zellen mit 2 Kandidaten
			int[] ixZz = fALL_IX_MIT_KANDIDATENPAAR();
			// Fewer than three such cells cannot form a wing.
			if (ixZz.Length < 3)
				return 0;

			CCCs_SCHRITT_SPEICHERN(0);

			for (tmpxa = 0; tmpxa < ixZz.Length - 2; tmpxa++) {
				for (tmpxb = tmpxa + 1; tmpxb < ixZz.Length - 1; tmpxb++) {
					for (x = tmpxb + 1; x < ixZz.Length; x++) {
						int xz = ixZz[tmpxa];
						int xy = ixZz[tmpxb];
						int yz = ixZz[x];
						// The second argument is the pivot; the three calls rotate which cell
						// plays it.
						iValLoesch = fXY_WING_LOESCHEN(xy, xz, yz, iMaxSchritt);
						if (iValLoesch > 0) {
							return iValLoesch;
						}
						iValLoesch = fXY_WING_LOESCHEN(xz, yz, xy, iMaxSchritt);
						if (iValLoesch > 0) {
							return iValLoesch;
						}
						iValLoesch = fXY_WING_LOESCHEN(yz, xy, xz, iMaxSchritt);
						if (iValLoesch > 0) {
							return iValLoesch;
						}
					}
				}
			}
			return 0;
		}
		/// <summary>
		/// Checks one assignment of pivot iIndXY and wings iIndXZ, iIndYZ, and removes the wings'
		/// shared candidate from cells seen by both wings.
		/// </summary>
		private int fXY_WING_LOESCHEN(int iIndXZ, int iIndXY, int iIndYZ, int iMaxSchritt)
		{
			// Wings sharing a region are rejected before any other check.
			if (fINDEX_IN_EINER_REGION(iIndXZ, iIndYZ))
				return 0;

			int iKandiLoeschz;
			ZendaRix.ClsSudZelle tmpAlles = new ZendaRix.ClsSudZelle();
			int iSchritte = 0;

			//Drei Zellen mit je 2 Kandidaten, zusammen genau 3 Kandidaten; XY sieht XZ und YZ
			tmpAlles.Kandidaten = Zelle[iIndXY].Kandidaten | Zelle[iIndXZ].Kandidaten | Zelle[iIndYZ].Kandidaten;
			// Needs three distinct two-candidate cells whose union has exactly 3 candidates, with
			// the pivot sharing a region with each wing.
			if (tmpAlles.KandidatAnzahl == 3 && Zelle[iIndXY].Kandidaten != Zelle[iIndXZ].Kandidaten && Zelle[iIndXZ].Kandidaten != Zelle[iIndYZ].Kandidaten && Zelle[iIndYZ].Kandidaten != Zelle[iIndXY].Kandidaten && Zelle[iIndXY].KandidatAnzahl == 2 && Zelle[iIndXZ].KandidatAnzahl == 2 && Zelle[iIndYZ].KandidatAnzahl == 2 && fINDEX_IN_EINER_REGION(iIndXY, iIndXZ) && fINDEX_IN_EINER_REGION(iIndXY, iIndYZ)) {
				// The wings share one candidate, e.g. XY {1,2}, XZ {1,3}, YZ {2,3}: XZ & YZ = {3},
				// so 3 is removed.
				tmpAlles.Kandidaten = Zelle[iIndXZ].Kandidaten & Zelle[iIndYZ].Kandidaten;
				iKandiLoeschz = tmpAlles.KandidatNr(1);

				//XY,XZ und YZ eingekreist
				Zelle[iIndXY].FCfarbe = 3;
				// Pivot gets colour 3 and wings colour 5; every target cell below gets colour 1
				// even if nothing is removed from it.
				Zelle[iIndXZ].FCfarbe = 5;
				Zelle[iIndYZ].FCfarbe = 5;
				mTechnik = (byte)LoesTechn.XYWing;
				int[] tmpIx = {
					iIndXY,
					iIndXZ,
					iIndYZ
				};
				ZM_INDEX = tmpIx;

				//Schnittmenge der beiden Knoten, um gegenüberliegendene Knoten zu löschen
				int[] tmpIy = {
					iIndXZ,
					iIndYZ
				};
				// Cells seen by both wings; the pivot is skipped in the loop.
				int[] tmpIv = fINTERSECTION_ZELLEN_VON(tmpIy);

				foreach (int ix in tmpIv) {
					if (ix != iIndXY) {
						Zelle[ix].FCfarbe = 1;
						iSchritte += fLOESCHE_KANDIDAT(ix, iKandiLoeschz);
					}
				}
				//Wenn Schritt gemacht dann Ende sonst nächste Zelle
				if (iSchritte > 0) {
					if (iMaxSchritt > 0) {
						if (CCCs_SCHRITT_SPEICHERN(iMaxSchritt)) {
							return iSchritte;
						}
					} else {
						return iSchritte;
					}
				}
			}
			return 0;
		}

		#endregion
	}
}
