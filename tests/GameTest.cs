using System.Linq;
using DistinguishedService.MCM;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using Xunit;

// The game's state and the settings are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DistinguishedService.Tests
{
    // Default settings, a player with Leadership 100 and an empty clan with room for two.
    public abstract class GameTest
    {
        protected GameTest()
        {
            var defaults = new Settings();
            foreach (var property in typeof(Settings).GetProperties().Where(p => p.CanWrite)) property.SetValue(Settings.Instance, property.GetValue(defaults));
            Hero.MainHero = NewHero();
            Hero.MainHero.CharacterObject.SetSkillValue(DefaultSkills.Leadership, 100);
            Clan.PlayerClan = new Clan { CompanionLimit = 2 };
            MBInformationManager.Inquiries.Clear();
        }

        protected static Hero NewHero() => new Hero(null, new CharacterObject { IsHero = true });

        protected static CharacterObject Troop(int tier) => new CharacterObject { Tier = tier, UpgradeTargets = tier < 6 ? new[] { new CharacterObject() } : null };
    }
}
