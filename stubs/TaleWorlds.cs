// Stand-in for the game's TaleWorlds assemblies, which no registry serves: only the members that
// the mod, its tests and its example call, holding plain values so that the mod's code can run.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.Core;
using TaleWorlds.Localization;

namespace TaleWorlds.Localization
{
    public class TextObject
    {
        private readonly string _text;

        public TextObject(string text)
        {
            _text = text;
        }

        /// <summary>
        /// This stub returns the text as given, while the game's TextObject resolves its variables
        /// and localization tags.
        /// </summary>
        public override string ToString() => _text;
    }
}

namespace TaleWorlds.Core
{
    public class SkillObject
    {
    }

    public static class DefaultSkills
    {
        public static readonly SkillObject Scouting = new SkillObject();
        public static readonly SkillObject Crafting = new SkillObject();
        public static readonly SkillObject Athletics = new SkillObject();
        public static readonly SkillObject Riding = new SkillObject();
        public static readonly SkillObject Tactics = new SkillObject();
        public static readonly SkillObject Roguery = new SkillObject();
        public static readonly SkillObject Charm = new SkillObject();
        public static readonly SkillObject Leadership = new SkillObject();
        public static readonly SkillObject Trade = new SkillObject();
        public static readonly SkillObject Steward = new SkillObject();
        public static readonly SkillObject Medicine = new SkillObject();
        public static readonly SkillObject Engineering = new SkillObject();
    }

    public class CharacterAttribute
    {
    }

    public static class DefaultCharacterAttributes
    {
        public static readonly CharacterAttribute Vigor = new CharacterAttribute();
        public static readonly CharacterAttribute Control = new CharacterAttribute();
        public static readonly CharacterAttribute Endurance = new CharacterAttribute();
        public static readonly CharacterAttribute Cunning = new CharacterAttribute();
        public static readonly CharacterAttribute Social = new CharacterAttribute();
        public static readonly CharacterAttribute Intelligence = new CharacterAttribute();
    }

    public static class MBRandom
    {
        private static readonly Random _random = new Random();

        public static float RandomFloat => (float)_random.NextDouble();

        public static int RandomInt(int max) => _random.Next(max);

        public static int RandomInt(int min, int max) => _random.Next(min, max);
    }

    public class BasicCharacterObject
    {
        public TextObject Name { get; set; }
        public int Level { get; set; }
    }

    public enum ImageIdentifierType
    {
        Null
    }

    public class ImageIdentifier
    {
        public ImageIdentifier(ImageIdentifierType type)
        {
        }
    }

    public class InquiryElement
    {
        /// <summary>
        /// This stub keeps only the identifier and the hint, dropping the title, image and enabled
        /// flag that the game's InquiryElement exposes.
        /// </summary>
        public InquiryElement(object identifier, string title, ImageIdentifier imageIdentifier, bool isEnabled, string hint)
        {
            Identifier = identifier;
            Hint = hint;
        }

        public object Identifier { get; }
        public string Hint { get; }
    }

    public class MultiSelectionInquiryData
    {
        /// <summary>
        /// This stub keeps only the title, description, elements, maximum count and affirmative
        /// action. The minimum count, negative action, button texts and exit flag have no effect
        /// here, unlike in the game.
        /// </summary>
        public MultiSelectionInquiryData(string titleText, string descriptionText, List<InquiryElement> inquiryElements, bool isExitShown, int minSelectableOptionCount, int maxSelectableOptionCount, string affirmativeText, string negativeText, Action<List<InquiryElement>> affirmativeAction, Action<List<InquiryElement>> negativeAction, string soundEventPath, bool isSearchAvailable)
        {
            TitleText = titleText;
            DescriptionText = descriptionText;
            InquiryElements = inquiryElements;
            MaxSelectableOptionCount = maxSelectableOptionCount;
            AffirmativeAction = affirmativeAction;
        }

        public string TitleText { get; }
        public string DescriptionText { get; }
        public List<InquiryElement> InquiryElements { get; }
        public int MaxSelectableOptionCount { get; }
        public Action<List<InquiryElement>> AffirmativeAction { get; }
    }

    public static class MBInformationManager
    {
        // The popups not yet answered; the player's side calls one's affirmative action with its picks.
        public static readonly Queue<MultiSelectionInquiryData> Inquiries = new Queue<MultiSelectionInquiryData>();

        /// <summary>
        /// This stub queues the data instead of showing a popup, so nothing waits for the player,
        /// and the pause and priority flags are ignored.
        /// </summary>
        public static void ShowMultiSelectionInquiry(MultiSelectionInquiryData data, bool pauseGameActiveState, bool prioritize) => Inquiries.Enqueue(data);
    }
}

namespace TaleWorlds.CampaignSystem
{
    public class CharacterObject : BasicCharacterObject
    {
        private readonly Dictionary<SkillObject, int> _skills = new Dictionary<SkillObject, int>();
        private readonly Dictionary<TraitObject, int> _traits = new Dictionary<TraitObject, int>();

        public int Tier { get; set; }
        public bool IsMounted { get; set; }
        public bool IsRanged { get; set; }
        public bool IsHero { get; set; }
        public CharacterObject[] UpgradeTargets { get; set; }

        public int GetSkillValue(SkillObject skill) => _skills.TryGetValue(skill, out int value) ? value : 0;

        public void SetSkillValue(SkillObject skill, int value) => _skills[skill] = value;

        public int GetTraitLevel(TraitObject trait) => _traits.TryGetValue(trait, out int level) ? level : 0;

