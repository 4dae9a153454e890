/*
 * Runs whole battles through the mission logic that SubModule attaches, then checks who becomes a
 * companion and what popup is queued.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using Xunit;

namespace DistinguishedService.Tests
{
    public class SubModuleTests : GameTest
    {
        /// <summary>
        /// Each soldier is one agent on the player's team, and each kill is reported against a
        /// fresh victim.
        /// </summary>
        private static void Battle(params (CharacterObject Troop, int Kills)[] soldiers)
        {
            var mission = new Mission { PlayerTeam = new Team() };
            new SubModule().OnMissionBehaviorInitialize(mission);
            foreach (var soldier in soldiers)
            {
                var agent = new Agent { Character = soldier.Troop, Team = mission.PlayerTeam };
                for (var i = 0; i < soldier.Kills; i++) mission.KillAgent(new Agent(), agent);
            }
            mission.EndMission();
        }

        [Fact]
        public void TheQualifiedSoldierWithTheMostKillsBecomesACompanion()
        {
            // Tier 2 fails the default threshold of 3 and the hero's kills are never counted, so
            // their 9 kills win nothing. The tier 4 soldier with 7 kills then beats tier 3 with 6.
            Battle((Troop(2), 9), (new CharacterObject { Tier = 6, IsHero = true }, 9), (Troop(4), 7), (Troop(3), 6));

            Assert.Single(Clan.PlayerClan.Companions);
            // 120 + 50 x 100 / 100 + 3 x (7 kills - 5) = 176
            Assert.StartsWith("+176 ", MBInformationManager.Inquiries.Peek().InquiryElements[0].Hint);
        }

        [Fact]
        public void NobodyIsPromotedWhenTheClanIsAtItsLimit()
        {
            Clan.PlayerClan.CompanionLimit = 0;

            Battle((Troop(4), 7));

            Assert.Empty(Clan.PlayerClan.Companions);
            // The limit stops the promotion before skills are assigned, so no popup is queued
            // either.
            Assert.Empty(MBInformationManager.Inquiries);
        }
    }
}
