/*
 * Attaches a mission logic to every mission. The logic tallies kills by each non-hero soldier of
 * the player's team. When the mission ends, it turns the qualified soldier with the most kills
 * into a new companion: skills first, then trait variance, then clan membership.
 */
using System.Collections.Generic;
using System.Linq;
using DistinguishedService.Checkers;
using DistinguishedService.Managers;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.MountAndBlade;

namespace DistinguishedService
{
    // The class the game loads, named in SubModule.xml.
    public class SubModule : MBSubModuleBase
    {
        public override void OnMissionBehaviorInitialize(Mission mission)
        {
            base.OnMissionBehaviorInitialize(mission);
            mission.AddMissionBehavior(new PromotionLogic());
        }
    }

    // Counts the player's soldiers' kills; at the battle's end promotes the qualified best one.
    internal class PromotionLogic : MissionLogic
    {
        /// <summary>
        /// The count is keyed by agent, so two soldiers of the same troop keep separate counts.
        /// </summary>
        private readonly Dictionary<Agent, int> _kills = new Dictionary<Agent, int>();

        public override void OnAgentRemoved(Agent affectedAgent, Agent affectorAgent, AgentState agentState, KillingBlow blow)
        {
            // A removal counts whatever the removed agent's team, while heroes and agents without
            // a CharacterObject are never counted.
            if (affectorAgent == null || affectorAgent.Team != Mission.PlayerTeam || !(affectorAgent.Character is CharacterObject troop) || troop.IsHero) return;
            // On a soldier's first kill TryGetValue leaves kills at 0, so the entry starts at 1.
            _kills.TryGetValue(affectorAgent, out int kills);
            _kills[affectorAgent] = kills + 1;
        }

        public override void OnEndMission()
        {
            // With no qualified soldier, FirstOrDefault gives a pair whose Key is null.
            var best = _kills.Where(k => QualificationChecker.IsSoldierQualified((CharacterObject)k.Key.Character)).OrderByDescending(k => k.Value).FirstOrDefault();
            // The limit is checked before the hero is created, so a full clan gets no hero and no
            // skill popup.
            if (best.Key == null || CompanionLimitChecker.ShouldRespectCompanionLimit()) return;
            var troop = (CharacterObject)best.Key.Character;
            var hero = HeroCreator.CreateSpecialHero(troop);
            SkillManager.AssignSkillsToHero(hero, troop, best.Value);
            TraitManager.AddTraitVariance(hero);
            AddCompanionAction.Apply(Clan.PlayerClan, hero);
        }
    }
}
