/*
 * Returns true only when the respect_companion_limit setting is on and the player clan already
 * holds at least its companion limit.
 */
using TaleWorlds.CampaignSystem;
using static MCM.Abstractions.Base.Global.GlobalSettings<DistinguishedService.MCM.Settings>;

namespace DistinguishedService.Checkers
{
    internal static class CompanionLimitChecker
    {
        public static bool ShouldRespectCompanionLimit()
        {
            return Instance.respect_companion_limit && Clan.PlayerClan.Companions.Count >= Clan.PlayerClan.CompanionLimit;
        }
    }
}
