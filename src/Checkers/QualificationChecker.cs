/*
 * Decides whether a troop qualifies by comparing its tier to the configured threshold, and a null
 * character never qualifies.
 */
using TaleWorlds.CampaignSystem;
using static MCM.Abstractions.Base.Global.GlobalSettings<DistinguishedService.MCM.Settings>;

namespace DistinguishedService.Checkers
{
    internal static class QualificationChecker
    {
        public static bool IsSoldierQualified(CharacterObject character)
        {
            if (character == null) return false;
            // A negative threshold ignores tier, so only troops with no upgrade targets qualify.
            if (Instance.tier_threshold < 0)
            {
                return character.UpgradeTargets == null || character.UpgradeTargets.Length == 0;
            }
            return character.Tier >= Instance.tier_threshold;
        }
    }
}
