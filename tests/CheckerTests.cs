/*
 * Checks the two promotion gates under the default settings. One is qualification by tier,
 * including the negative-threshold rule that admits only troops without upgrades. The other is the
 * companion limit, which holds only when the option is on and the clan is full.
 */
using DistinguishedService.Checkers;
using DistinguishedService.MCM;
using TaleWorlds.CampaignSystem;
using Xunit;

namespace DistinguishedService.Tests
{
    public class CheckerTests : GameTest
    {
        [Fact]
        public void SoldierQualifiesByTierOrWithNegativeThresholdByHavingNoUpgrades()
        {
            Assert.True(QualificationChecker.IsSoldierQualified(Troop(3)));
            Assert.False(QualificationChecker.IsSoldierQualified(Troop(2)));
            // A null troop never qualifies.
            Assert.False(QualificationChecker.IsSoldierQualified(null));

            Settings.Instance.tier_threshold = -1;
            Assert.True(QualificationChecker.IsSoldierQualified(Troop(6)));
            // An empty UpgradeTargets array counts as having no upgrades, even at tier 1.
            Assert.True(QualificationChecker.IsSoldierQualified(new CharacterObject { Tier = 1, UpgradeTargets = new CharacterObject[0] }));
            Assert.False(QualificationChecker.IsSoldierQualified(Troop(5)));
        }

        [Fact]
        public void CompanionLimitHoldsOnlyWithTheOptionOnAndTheClanFull()
        {
            Clan.PlayerClan.Companions.Add(NewHero());
            Assert.False(CompanionLimitChecker.ShouldRespectCompanionLimit());

            Clan.PlayerClan.Companions.Add(NewHero());
            Assert.True(CompanionLimitChecker.ShouldRespectCompanionLimit());

            Settings.Instance.respect_companion_limit = false;
            Assert.False(CompanionLimitChecker.ShouldRespectCompanionLimit());
        }
    }
}
