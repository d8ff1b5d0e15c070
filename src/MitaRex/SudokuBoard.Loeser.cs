/*
 * Solver routines of the board: an avoidable-rectangle candidate eliminator, a single-guess
 * trial-and-error step, a backtracking search that counts solutions, checks for a complete and
 * duplicate-free board, and the record of the last found step. All of them work on the shared
 * Zelle array, whose cells hold either a value or a bitmask of candidates. A step is recorded by
 * first assigning ZM_INDEX, which clears the candidate, value, info text and extra-candidate mask,
 * and only then setting ZM_INFO and appending with ZM_ERGAENZEN. fSUD_MERKER and the backtracking
 * search share one snapshot format, a candidate mask for an empty cell or the value shifted left
 * by gridSize for a filled one, so a whole board fits in one int array. The backtracking search
 * keeps its progress in mAnzLoesg and mAnzRekursion, which SUD_ITERATIV_LOESEN resets before each
 * run.
 */
using System;
using System.Windows.Forms;
using ZendaRix;

namespace MitaRex
{
    public partial class SudokuBoard
    {
        #region Neuen Loeser Fkt

        /// <summary>
        /// Verschiedene Avoidable-Rectangle-Methoden
        /// </summary>
        /// <param name="iArTypen">je nach Typ 3 oder 12 oder größer als 12</param>
        /// <param name="iMaxSchritt">zu sichernde Schritte</param>
        /// <returns>Anzahl der gelöschten Kandidaten</returns>
        public int FindAvoidableRectangle(int iArTypen, int iMaxSchritt)
        {
            // Without MitLoesung the method returns 0 at once and searches nothing.
            if (this.MitLoesung == false)
                return 0;

            try
            {
                // CCCs_SCHRITT_SPEICHERN is called once with 0 before the search and again with
                // iMaxSchritt after each elimination; a true result from that later call ends the
                // search.
                this.CCCs_SCHRITT_SPEICHERN(0);
                // iAnz_loeschungen counts the current rectangle's deletions and is reset per
                // rectangle type; iAnz_gesamt sums them over the whole search.
                int iAnz_loeschungen = 0;
                int iAnz_gesamt = 0;
                int iLoeche_WertErg = 0;
                int[] iKONa;
                int iNo;

                int ZAzeile;
                int ZAdrei;

                int iZa;

                // oAnsicht is only a scratch cell: assigning an AND of two masks to it lets
                // KandidatAnzahl and KandidatNr read the digits the two cells share.
                ClsSudZelle oAnsicht = new ClsSudZelle();

                // Corner iZa runs over all non-given cells. Each rectangle is reached from both of
                // its top corners, once with ZAzwei to the right of iZa and once to the left, with
                // the corner roles mirrored.
                for (iZa = 0; iZa <= this.Zelle.GetUpperBound(0); iZa++)
                {
                    if (this.Zelle[iZa].Vorgabe == 0)
                    {
                        // ZAzwei, the corner diagonal to iZa, is taken only from rows below iZa's
                        // row, so the two rows always differ.
                        for (ZAzeile = this.mTabsZeile[iZa] + 1; ZAzeile < this.gridSize; ZAzeile++)
                        {
                            foreach (int ZAzwei in this.mZeilenIndex[ZAzeile])
                            {
                                if (this.Zelle[ZAzwei].Vorgabe == 0)
                                {
                                    // With row-major indices the two other corners swap columns:
                                    // for a gridSize of 9, iZa = 10 (row 1, column 1) and ZAzwei =
                                    // 42 (row 4, column 6) give iNo = 10 + 6 - 1 = 15 (row 1,
                                    // column 6) and ZAdrei = 42 + 1 - 6 = 37 (row 4, column 1).
                                    iNo = iZa + ZAzwei % this.gridSize - iZa % this.gridSize;
                                    ZAdrei = ZAzwei + iZa % this.gridSize - ZAzwei % this.gridSize;

                                    // Same column: iNo equals iZa and no rectangle exists.
                                    if (iZa == iNo)
                                        continue;

                                    // All four corners must be non-given; a rectangle touching a
                                    // given is skipped.
                                    if (this.Zelle[iNo].Vorgabe == 0 && this.Zelle[ZAdrei].Vorgabe == 0)
                                    {
                                        // kein Farbblock mit zwei Ecken einer Zeile oder Spalte
                                        if (
                                            this.mTabsFarbB[iZa] != this.mTabsFarbB[iNo]
                                            && this.mTabsFarbB[iZa] != this.mTabsFarbB[ZAdrei]
                                            )
                                        {
                                            // Colour regions carry a digit rule too: swapping the
                                            // two digits keeps them only when the corners of a row
                                            // or of a column share one. Else the rectangle is no
                                            // deadly pattern and is skipped.
                                            continue;
                                        }
                                        // Zeile
                                        if (
                                            this.mTabsZeile[iZa] == this.mTabsZeile[iNo]
                                            &&
                                            this.mTabsZeile[ZAdrei] == this.mTabsZeile[ZAzwei]
                                            &&
                                            // Spalten
                                            this.mTabsSpalt[iZa] == this.mTabsSpalt[ZAdrei]
                                            &&
                                            this.mTabsSpalt[iNo] == this.mTabsSpalt[ZAzwei]
                                            &&
                                            // Block
                                            (
                                                (
                                                    this.mTabsBlock[iZa] == this.mTabsBlock[iNo] && this.mTabsBlock[ZAdrei] == this.mTabsBlock[ZAzwei]
                                                )

                                                ||
                                                (
                                                    this.mTabsBlock[iZa] == this.mTabsBlock[ZAdrei] && this.mTabsBlock[iNo] == this.mTabsBlock[ZAzwei]
                                                )
                                            )
                                            )
                                        {
                                            if (iArTypen >= 12)
                                            {
                                                if (this.Zelle[iNo].Wert > 0)
                                                {
                                                    if (this.Zelle[ZAdrei].Wert > 0)
                                                    {
                                                        if (this.Zelle[iNo].Wert == this.Zelle[ZAdrei].Wert)
                                                        {
                                                            // Counters and target are reset per rectangle, so
                                                            // the early return below reports only this
                                                            // rectangle's deletions.
                                                            iAnz_loeschungen = 0;
                                                            iLoeche_WertErg = 0;
                                                            iKONa = new int[0] { };

                                                            // Type I: iNo and ZAdrei hold the same solved digit
                                                            // b, one of iZa and ZAzwei is solved as a and the
                                                            // other is empty. If the empty one took a, both
                                                            // diagonals would hold a swappable pair, so a is
                                                            // removed from it; fIstKandidatLoeschbar also
                                                            // requires the cell to keep another candidate.
                                                            if (this.Zelle[iZa].Wert > 0
                                                                && this.Zelle[ZAzwei].Wert == 0
                                                                && this.Zelle[ZAzwei].fIstKandidatLoeschbar(this.Zelle[iZa].Wert)
                                                                )
                                                            {
                                                                iLoeche_WertErg = this.Zelle[iZa].Wert;
                                                                iKONa = new[] { ZAzwei };

                                                                // The solved source corner comes first and the
                                                                // target cell last. Assigning ZM_INDEX also wipes
                                                                // ZM_INFO, which is why ZM_INFO is set only after
                                                                // it.
                                                                this.ZM_INDEX = new[]{
                                                                                    iZa,
                                                                                    iNo,
                                                                                    ZAdrei,
                                                                                    ZAzwei
                                                                                };

                                                            }
                                                            else
                                                        if (this.Zelle[ZAzwei].Wert > 0
                                                                    && this.Zelle[iZa].Wert == 0
                                                                    && this.Zelle[iZa].fIstKandidatLoeschbar(this.Zelle[ZAzwei].Wert)
                                                                )
                                                            {
                                                                iLoeche_WertErg = this.Zelle[ZAzwei].Wert;
                                                                iKONa = new[] { iZa };

                                                                this.ZM_INDEX = new[]{
                                                                                    ZAzwei,
                                                                                    ZAdrei,
                                                                                    iNo,
                                                                                    iZa
                                                                                };
                                                            }

                                                            // Zero means neither corner qualified and nothing is
                                                            // recorded.
                                                            if (iLoeche_WertErg > 0)
                                                            {
                                                                this.mTechnik = 36;

                                                                this.ZM_INFO = "I  ";
                                                                // Appends the target cell, so the record holds the
                                                                // four corners and then the cell losing the
                                                                // candidate. ZM_ANZAHL keeps the 4 set by ZM_INDEX,
                                                                // because ZM_ERGAENZEN refreshes the count only when
                                                                // its first two arguments are both -1.
                                                                this.ZM_ERGAENZEN(iLoeche_WertErg, -1, iKONa[0]);

                                                                // The deletion fires the cell's change event and
                                                                // marks it with colour 1.
                                                                if (this.Zelle[iKONa[0]].fIstKandidatLoeschbar(iLoeche_WertErg))
                                                                {
                                                                    iAnz_loeschungen += this.Zelle[iKONa[0]].fLoeschKandidatInZelle(iLoeche_WertErg, true, true);
                                                                }

                                                                iAnz_gesamt += iAnz_loeschungen;
                                                                if (iAnz_loeschungen > 0)
                                                                {
                                                                    // With iMaxSchritt above 0 the search goes on unless
                                                                    // CCCs_SCHRITT_SPEICHERN(iMaxSchritt) returns true;
                                                                    // with 0 or less it returns at the first
                                                                    // elimination. Either return gives this step's
                                                                    // count, not iAnz_gesamt.
                                                                    if (iMaxSchritt > 0)
                                                                    {
                                                                        if (this.CCCs_SCHRITT_SPEICHERN(iMaxSchritt))
                                                                        {
                                                                            return iAnz_loeschungen;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        return iAnz_loeschungen;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (this.Zelle[ZAdrei].KandidatAnzahl == 2)
                                                    {
                                                        iAnz_loeschungen = 0;
                                                        iLoeche_WertErg = 0;
                                                        iKONa = new int[0] { };

                                                        // Case A: with iZa = 3 and iNo = 7 solved, the
                                                        // pattern would need ZAdrei = 7 and ZAzwei = 3. If
                                                        // ZAdrei holds {5,7} and ZAzwei holds {3,5}, one of
                                                        // them must be 5, so 5 is the digit to remove from
                                                        // cells tied to both.
                                                        if (this.Zelle[iZa].Wert > 0
                                                             && this.Zelle[ZAzwei].KandidatAnzahl == 2
                                                             && this.Zelle[ZAzwei].fIstKandidatInZelle(this.Zelle[iZa].Wert)
                                                             && !this.Zelle[ZAzwei].fIstKandidatInZelle(this.Zelle[iNo].Wert)
                                                             && this.Zelle[ZAdrei].fIstKandidatInZelle(this.Zelle[iNo].Wert)
                                                             && !this.Zelle[ZAdrei].fIstKandidatInZelle(this.Zelle[iZa].Wert)
                                                         )
                                                        {
                                                            oAnsicht.Kandidaten = this.Zelle[ZAdrei].Kandidaten & this.Zelle[ZAzwei].Kandidaten;

                                                            // Exactly one shared digit is required; with none or
                                                            // two, nothing is recorded.
                                                            if (oAnsicht.KandidatAnzahl == 1)
                                                            {
                                                                iLoeche_WertErg = oAnsicht.KandidatNr(1);


                                                                // The removal targets are whatever
                                                                // fINTERSECTION_ZELLEN_VON returns for the two
                                                                // bivalue corners.
                                                                iKONa = this.fINTERSECTION_ZELLEN_VON(new int[] {
                                                                                                                ZAdrei,
                                                                                                                ZAzwei
                                                                });

                                                                this.ZM_INDEX = new[]{
                                                                                    iZa,
                                                                                    iNo,
                                                                                    ZAdrei,
                                                                                    ZAzwei
                                                                                };

                                                            }
                                                        }
                                                        else
                                                        if (this.Zelle[ZAzwei].Wert > 0
                                                            && this.Zelle[iZa].KandidatAnzahl == 2
                                                            && this.Zelle[iZa].fIstKandidatInZelle(this.Zelle[ZAzwei].Wert)
                                                            && !this.Zelle[iZa].fIstKandidatInZelle(this.Zelle[iNo].Wert)
                                                            && this.Zelle[ZAdrei].fIstKandidatInZelle(this.Zelle[iNo].Wert)
                                                            && !this.Zelle[ZAdrei].fIstKandidatInZelle(this.Zelle[ZAzwei].Wert)
                                                        )
                                                        {
                                                            // Case B mirrors case A with ZAzwei as the solved
                                                            // corner and iZa as the bivalue partner of ZAdrei.
                                                            oAnsicht.Kandidaten = this.Zelle[ZAdrei].Kandidaten & this.Zelle[iZa].Kandidaten;
                                                            if (oAnsicht.KandidatAnzahl == 1)
                                                            {
                                                                iLoeche_WertErg = oAnsicht.KandidatNr(1);
                                                                iKONa = this.fINTERSECTION_ZELLEN_VON(new int[] { ZAdrei, iZa });
                                                                this.ZM_INDEX = new[]{
                                                                                    ZAzwei,
                                                                                    iNo,
                                                                                    iZa,
                                                                                    ZAdrei
                                                                                };
                                                            }
                                                        }

                                                        if (iLoeche_WertErg > 0)
                                                        {
                                                            this.mTechnik = 36;
                                                            this.ZM_INFO = "II ";
                                                            // Every returned cell goes to fLOESCHE_KANDIDAT and
                                                            // the counts it reports are summed.
                                                            foreach (int iLoeschZelle in iKONa)
                                                            {
                                                                iAnz_loeschungen += this.fLOESCHE_KANDIDAT(iLoeschZelle, iLoeche_WertErg);
                                                            }

                                                            iAnz_gesamt += iAnz_loeschungen;
                                                            if (iAnz_loeschungen > 0)
                                                            {
                                                                if (iMaxSchritt > 0)
                                                                {
                                                                    if (this.CCCs_SCHRITT_SPEICHERN(iMaxSchritt))
                                                                    {
                                                                        return iAnz_loeschungen;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    return iAnz_loeschungen;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }



                                            // Type III does not depend on iNo being solved; it
                                            // looks only at candidate masks.
                                            if (iArTypen == 3 || iArTypen > 12)
                                            {
                                                // Emptying ZM_INDEX first lets the Length test below
                                                // tell whether a pattern matched.
                                                this.ZM_INDEX = new int[0] { };
                                                iAnz_loeschungen = 0;

                                                if (this.Zelle[iNo].KandidatAnzahl == 2)
                                                {
                                                    // Case A: iNo, iZa and ZAdrei carry the same
                                                    // two-digit mask; the else branch takes iNo, ZAzwei
                                                    // and ZAdrei instead. Mask equality compares exact
                                                    // bit sets, so {2,8} matches only {2,8}.
                                                    if (this.Zelle[iNo].Kandidaten == this.Zelle[iZa].Kandidaten &&
                                                     this.Zelle[iNo].Kandidaten == this.Zelle[ZAdrei].Kandidaten)
                                                    {
                                                        // The fourth corner must hold exactly one of the
                                                        // pair's two digits, tested with exclusive or;
                                                        // holding both or neither leaves ZM_INDEX empty.
                                                        if (this.Zelle[ZAzwei].fIstKandidatInZelle(this.Zelle[iZa].KandidatNr(1))
                                                            ^
                                                            this.Zelle[ZAzwei].fIstKandidatInZelle(this.Zelle[iZa].KandidatNr(2)))
                                                        {
                                                            this.ZM_INDEX = new[]{
                                                                            iZa,
                                                                                  iNo,
                                                                                  ZAdrei,
                                                                                  ZAzwei
                                                        };
                                                        }
                                                    }
                                                    else if (this.Zelle[iNo].Kandidaten == this.Zelle[ZAzwei].Kandidaten &&
                                                             this.Zelle[iNo].Kandidaten == this.Zelle[ZAdrei].Kandidaten)
                                                    {
                                                        if (this.Zelle[iZa].fIstKandidatInZelle(this.Zelle[ZAzwei].KandidatNr(1))
                                                            ^
                                                            this.Zelle[iZa].fIstKandidatInZelle(this.Zelle[ZAzwei].KandidatNr(2)))
                                                        {
                                                            this.ZM_INDEX = new[]{
                                                                    ZAzwei,
                                                                                  iNo,
                                                                                  ZAdrei,
                                                                                  iZa
                                                                   };
                                                        }
                                                    }

                                                    // Length 4 only when one of the two orderings above
                                                    // matched.
                                                    if (this.ZM_INDEX.Length == 4)
                                                    {
                                                        this.mTechnik = 36;
                                                        this.ZM_INFO = "III";

                                                        // Both of iNo's digits are passed for the fourth
                                                        // corner, which is ZM_INDEX[3] in either ordering;
                                                        // the count adds what each call reports.
                                                        iAnz_loeschungen += this.fLOESCHE_KANDIDAT(this.ZM_INDEX[3], this.Zelle[iNo].KandidatNr(1));
                                                        iAnz_loeschungen += this.fLOESCHE_KANDIDAT(this.ZM_INDEX[3], this.Zelle[iNo].KandidatNr(2));

                                                        iAnz_gesamt += iAnz_loeschungen;
                                                        if (iAnz_loeschungen > 0)
                                                        {
                                                            if (iMaxSchritt > 0)
                                                            {
                                                                if (this.CCCs_SCHRITT_SPEICHERN(iMaxSchritt))
                                                                {
                                                                    return iAnz_loeschungen;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                return iAnz_loeschungen;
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

                // Returns the count of all rectangles that removed candidates, or 0 if none did.
                return iAnz_gesamt;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Hilfsfunktion: Zahl als Zeichen, ab 10 als Buchstabe
        /// </summary>
        /// <param name="iIntWert">Die Zahl</param>
        /// <returns>String mit Zahl oder Buchstabe</returns>
        private string Int_ToString(int iIntWert)
        {
            // Digits up to 9 print as numbers; larger values map to letters by adding 55 to reach
            // the ASCII code, so 10 gives 65, which is 'A', and 15 gives 'F'.
            if (iIntWert > 9)
                return Convert.ToChar(iIntWert + 55).ToString(); // ASCII = Differenz
            else
                return iIntWert.ToString();
        }

        /// <summary>TRIAL_U_ERROR</summary>
        public int TRIAL_U_ERROR()
        {
            int[] iST;
            int[] iKANs;
            int i;
            int iZa;

            // The previous name is kept so every return path below can put it back.
            string sNameVor = Name;

            // A temporary name marks the board as busy with trial and error; it is restored on
            // every exit.
            Name = "Crek";

            try
            {
                // Full board snapshot in the shared value-or-mask format; it is restored after
                // each try.
                iKANs = new int[cellCount];
                fSUD_MERKER(ref iKANs, true);

                // fPRIORITÄTEN_LISTE(0) picks the cell to guess in; -1 means none and the method
                // returns -1.
                iZa = fPRIORITÄTEN_LISTE(0);
                if (iZa != -1)
                {
                    // A solved cell yields an empty list, so no try is made.
                    iST = Zelle[iZa].fAlleKandidatenAusZelle();
                    for (i = 0; i < iST.Length; i++)
                    {
                        // mAbbruch is read before each try; by then the previous try has already
                        // been undone.
                        if (mAbbruch)
                        {
                            Name = sNameVor;
                            return -1;
                        }
                        Zelle[iZa].Wert = iST[i];
                        LOESCHE_UNMOEGL_KANDIDATEN(iZa);
                        // The search may look for up to three solutions; the guess is kept only
                        // when exactly one exists with it.
                        if (SUD_ITERATIV_LOESEN(3) == 1)
                        {
                            // The board is restored before recording, so of the search's work only
                            // the guessed cell, set below, stays.
                            fSUD_MERKER(ref iKANs, false);

                            mTechnik = (byte)LoesTechn.TrialError;
                            // ZM_INDEX resets the record; ZM_ERGAENZEN then stores the guessed
                            // digit as value with no candidate and appends the cell again, giving
                            // {iZa, iZa}.
                            ZM_INDEX = new[] { iZa };
                            ZM_ERGAENZEN(-1, iST[i], iZa);
                            Name = sNameVor;

                            // Colour 1 marks the guessed cell; the return value is its index.
                            Zelle[iZa].FCfarbe = 1;
                            Zelle[iZa].Wert = iST[i];
                            return iZa;
                        }
                        // No unique result: undo this guess and try the next digit.
                        fSUD_MERKER(ref iKANs, false);
                    }
                }
                Name = sNameVor;
                return -1;
            }
            finally
            {
                iKANs = null;
                iST = null;
            }
        }

        /// <summary>
        /// Übernimmt die Vorgaben aller Zellen und löscht danach die unmöglichen Kandidaten
        /// </summary>
        public void VORGABE_UEBERNEHMEN()
        {
            // All cells take their givens first; empty ones get all candidates back.
            for (short n = 0; n < cellCount; n++)
                Zelle[n].fVorgabeÜbernehmen();
            // Pruning runs in a second pass, because pruning while copying would be undone when a
            // later cell without a given resets its candidates to all.
            for (short n = 0; n < cellCount; n++)
                LOESCHE_UNMOEGL_KANDIDATEN(n);
        }

        /// <summary>
        /// Leert das Sudoku und sucht rekursiv neu, bis genau eine Lösung gefunden ist
        /// </summary>
        /// <returns>true, wenn eine eindeutige Lösung gefunden wurde</returns>
        public bool SUD_REKURSIV_NEU()
        {
            int iZa;

            // Sudoku leeren
            for (iZa = 0; iZa < cellCount; iZa++)
            {
                // Both the working value and the stored result are cleared.
                Zelle[iZa].Wert = 0;
                Zelle[iZa].Ergebnis = 0;
            }

            SETZE_BLOCK_MIT_KANDI(0);

            mAbbruch = false;
            // A limit of 1 stops at the first solution, so mAnzLoesg comes back as 0 or 1; 0 means
            // the search found none or ran out of its call budget.
            mAnzLoesg = SUD_ITERATIV_LOESEN(1);
            // Pending window messages are processed before mAbbruch is read.
            Application.DoEvents();

            if (mAbbruch)
            {
                // Sudoku leeren
                for (iZa = 0; iZa < cellCount; iZa++)
                {
                    Zelle[iZa].Wert = 0;
                    Zelle[iZa].Ergebnis = 0;
                }
                // Abort resets the flags and leaves the board empty.
                mAbbruch = false;
                mMitLoesung = false;
                mAnzLoesg = 0;
                return false;
            }
            else
            {
                // One solution marks the board as having a known solution; otherwise the whole
                // procedure starts again.
                if (mAnzLoesg == 1)
                {
                    mMitLoesung = true;
                }
                else
                {
                    //rekursiver Aufruf der Funktion
                    SUD_REKURSIV_NEU();
                }
                // The nested call sets mAnzLoesg itself, so this reads the last attempt's outcome,
                // including 0 after an abort there; each failed attempt adds one level of
                // recursion.
                return mAnzLoesg == 1;
            }
        }

        /// <summary>Speichert die Schritte in ZM</summary>
        /// <param name="iKandidat">Welche Zahl</param>
        /// <param name="iWert">Wert für Info</param>
        /// <param name="iLoeschIndex">Index bei gelöschten Kandidaten ansonsten -1</param>
        /// <param name="iDaten">Indizes, -1 wird übergangen</param>
        public void ZM_SPEICHERN(int iKandidat, int iWert, int iLoeschIndex, params int[] iDaten)
        {
            // The extra-candidate mask is emptied and then only iKandidat's bit is set, unlike
            // ZM_ERGAENZEN, which adds to the existing mask.
            mZMmehrKandi.Kandidaten = 0;

            if (iKandidat == -1)
                mZMmehrKandi.Kandidaten = 0;
            else
                mZMmehrKandi.fSetzKandidatInZelle(iKandidat);

            int i;
            int iZ = 0;
            // iAnz starts at 1 to leave room for iLoeschIndex, which is appended even when it is
            // -1; e.g. iDaten {4, -1, 7} and iLoeschIndex 12 give {4, 7, 12}.
            int iAnz = 1;


            chainCandidate = iKandidat;
            chainValue = iWert;

            // Anzahl überprüfen wieviel belegt sind -> für iAnz
            for (i = 0; i < iDaten.Length; i++)
            {
                if (iDaten[i] != -1) iAnz++;
            }

            chainIndices = new int[iAnz];

            // nur die belegten Werte übernehmen
            for (i = 0; i < iDaten.Length; i++)
            {
                if (iDaten[i] != -1) chainIndices[iZ++] = iDaten[i];
            }

            // After the copy loop iZ points at the last slot.
            chainIndices[iZ] = iLoeschIndex;

            // ZM_SPEICHERN leaves ZM_INFO untouched, unlike the ZM_INDEX setter.
            if (chainIndices != null) chainCount = chainIndices.Length; else chainCount = 0;
        }

        /// <summary>ZM_INDEX</summary>
        public int[] ZM_INDEX
        {
            get => chainIndices;
            set
            {
                // Assigning a new index list starts a new record: info text, candidate, value and
                // extra-candidate mask are cleared, so callers set those afterwards.
                ZM_INFO = string.Empty;

                chainIndices = value;
                chainCandidate = -1;
                chainValue = -1;
                // A null list gives a count of 0.
                if (chainIndices != null)
                    chainCount = chainIndices.Length;
                else
                    chainCount = 0;
                mZMmehrKandi.Kandidaten = 0;
            }
        }

        /// <summary>ZM_INDEX_LETZTER</summary>
        /// <returns>letzter Index oder -1</returns>
        public int ZM_INDEX_LETZTER
        {
            get
            {
                // An empty list gives -1.
                if (chainIndices.Length > 0)
                    return chainIndices[chainIndices.Length - 1];
                else
                    return -1;
            }
        }


        /// <summary>ZM_KANDIDAT </summary>
        public int ZM_KANDIDAT { get => chainCandidate; set => chainCandidate = value; }

        /// <summary>ZM_WERT</summary>
        public int ZM_WERT { get => chainValue; set => chainValue = value; }

        /// <summary>Anzahl der Einträge in ZM</summary>
        public int ZM_ANZAHL { get => chainCount; set => chainCount = value; }

        /// <summary>ZM_MEHR_KANDIDATEN</summary>
        public int ZM_MEHR_KANDIDATEN { get => mZMmehrKandi.Kandidaten; set => mZMmehrKandi.Kandidaten = value; }

        /// <summary>ZM_ERGAENZEN</summary>
        /// <param name="iKandidat"></param>
        /// <param name="iWert"></param>
        /// <param name="iNeuerLöschIndex"></param>
        /// <remarks>Ergänzt den Array ZM</remarks>
        public void ZM_ERGAENZEN(int iKandidat, int iWert, int iNeuerLöschIndex)
        {
            int i = 0;

            // The index array grows by one: old entries are copied into a new array that replaces
            // the previous one.
            int[] xzwiNeu = chainIndices;
            chainIndices = new int[xzwiNeu.Length + 1];

            for (i = 0; i < chainIndices.Length - 1; i++)
            {
                chainIndices[i] = xzwiNeu[i];
            }

            // After the loop i equals the old length, the new last slot.
            chainIndices[i] = iNeuerLöschIndex;

            chainCandidate = iKandidat;
            chainValue = iWert;

            // Only when both arguments are -1 is the count refreshed; otherwise ZM_ANZAHL keeps
            // its earlier value while the array grows.
            if (iKandidat == -1 && iWert == -1) chainCount = chainIndices.Length;

            // A real candidate is OR-ed into the extra-candidate mask without clearing it, so
            // repeated calls collect several digits; -1 clears the mask.
            if (iKandidat == -1)
                mZMmehrKandi.Kandidaten = 0;
            else
                mZMmehrKandi.fSetzKandidatInZelle(iKandidat);


        }

        /// <summary>ZM_INFO</summary>
        /// <remarks>Info zur Technik des letzten Schritts</remarks>
        public string ZM_INFO { get => sInfo; set => sInfo = value; }

        /// <summary>Prüft das Ergebnis</summary>
        /// <returns>0 = gelöst, 1000 = unvollständig oder falsch, 5000 = Ziffer doppelt</returns>
        public int SUD_ERGEBNIS_TESTEN()
        {
            // Duplicates are checked first because sums alone would accept a row with two 5s in
            // place of a 4 and a 6.
            if (SUD_DOPPLER_TESTEN())
            {
                return 5000;
            }
            else
            {
                // Index i selects the i-th row, column, block and colour region at once, so one
                // pass over gridSize indices covers all four kinds of unit.
                for (int i = 0; i < gridSize; i++)
                {
                    int j;
                    int iWert;
                    int iSummeZe;
                    int iSummeSp;
                    int iSummeBl;
                    int iSummeFb;

                    iSummeZe = 0;
                    iSummeSp = 0;
                    iSummeBl = 0;
                    iSummeFb = 0;

                    for (j = 0; j < gridSize; j++)
                    {
                        // Any empty cell makes the result 1000 at once, whichever unit it is found
                        // in.
                        iWert = Zelle[mZeilenIndex[i][j]].Wert;
                        if (iWert == 0) return 1000;
                        iSummeZe += iWert;

                        iWert = Zelle[mSpaltenIndex[i][j]].Wert;
                        if (iWert == 0) return 1000;
                        iSummeSp += iWert;

                        iWert = Zelle[mBlockIndex[i][j]].Wert;
                        if (iWert == 0) return 1000;
                        iSummeBl += iWert;

                        iWert = Zelle[mFarbBlIndex[i][j]].Wert;
                        if (iWert == 0) return 1000;
                        iSummeFb += iWert;
                    }

                    // Each unit's digits must add up to digitSum; one mismatch gives 1000.
                    if (iSummeZe != digitSum) return 1000;
                    if (iSummeSp != digitSum) return 1000;
                    if (iSummeBl != digitSum) return 1000;
                    if (iSummeFb != digitSum) return 1000;
                }
                return 0;
            }
        }

        /// <summary>Test Zifferndoppelung</summary>
        public bool SUD_DOPPLER_TESTEN()
        {
            int i;
            bool bDOPPEL;

            bDOPPEL = false;

            // Colour 17 marks duplicates; only earlier 17 marks are cleared, other colours stay.
            for (i = 0; i < cellCount; i++)
            {
                // alte Markierung zurücksetzen
                if (Zelle[i].FCfarbe == 17)
                    Zelle[i].FCfarbe = 0;
            }

            for (i = 0; i < cellCount; i++)
            {
                if (Zelle[i].Wert != 0)
                {
                    foreach (int j in mGZellenIndex[i])
                    {
                        if (i != j)
                        {
                            // A conflict is a peer holding the same value, or a peer whose single
                            // remaining candidate equals that value.
                            if (Zelle[i].Wert == Zelle[j].Wert ||
                               (Zelle[j].KandidatAnzahl == 1 && Zelle[i].Wert == Zelle[j].KandidatNr(1)))
                            {
                                bDOPPEL = true;
                                Zelle[i].FCfarbe = 17;
                                Zelle[j].FCfarbe = 17;

                                if (Zelle[j].Wert != 0)
                                {
                                    // When the conflicting peer is itself solved, its own peers
                                    // clashing with it are marked as well, so the clash shows
                                    // around both cells.
                                    foreach (int k in mGZellenIndex[j])
                                    {
                                        if (i != k && j != k)
                                        {
                                            if (Zelle[j].Wert == Zelle[k].Wert ||
                                                   (Zelle[k].KandidatAnzahl == 1 && Zelle[j].Wert == Zelle[k].KandidatNr(1)))
                                            {
                                                Zelle[k].FCfarbe = 17;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The test follows the full peer loop, so all conflicts of the first
                    // conflicting cell are marked before returning; later cells are not examined.
                    if (bDOPPEL)
                        return true;

                }
            }
            return false; // keine doppelt gefunden
        }

        /// <summary>Iteriert lösen</summary>
        /// <returns>Anzahl der gefundenen Lösungen</returns>
        public short SUD_ITERATIV_LOESEN(short iGesamtAnzahl)
        {
            // Counters are reset here rather than in the recursive method, which reads them across
            // all levels; the search stops once mAnzLoesg reaches iGesamtAnzahl.
            mAnzLoesg = 0;
            mAnzRekursion = 0;
            sDebug = string.Empty;
            fSUD___ITERATIV(iGesamtAnzahl);
            return mAnzLoesg;
        }

        /// <summary>Iteriert rekursive </summary>
        /// <param name="iGesamtAnzahl"></param>
        private void fSUD___ITERATIV(short iGesamtAnzahl)
        {
            try
            {
                int i;
                int j;
                int iMinZelle;

                // Snapshot encoding: for a gridSize of 9, value 5 is saved as 5 << 9 = 2560 and
                // restored as 2560 >> 9 = 5, while a candidate mask below 512 shifts to 0, marking
                // an empty cell whose mask is then put back.
                int[] iLoPu = new int[cellCount];
                int[] iKANs;

                iMinZelle = -1; // Zelle mit minimaler Kandidatenanzahl

                j = 0;  // Anzahl ausgefüllter Zellen

                // Enough solutions already: stop at once.
                if (mAnzLoesg >= iGesamtAnzahl)
                    return;

                // The call counter is shared by all levels and is lowered only in the catch block.
                mAnzRekursion = mAnzRekursion + 1;

                // Call budget: past 999 calls when fewer than three solutions are wanted and none
                // is found, past 15555 while fewer than three are found, or past 666555 with none
                // found, the call gives up; later calls in this run stop here too while the same
                // condition holds.
                if ((mAnzRekursion > 999 && iGesamtAnzahl < 3 && mAnzLoesg == 0) ||
                   (mAnzRekursion > 15555 && mAnzLoesg < 3) ||
                   (mAnzRekursion > 666555 && mAnzLoesg == 0))
                {
                    Application.DoEvents();

                    iKANs = null;
                    iLoPu = null;
                    return;
                }

                //  Suche Zelle mit minimaler Kandidatenzahl 
                short iMinAnzahl = gridSize;

                // One scan places naked singles, finds the empty cell with fewest candidates and
                // counts filled cells in j.
                for (i = 0; i < cellCount; i++)
                {
                    int iWert = Zelle[i].Wert;
                    if (iWert == 0)
                    {
                        // This cell's snapshot is taken before any placement, so a restore from
                        // iLoPu also undoes the singles placed during this scan.
                        iLoPu[i] = Zelle[i].Kandidaten;

                        switch (Zelle[i].KandidatAnzahl)
                        {
                            // A single candidate is placed at once unless WERT_IN_ZSBD reports it
                            // for this cell, which ends the branch as a contradiction.
                            case 1:

                                // Zelle mit genau einem Kandidaten, Ziffer nicht doppelt
                                if (!WERT_IN_ZSBD(i, Zelle[i].KandidatNr(1)))
                                {
                                    // Zelle mit dieser Ziffer setzen
                                    Zelle[i].Wert = Zelle[i].KandidatNr(1);

                                    // Kandidaten bei betroffenen Zellen löschen
                                    LOESCHE_UNMOEGL_KANDIDATEN(i);

                                    j++;
                                }
                                else
                                {
                                    // 1 Kandidat aber eine Ziffer doppelt gefunden 
                                    // -> Widerspruch

                                    iKANs = null;
                                    iLoPu = null;
                                    return;
                                }

                                break;
                            // A cell with no candidates sets the minimum to 0, gives an empty list
                            // below and so ends the branch without a solution; the strict test
                            // means a cell with gridSize candidates is never chosen.
                            default:

                                if (iMinAnzahl > 1)
                                {
                                    int iAnzKandi = Zelle[i].KandidatAnzahl;
                                    if (iMinAnzahl > iAnzKandi)
                                    {
                                        iMinAnzahl = (short)iAnzKandi;
                                        iMinZelle = i;
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Wert merken
                        iLoPu[i] = iWert << gridSize;
                        j++;
                    }
                }

                // Branching on the fewest candidates keeps the tree small; with no such cell the
                // method goes straight to the final check.
                if (iMinZelle > -1)
                {
                    // Nehme alle Kandidaten der Zelle mit minimaler Kandidatenzahl 
                    iKANs = Zelle[iMinZelle].fAlleKandidatenAusZelle();

                    // Versuche alle Kandidaten durchzurechnen
                    for (short i_Kan = 0; i_Kan < iKANs.Length; i_Kan++)
                    {
                        // Test Ziffer in der Zsbd
                        if (WERT_IN_ZSBD(iMinZelle, iKANs[i_Kan]))
                        {
                            // A digit reported by WERT_IN_ZSBD for this cell is not tried.
                            continue;
                        }

                        // j grows once per try, not once per cell.
                        Zelle[iMinZelle].Wert = iKANs[i_Kan];

                        LOESCHE_UNMOEGL_KANDIDATEN(iMinZelle);
                        j++;

                        //  Rekursiver Aufruf
                        fSUD___ITERATIV(iGesamtAnzahl);
                        // Enough solutions: return without restoring, so the board keeps the last
                        // solution's values.
                        if (mAnzLoesg >= iGesamtAnzahl)
                        {
                            iKANs = null;
                            iLoPu = null;
                            return;
                        }

                        //  Kandidaten wieder herstellen
                        for (short n = 0; n < cellCount; n++)
                        {
                            // Undo this try: setting Wert to 0 resets candidates to all, then the
                            // saved mask replaces them; solved cells get their saved value back.
                            Zelle[n].Wert = iLoPu[n] >> gridSize;
                            if (Zelle[n].Wert == 0) Zelle[n].Kandidaten = iLoPu[n];

                        }
                    }
                }

                // SUD_ERGEBNIS_TESTEN returns 1000 for any empty cell, so only a board passing all
                // its tests is counted and copied into Ergebnis.
                if (j >= cellCount && SUD_ERGEBNIS_TESTEN() == 0)
                {
                    // Lösung gefunden, speichere ab
                    mAnzLoesg++;
                    for (int x = 0; x < cellCount; x++)
                    {
                        Zelle[x].Ergebnis = Zelle[x].Wert;
                    }
                }
            }
            catch
            {
                // An exception at this level is swallowed and the call counter lowered by one, so
                // the caller goes on with its next candidate.
                mAnzRekursion--;
            }
            finally { }
        }

        /// <summary>fALL_IX_WEISS </summary>
        public void fALL_IX_WEISS()
        {
            // Clears both colour marks on every cell, including the duplicate mark 17 and colour
            // 1.
            for (int i = 0; i < cellCount; i++)
            {
                Zelle[i].FCfarbe = 0;
                Zelle[i].UCfarbe = string.Empty;
            }
        }

        /// <summary>fSUD_MERKER speichere (bSichern TRUE) oder lade (bSichern FALSE) alle Werte und Kandidaten</summary>
        public void fSUD_MERKER(ref int[] iZwiSpei, bool bSichern)
        {
            // iZwiSpei must hold at least cellCount entries; it uses the same value-or-mask
            // encoding as the backtracking search.
            if (bSichern)
            {
                for (int i = 0; i < cellCount; i++)
                {
                    int Wert = Zelle[i].Wert;
                    if (Wert == 0)
                        iZwiSpei[i] = Zelle[i].Kandidaten;
                    else
                        iZwiSpei[i] = Wert << gridSize;
                }
            }
            else
            {
                for (int i = 0; i < cellCount; i++)
                {
                    // Setting Wert fires the change event; a 0 resets candidates to all, and the
                    // saved mask then replaces them.
                    Zelle[i].Wert = iZwiSpei[i] >> gridSize;
                    if (Zelle[i].Wert == 0) Zelle[i].Kandidaten = iZwiSpei[i];
                }
            }
        }


        #endregion
    }
}
