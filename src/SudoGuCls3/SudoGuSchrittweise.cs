using System.Collections;
using System.Collections.Generic;
using MitaRex;

namespace SudoGuCls3
{
  /// <summary>
  /// Schrittweise: keeps a copy of the board for every step, step 0 being the start state,
  /// so steps can be taken back, done again and reset.
  /// </summary>
  public class SudoGuSchrittweise
  {
    private List<SudokuBoard> mSchritte = new List<SudokuBoard>();
    private int mSchrittNr;

    public SudoGuSchrittweise(SudokuBoard StartBoard)
    {
      mSchritte.Add(fKOPIE(StartBoard));
      mSchrittNr = 0;
    }

    public int SchrittNr { get { return mSchrittNr; } }
    public int SchrittMax { get { return mSchritte.Count - 1; } }
    public bool bKeinSchrittMehrDa { get { return mSchrittNr >= SchrittMax; } }

    public SudokuBoard SCHRITT(int iSchrittNr)
    {
      return mSchritte[iSchrittNr];
    }

    /// <summary>Drops the steps after the current one and appends a copy of the board.</summary>
    public void SchrittHinzufuegen(SudokuBoard board)
    {
      mSchritte.RemoveRange(mSchrittNr + 1, mSchritte.Count - mSchrittNr - 1);
      mSchritte.Add(fKOPIE(board));
      mSchrittNr = SchrittMax;
    }

    public void SchrittLevelSetzen(int iLevel)
    {
      mSchritte[0].Level = iLevel;
    }

    public void SchrittNull(ref SudokuBoard board)
    {
      mSchrittNr = 0;
      fZURUECK_IN(mSchritte[0], board);
    }

    /// <returns>true, wenn der wiederhergestellte Stand fehlerhaft ist</returns>
    public bool SchrittVorwaerts(ref SudokuBoard board)
    {
      if (mSchrittNr < SchrittMax) mSchrittNr++;
      return fZURUECK_IN(mSchritte[mSchrittNr], board);
    }

    /// <returns>true, wenn der wiederhergestellte Stand fehlerhaft ist</returns>
    public bool SchrittRueckwaerts(ref SudokuBoard board)
    {
      if (mSchrittNr > 0) mSchrittNr--;
      return fZURUECK_IN(mSchritte[mSchrittNr], board);
    }

    /// <summary>Technique number -> how often it was used in steps 1..SchrittNr.</summary>
    public SortedList TECHNIK_LISTE()
    {
      SortedList SL = new SortedList();
      for (int i = 1; i <= mSchrittNr; i++)
      {
        int iTechnik = mSchritte[i].Technik;
        SL[iTechnik] = SL.ContainsKey(iTechnik) ? (int)SL[iTechnik] + 1 : 1;
      }
      return SL;
    }

    public override string ToString()
    {
      return string.Format("Schritt {0} / {1}", mSchrittNr, SchrittMax);
    }

    private static SudokuBoard fKOPIE(SudokuBoard Quelle)
    {
      SudokuBoard Kopie = new SudokuBoard("Schritt", Quelle.BoxRows, Quelle.BoxCols, Quelle.SudokuTyp);
      fUEBERTRAGEN(Quelle, Kopie);
      return Kopie;
    }

    /// <summary>Copies a stored step into the live board, whose cells keep their handlers.</summary>
    private static bool fZURUECK_IN(SudokuBoard Schritt, SudokuBoard board)
    {
      fUEBERTRAGEN(Schritt, board);
      return board.SUD_DOPPLER_TESTEN();
    }

    private static void fUEBERTRAGEN(SudokuBoard Quelle, SudokuBoard Ziel)
    {
      for (int ix = 0; ix < Quelle.Zelle.Length; ix++)
      {
        Ziel.Zelle[ix].Wert = Quelle.Zelle[ix].Wert;
        Ziel.Zelle[ix].Kandidaten = Quelle.Zelle[ix].Kandidaten;
        Ziel.Zelle[ix].Ergebnis = Quelle.Zelle[ix].Ergebnis;
        Ziel.Zelle[ix].Vorgabe = Quelle.Zelle[ix].Vorgabe;
        Ziel.Zelle[ix].UCfarbe = Quelle.Zelle[ix].UCfarbe;
        Ziel.Zelle[ix].FCfarbe = Quelle.Zelle[ix].FCfarbe;
      }
      Ziel.Technik = Quelle.Technik;
      Ziel.Level = Quelle.Level;
      Ziel.ZM_INDEX = (int[])Quelle.ZM_INDEX?.Clone();
      Ziel.ZM_WERT = Quelle.ZM_WERT;
      Ziel.ZM_KANDIDAT = Quelle.ZM_KANDIDAT;
      Ziel.ZM_ANZAHL = Quelle.ZM_ANZAHL;
      Ziel.ZM_MEHR_KANDIDATEN = Quelle.ZM_MEHR_KANDIDATEN;
      Ziel.ZM_INFO = Quelle.ZM_INFO;
    }
  }
}