        public void SetTraitLevel(TraitObject trait, int level) => _traits[trait] = level;
    }

    // A hero keeps its skills and traits on its own CharacterObject.
    public class Hero
    {
        internal readonly Dictionary<CharacterAttribute, int> Attributes = new Dictionary<CharacterAttribute, int>();

        public Hero(TextObject name, CharacterObject characterObject)
        {
            Name = name;
            CharacterObject = characterObject;
            HeroDeveloper = new HeroDeveloper(this);
        }

        public static Hero MainHero { get; set; }
        public TextObject Name { get; }
        public CharacterObject CharacterObject { get; }
        public HeroDeveloper HeroDeveloper { get; }

        public int GetSkillValue(SkillObject skill) => CharacterObject.GetSkillValue(skill);

        public int GetTraitLevel(TraitObject trait) => CharacterObject.GetTraitLevel(trait);

        public void SetTraitLevel(TraitObject trait, int level) => CharacterObject.SetTraitLevel(trait, level);

        public int GetAttributeValue(CharacterAttribute attribute) => Attributes.TryGetValue(attribute, out int value) ? value : 0;
    }

    public class Clan
    {
        public static Clan PlayerClan { get; set; }
        public List<Hero> Companions { get; } = new List<Hero>();
        public int CompanionLimit { get; set; }
    }

    public static class HeroCreator
    {
        public static Hero CreateSpecialHero(CharacterObject template)
        {
            var character = new CharacterObject { Name = template.Name, IsHero = true };
            foreach (var trait in TraitObject.All) character.SetTraitLevel(trait, template.GetTraitLevel(trait));
            var hero = new Hero(template.Name, character);
            hero.HeroDeveloper.UnspentAttributePoints = template.Level;
            return hero;
        }
    }
}

namespace TaleWorlds.CampaignSystem.Actions
{
    public static class AddCompanionAction
    {
        /// <summary>
        /// This stub only appends to the list, while the game's action also makes the hero a
        /// companion of the clan.
        /// </summary>
        public static void Apply(Clan clan, Hero hero) => clan.Companions.Add(hero);
    }
}

namespace TaleWorlds.CampaignSystem.CharacterDevelopment
{
    public class TraitObject
    {
        public static IEnumerable<TraitObject> All => DefaultTraits.All;
    }

    public static class DefaultTraits
    {
        public static readonly TraitObject Honor = new TraitObject();
        public static readonly TraitObject Mercy = new TraitObject();
        public static readonly TraitObject Generosity = new TraitObject();
        public static readonly TraitObject Valor = new TraitObject();
        public static readonly TraitObject Calculating = new TraitObject();
        // A trait that the mod leaves alone.
        public static readonly TraitObject Commander = new TraitObject();
        internal static readonly TraitObject[] All = { Honor, Mercy, Generosity, Valor, Calculating, Commander };
    }

    public class HeroDeveloper
    {
        private readonly Hero _hero;

        public HeroDeveloper(Hero hero)
        {
            _hero = hero;
        }

        public int UnspentAttributePoints { get; set; }

        public void ChangeSkillLevel(SkillObject skill, int change) => _hero.CharacterObject.SetSkillValue(skill, _hero.GetSkillValue(skill) + change);

        /// <summary>
        /// This stub always adds changeAmount, ignores checkUnspentPoints and never lowers
        /// UnspentAttributePoints. When asked to check, the game's method draws the change from the
        /// unspent points instead.
        /// </summary>
        public void AddAttribute(CharacterAttribute attribute, int changeAmount, bool checkUnspentPoints) => _hero.Attributes[attribute] = _hero.GetAttributeValue(attribute) + changeAmount;
    }
}

namespace TaleWorlds.CampaignSystem.Extensions
{
    public static class Skills
    {
        public static readonly SkillObject[] All = typeof(DefaultSkills).GetFields().Select(f => (SkillObject)f.GetValue(null)).ToArray();
    }

    public static class Attributes
    {
        public static readonly CharacterAttribute[] All = typeof(DefaultCharacterAttributes).GetFields().Select(f => (CharacterAttribute)f.GetValue(null)).ToArray();
    }
}

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        public virtual void OnMissionBehaviorInitialize(Mission mission)
        {
        }
    }

    public class Team
    {
    }

    public enum AgentState
    {
        Killed
    }

    public struct KillingBlow
    {
    }

    public class Agent
    {
        public BasicCharacterObject Character { get; set; }
        public Team Team { get; set; }
    }

    public abstract class MissionBehavior
    {
        public Mission Mission { get; internal set; }

        public virtual void OnAgentRemoved(Agent affectedAgent, Agent affectorAgent, AgentState agentState, KillingBlow blow)
        {
        }

        public virtual void OnEndMission()
        {
        }
    }

    public abstract class MissionLogic : MissionBehavior
    {
    }

    public class Mission
    {
        private readonly List<MissionBehavior> _behaviors = new List<MissionBehavior>();

        public Team PlayerTeam { get; set; }

        public void AddMissionBehavior(MissionBehavior behavior)
        {
            behavior.Mission = this;
            _behaviors.Add(behavior);
        }

        // The game's side reports that affectorAgent killed affectedAgent.
        public void KillAgent(Agent affectedAgent, Agent affectorAgent)
        {
            foreach (var behavior in _behaviors) behavior.OnAgentRemoved(affectedAgent, affectorAgent, AgentState.Killed, new KillingBlow());
        }

        public void EndMission()
        {
            foreach (var behavior in _behaviors) behavior.OnEndMission();
        }
    }
}
