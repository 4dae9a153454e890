using System;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.Core;

namespace DistinguishedService.Managers
{
    internal static class TraitManager
    {
        public static void AddTraitVariance(Hero hero)
        {
            // Adjust the main traits and Calculating slightly:
            foreach (var to in TraitObject.All)
            {
                // Only these five traits are changed; every other trait is skipped.
                if (to != DefaultTraits.Honor && to != DefaultTraits.Mercy && to != DefaultTraits.Generosity && to != DefaultTraits.Valor && to != DefaultTraits.Calculating) continue;
                var new_trait_level = hero.CharacterObject.GetTraitLevel(to);
                var random_factor = MBRandom.RandomFloat;
                // Scaling the roll up makes raising the trait more likely and lowering it less
                // likely when the player's own level is at least 1.
                if (Hero.MainHero.GetTraitLevel(to) >= 0.9f) random_factor *= 1.2f; // The player's traits make a difference.
                // Moves the level at most one step the roll's way, and never past -1 or 1.
                if (random_factor < 0.1f) new_trait_level = Math.Max(new_trait_level - 1, Math.Min(new_trait_level, -1));
                else if (random_factor > 0.9f) new_trait_level = Math.Min(new_trait_level + 1, Math.Max(new_trait_level, 1));
                hero.SetTraitLevel(to, new_trait_level);
            }
        }
    }
}
