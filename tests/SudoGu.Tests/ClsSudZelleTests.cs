/*
 * Unit tests of ClsSudZelle's candidate mask, where bit d-1 stands for digit d, so 511 means all
 * nine. They check that setting Wert clears or restores the mask, how deletion counts and guards
 * the last candidate, the list helpers, and when GeAEndert fires.
 */
using Xunit;
using ZendaRix;

namespace SudoGu.Tests
{
  public class ClsSudZelleTests
  {
    [Fact]
    public void WertClearsCandidatesAndZeroRestoresAllNine()
    {
      var zelle = new ClsSudZelle();
      zelle.Wert = 4;
      Assert.Equal(0, zelle.Kandidaten);
      Assert.Equal(0, zelle.KandidatAnzahl);
      Assert.Empty(zelle.fAlleKandidatenAusZelle());
      zelle.Wert = 0;
      Assert.Equal(511, zelle.Kandidaten);
      Assert.Equal(9, zelle.KandidatAnzahl);
    }

    [Fact]
    public void DeletionNeverRemovesTheLastCandidateAndCountsOnlyRemovals()
    {
      // Bits 2 and 6 give the candidates 3 and 7.
      var zelle = new ClsSudZelle { Kandidaten = (1 << 2) | (1 << 6) };
      Assert.Equal(0, zelle.fLoeschKandidatInZelle(5, false, false)); // not a candidate
      // A removal made with the third argument true leaves FCfarbe at 1.
      Assert.Equal(1, zelle.fLoeschKandidatInZelle(3, false, true));
      Assert.Equal(1, zelle.FCfarbe);
      // With 7 as the only candidate left, the deletion returns 0 and keeps it, and
      // fIstKandidatLoeschbar reports false for it.
      Assert.Equal(0, zelle.fLoeschKandidatInZelle(7, false, false)); // last one stays
      Assert.True(zelle.fIstKandidatInZelle(7));
      Assert.False(zelle.fIstKandidatLoeschbar(7));
    }

    [Fact]
    public void CandidateListsOnAMask()
    {
      var zelle = new ClsSudZelle { Kandidaten = (1 << 1) | (1 << 4) | (1 << 8) }; // {2,5,9}
      Assert.Equal(new[] { 2, 5, 9 }, zelle.fAlleKandidatenAusZelle());
      // KandidatNr counts from 1 in ascending digit order and gives 0 past the last candidate.
      Assert.Equal(2, zelle.KandidatNr(1));
      Assert.Equal(5, zelle.KandidatNr(2));
      Assert.Equal(9, zelle.KandidatNr(3));
      Assert.Equal(0, zelle.KandidatNr(4));
      Assert.Equal(2, zelle.fErsterKandidatenAusZelle());
      Assert.Equal(9, zelle.fLetzterKandidatenAusZelle());
    }

    [Fact]
    public void GeAEndertFiresOnWertAndOnDeletionOnlyWhenAsked()
    {
      var zelle = new ClsSudZelle();
      int events = 0;
      zelle.GeAEndert += (s, e) => events++;
      zelle.Wert = 3;
      Assert.Equal(1, events);
      zelle.Wert = 0;
      Assert.Equal(2, events);
      // Both settings of Wert raised the event; deleting 1 with the second argument false stays
      // silent, while deleting 2 with it true raises the event once.
      zelle.fLoeschKandidatInZelle(1, false, false);
      Assert.Equal(2, events);
      zelle.fLoeschKandidatInZelle(2, true, false);
      Assert.Equal(3, events);
    }
  }
}
