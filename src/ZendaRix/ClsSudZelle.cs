using System;

namespace ZendaRix
{
    /// <summary>
    /// Die Zelle
    /// </summary>
    public class ClsSudZelle
    {
        private string mName;
        private string mUCfarbe;
        private byte mFCfarbe;
        private byte mZeilenFaktor;
        private byte mSpaltenFaktor;
        private byte mMaxKandidaten;
        private int mAlleKandidaten;
        private int mKandidaten;
        private int mIndex;
        private byte mErgebnis;
        private byte mVorgabe;
        private byte mWert;
        private bool mAutoLoeschen;

        /// <summary>
        /// Ereignis, wenn Wert oder Kandidaten geändert werden
        /// </summary>
        public event EventHandler GeAEndert;

        /// <summary>
        /// Konstruktor der Zelle
        /// </summary>
        public ClsSudZelle()
        {
            // Row and column factors of a 3x3 block grid; mMaxKandidaten is their product and bounds every
            // candidate loop, so digits run 1..9 and use bits 0..8.
            mZeilenFaktor = 3;
            mSpaltenFaktor = 3;
            mMaxKandidaten = 9; // mZeilenFaktor * mSpaltenFaktor;

            mWert = 0;
            mErgebnis = 0;
            mVorgabe = 0;
            // 1 + 2 + 4 + 8 + 16 + 32 + 64 + 128 + 256
            mAlleKandidaten = 511;
            // A fresh cell starts empty with all nine candidates set (511 = bits 0..8).
            mKandidaten = mAlleKandidaten;

            mAutoLoeschen = false;
            mUCfarbe = string.Empty;

            mFCfarbe = 0;
        }

        /// <summary>
        /// Name der Zelle
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }

            set
            {
                mName = value;
            }
        }

        /// <summary>
        /// Index der Zelle im Sudoku
        /// </summary>
        public int Index
        {
            get
            {
                return mIndex;
            }

            set
            {
                mIndex = value;
            }
        }

        /// <summary>
        /// Wieviel Zeilen hat ein Sudoku (Z) (3 für 3x3 durch 3 teilbar)
        /// </summary>
        public byte ZeilenFaktor
        {
            get
            {
                return mZeilenFaktor;
            }
        }

        /// <summary>
        /// Wieviel Spalten hat ein Sudoku (S) (3 für 3x3 durch 3 teilbar)
        /// </summary>
        public byte SpaltenFaktor
        {
            get
            {
                return mSpaltenFaktor;
            }
        }

        /// <summary>
        /// Das Ergebnis setzten
        /// </summary>
        public int Ergebnis
        {
            get
            {
                return mErgebnis;
            }

            set
            {
                mErgebnis = (byte)value;
            }
        }

        /// <summary>
        /// Die Vorgabe als Satz setzten
        /// </summary>
        public int Vorgabe
        {
            get
            {
                return mVorgabe;
            }

            set
            {
                mVorgabe = (byte)value;
            }
        }

        /// <summary>
        /// Farbe für drunter ( keine ist ""->default Schwarz)
        /// </summary>
        public string UCfarbe
        {
            get
            {
                return mUCfarbe;
            }

            set
            {
                mUCfarbe = value;
            }
        }

        /// <summary>
        /// Farbe für den Wert (kein Wert ist 0->default Schwarz)
        /// </summary>
        public byte FCfarbe
        {
            get
            {
                return mFCfarbe;
            }

            set
            {
                mFCfarbe = value;
            }
        }

        /// <summary>
        /// Kandidaten an; löst Ereignis wer geändert aus (wenn angeschlossen)
        /// </summary>
        public int Kandidaten
        {
            get
            {
                return mKandidaten;
            }

            set
            {
                // The mask is stored as given, with no check against mMaxKandidaten, so bits above 8 survive
                // here but are ignored by the counting loops.
                mKandidaten = value;

                // Any non-empty candidate mask clears the value, so a cell never holds both a
                // value and candidates; a zero mask leaves the value untouched.
                if (value > 0)
                {
                    mWert = 0;
                }

                // The change event fires here only while mAutoLoeschen is set, which
                // fLoeschKandidatInZelle switches on for the length of one deletion.
                if (mAutoLoeschen)
                {
                    this.ZeigEventGeAEndert();
                }
            }
        }

        /// <summary>
        /// Der Wert der Zelle setzten; löst Ereignis wer geändert aus (wenn angeschlossen)
        /// </summary>
        public int Wert
        {
            get
            {
                return mWert;
            }

            set
            {
                // The value is cut to a byte; values above 255 wrap.
                mWert = (byte)value;

                // Setting the value also rewrites the mask: 0 restores all candidates, anything
                // else clears them. Unlike Kandidaten, this always raises the event.
                if (value == 0)
                {
                    mKandidaten = mAlleKandidaten;
                }
                else
                {
                    mKandidaten = 0;
                }

                this.ZeigEventGeAEndert();
            }
        }

        /// <summary>
        /// Der iIndex-te Kandidat der Zelle (ab 1); 0 wenn nicht vorhanden
        /// </summary>
        public int KandidatNr(int iIndex)
        {
            // iIndex counts from 1 among the present candidates. For mask 0b100010010 (candidates
            // 2, 5, 9), KandidatNr(2) returns 5; 0 or an index past the count returns 0.
            short i = 0;

            short s;
            for (s = 1; s <= this.mMaxKandidaten; s++)
            {
                if (this.fIstKandidatInZelle(s))
                {
                    i++;

                    if (iIndex == i)
                    {
                        return s;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Wieviel Kandidaten hat eine Zelle
        /// </summary>
        public int KandidatAnzahl
        {
            get
            {
                short i = 0;

                short s;
                // Counts set bits 0..8 only. A filled cell has mask 0 and so counts 0.
                for (s = 0; s < mMaxKandidaten; s++)
                {
                    if ((mKandidaten & (1 << s)) != 0)
                    {
                        i++;
                    }
                }

                return i;
            }
        }

        /// <summary>
        /// Die Kandidaten als Liste
        /// </summary>
        public int[] fAlleKandidatenAusZelle()
        {
            int[] nErgebnis;

            short s;
            short i;

            nErgebnis = new int[0];
            // A filled cell returns an empty array even if its mask has been set by hand.
            if (mWert == 0)
            {
                i = 0;
                nErgebnis = new int[KandidatAnzahl];
                for (s = 0; s < mMaxKandidaten; s++)
                {
                    if ((mKandidaten & (1 << s)) != 0)
                    {
                        nErgebnis[i++] = s + 1;
                    }
                }
            }

            return nErgebnis;
        }

        /// <summary>
        /// Kandidaten in der Zelle löschen
        /// </summary>
        /// <param name="iKandidatenNr">Welchen Kandidaten</param>
        /// <param name="bMitKandiEvent">löst wenn angeschlossen das Ereigniss aus</param>
        /// <param name="bMitFarbe">bei true wird die Zelle mit Farbe 1 markiert</param>
        /// <returns>1= Erfolgreich Kandidat gelöscht</returns>
        public int fLoeschKandidatInZelle(int iKandidatenNr, bool bMitKandiEvent, bool bMitFarbe)
        {
            int iZahl = 0;

            var bAL = this.mAutoLoeschen;

            // The last candidate is never removed, so a cell cannot be left with mask 0 and no
            // value. The return value is 1 on deletion and 0 otherwise, so callers can add it up.
            if (mWert == 0 && this.fIstKandidatInZelle(iKandidatenNr) && this.KandidatAnzahl > 1)
            {
                // Lets the Kandidaten setter raise the event only if the caller asked for it. The
                // previous flag is restored afterwards.
                this.mAutoLoeschen = bMitKandiEvent;

                iZahl += 1;
                if (bMitFarbe)
                {
                    FCfarbe = 1;
                }

                // Goes through the property, not the field, so the event rule applies; the value
                // stays 0 because at least one candidate remains.
                Kandidaten = mKandidaten & ~(1 << (iKandidatenNr - 1));

                this.mAutoLoeschen = bAL;
            }

            return iZahl;
        }

        /// <summary>
        /// Kandidaten setzten
        /// </summary>
        /// <remarks>setzt den Wert auf 0 !!!</remarks>
        public void fSetzKandidatInZelle(int iKandidatenNr)
        {
            // Adds the bit without raising the event and clears the value, so the cell becomes an
            // open cell even if it held a value.
            mKandidaten = mKandidaten | (1 << (iKandidatenNr - 1));
            mWert = 0;
        }

        /// <summary>
        /// Ist der Kandidat in der Zelle
        /// </summary>
        /// <remarks>Setzt den Wert nicht auf 0 !!!</remarks>
        public bool fIstKandidatInZelle(int iKandidatenNr)
        {
            // iKandidatenNr is 1-based: digit d is bit d-1. A 0 argument shifts by -1, which C#
            // masks to shift 31.
            return (mKandidaten & (1 << (iKandidatenNr - 1))) != 0;
        }

        /// <summary>
        /// ist der Kandidat von iKandidatenNr aus der Liste löschbar
        /// </summary>
        public bool fIstKandidatLoeschbar(int iKandidatenNr)
        {
            return this.KandidatAnzahl > 1 && this.fIstKandidatInZelle(iKandidatenNr);
        }

        /// <summary>
        /// die erste Zahl der Liste der Kandidaten
        /// </summary>
        public int fErsterKandidatenAusZelle()
        {
            short s;
            if (mWert == 0)
            {
                // The loop runs to s == mMaxKandidaten (bit 9). That bit is never set by this class, so only
                // bits 0..8 give a result.
                for (s = 0; s <= this.mMaxKandidaten; s++)
                {
                    if ((mKandidaten & (1 << s)) != 0)
                    {
                        return s + 1;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// die letzte Zahl der Liste der Kandidaten
        /// </summary>
        public int fLetzterKandidatenAusZelle()
        {
            short s;
            if (mWert == 0)
            {
                for (s = (short)(mMaxKandidaten - 1); s >= 0; s--)
                {
                    if ((mKandidaten & (1 << s)) != 0)
                    {
                        return s + 1;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Die Vorgabe (Static) aus der Auswahllitste zu uebernehmen entspricht Wert = Vorgabe
        /// </summary>
        public void fVorgabeÜbernehmen()
        {
            // Fields are written directly, so no event fires. A cell with a preset keeps its old
            // mask; callers clear candidates through LOESCHE_UNMOEGL_KANDIDATEN.
            mWert = mVorgabe;

            // ohne Vorgabe sind wieder alle Kandidaten möglich
            if (mVorgabe == 0)
            {
                mKandidaten = mAlleKandidaten;
            }
        }

        /// <summary>
        /// Löst das Ereigniss gebildet auch bei private aus
        /// </summary>
        public void ZeigEventGeAEndert()
        {
            // The handler is called with this cell as sender and empty event arguments.
            if (GeAEndert != null)
            {
                GeAEndert(this, new EventArgs());
            }

        }
    }
}
