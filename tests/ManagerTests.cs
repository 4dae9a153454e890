/*
 * Tests the skill, attribute and trait changes made to a promoted hero. Each round's points are
 * read from the first word of the first element's hint in the queued popups, and the tests answer
 * popups by calling their affirmative actions directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DistinguishedService.Managers;
using DistinguishedService.MCM;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Extensions;
using TaleWorlds.Core;
using Xunit;

namespace DistinguishedService.Tests
{
    public class ManagerTests : GameTest
    {
        [Fact]
        public void HeroTakesTheTroopsSkillsThenPicksBonusSkillsInOnePopupPerRound()
        {
            var troop = Troop(4);
            troop.IsMounted = true;
            troop.SetSkillValue(DefaultSkills.Riding, 350);
            troop.SetSkillValue(DefaultSkills.Athletics, 80);
            var hero = NewHero();
            hero.CharacterObject.SetSkillValue(DefaultSkills.Athletics, 120);

            // 120 + 50 x 100 / 100 + 3 x (8 kills - 5) = 179 points, then 89 and 59.
            SkillManager.AssignSkillsToHero(hero, troop, 8);

            // The troop's skills replace the hero's and are capped at 300: Riding 350 becomes 300,
            // and the hero's own Athletics of 120 becomes the troop's 80.
            Assert.Equal(300, hero.GetSkillValue(DefaultSkills.Riding));
            Assert.Equal(80, hero.GetSkillValue(DefaultSkills.Athletics));
            var popups = MBInformationManager.Inquiries.ToList();
            // Each round gets the total divided by its number, 179, 179 / 2 = 89 and 179 / 3 = 59,
            // with one popup per round.
            Assert.Equal(new[] { "+179", "+89", "+59" }, popups.Select(p => p.InquiryElements[0].Hint.Split(' ')[0]));
            // Riding is already at the cap, so it is not offered.
            Assert.DoesNotContain(popups[0].InquiryElements, e => e.Identifier == DefaultSkills.Riding);

            var scoutingAndAthletics = popups[0].InquiryElements.Where(e => e.Identifier == DefaultSkills.Scouting || e.Identifier == DefaultSkills.Athletics).ToList();
            // Each picked skill gets the round's full points, so Scouting reaches 179 and
            // Athletics reaches 80 + 179 = 259. Round two's 89 would bring Athletics to 348, which
            // is cut to 300, and the empty third pick adds nothing, so the total is 300 + 300 +
            // 179.
            popups[0].AffirmativeAction(scoutingAndAthletics);
            popups[1].AffirmativeAction(scoutingAndAthletics.Skip(1).ToList());
            popups[2].AffirmativeAction(new List<InquiryElement>());
            Assert.Equal(300, hero.GetSkillValue(DefaultSkills.Athletics));
            Assert.Equal(300 + 300 + 179, Skills.All.Sum(hero.GetSkillValue));
        }

        [Theory]
        [InlineData(true, true, 8, 188)]
        [InlineData(false, true, 8, 182)]
        [InlineData(false, false, 8, 176)]
        [InlineData(false, false, 0, 170)]
        public void KillsOverTheThresholdOfTheTroopsTypeAddPoints(bool mounted, bool ranged, int kills, int points)
        {
            // Every case starts at 170, which is 120 base plus 50 from leadership. A mounted troop
            // uses the cavalry threshold even when ranged: 8 - 2 = 6 excess kills x 3 gives 188. A
            // ranged-only troop gets 4 x 3 = 12 for 182, and infantry gets 2 x 3 = 6 for 176. Zero
            // kills add nothing rather than going negative.
            Settings.Instance.cav_kill_threshold = 2;
            Settings.Instance.ran_kill_threshold = 4;
            Settings.Instance.inf_kill_threshold = 6;
            var troop = Troop(4);
            troop.IsMounted = mounted;
            troop.IsRanged = ranged;

            SkillManager.AssignSkillsToHero(NewHero(), troop, kills);

            Assert.Equal("+" + points, MBInformationManager.Inquiries.Peek().InquiryElements[0].Hint.Split(' ')[0]);
        }

        [Fact]
        public void RandomSkillsAddEachRoundsPointsWithoutAPopup()
        {
            Settings.Instance.select_skills_randomly = true;
            var hero = NewHero();

            SkillManager.AssignSkillsToHero(hero, Troop(4), 8);

            Assert.Empty(MBInformationManager.Inquiries);
            // Two skills per round each get that round's points, so the total is twice the round
            // sum: 2 x 327 = 654.
            Assert.Equal(2 * (179 + 89 + 59), Skills.All.Sum(hero.GetSkillValue));
        }

        [Fact]
        public void EveryAttributeGainsTwoAndAtMostOneMoreWithUnspentPointsAboveTwelve()
        {
            var hero = NewHero();
            hero.HeroDeveloper.UnspentAttributePoints = 12;
            SkillManager.AssignSkillsToHero(hero, Troop(4), 0);
            // Twelve unspent points over six attributes give each attribute exactly 2.
            Assert.All(Attributes.All, a => Assert.Equal(2, hero.GetAttributeValue(a)));

            for (var i = 0; i < 20; i++)
            {
                hero = NewHero();
                hero.HeroDeveloper.UnspentAttributePoints = 14;
                SkillManager.AssignSkillsToHero(hero, Troop(4), 0);
                // With 14 points, each attribute gets 2 plus at most one of the two spare points,
                // and the test accepts anywhere from none to both spares being placed, so the sum
                // is 12 to 14.
                Assert.All(Attributes.All, a => Assert.InRange(hero.GetAttributeValue(a), 2, 3));
                Assert.InRange(Attributes.All.Sum(hero.GetAttributeValue), 12, 14);
            }
        }

        [Fact]
        public void TraitVarianceMovesOnlyTheFiveTraitsOneStepWithinMinusOneToOne()
        {
            var hero = NewHero();
            hero.SetTraitLevel(DefaultTraits.Honor, 1);
            hero.SetTraitLevel(DefaultTraits.Mercy, -1);
            hero.SetTraitLevel(DefaultTraits.Commander, 3);

            for (var i = 0; i < 200; i++)
            {
                var before = TraitObject.All.ToDictionary(t => t, hero.GetTraitLevel);
                TraitManager.AddTraitVariance(hero);
                // Levels from -1 to 1 move at most one step and never leave that range, while
                // Commander stays at 3 every time.
                Assert.All(before.Keys.Where(t => t != DefaultTraits.Commander), t => Assert.InRange(hero.GetTraitLevel(t), Math.Max(before[t] - 1, -1), Math.Min(before[t] + 1, 1)));
                Assert.Equal(3, hero.GetTraitLevel(DefaultTraits.Commander));
            }

            // 2 and -2 move only toward 0, each on one roll in ten.
            Assert.InRange(Enumerable.Range(0, 1000).Count(_ =>
            {
                hero.SetTraitLevel(DefaultTraits.Valor, 2);
                hero.SetTraitLevel(DefaultTraits.Generosity, -2);
                TraitManager.AddTraitVariance(hero);
                return hero.GetTraitLevel(DefaultTraits.Valor) != 2 || hero.GetTraitLevel(DefaultTraits.Generosity) != -2;
            }), 130, 250);
        }
    }
}
