/*
 * Turns a troop's hero into a trained companion. First its skills are set to the troop's own
 * values, capped at 300. Bonus points are then worked out from configured base points, the
 * player's Leadership and the troop's kills. Those points are spent over several rounds, either
 * through player-chosen multi-selection dialogs whose confirm callback applies them, or at once on
 * random skills. Each attribute then gets two points, and surplus unspent points are scattered at
 * random using the in-place shuffle from ListExtensions.
 */
using DistinguishedService.MCM;
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Extensions;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using static MCM.Abstractions.Base.Global.GlobalSettings<DistinguishedService.MCM.Settings>;

namespace DistinguishedService.Managers
{
    internal static class SkillManager
    {
        /// <summary>
        /// The troop's skill values become the hero's, and then bonus rounds and attributes are
        /// applied, in that order.
        /// </summary>
        public static void AssignSkillsToHero(Hero hero, CharacterObject character, int kills)
        {
            var characterSkills = new Dictionary<SkillObject, int>();
            // Values are snapshotted before any change, so the hero's own changes in the next loop
            // cannot affect them.
            foreach (var skill in Skills.All) characterSkills[skill] = Math.Min(character.GetSkillValue(skill), 300); // Character skill clamp per game mechanics
            foreach (var skill in Skills.All)
            {
                int skillLevel = hero.GetSkillValue(skill);
                // Adding the difference lands the hero exactly on the troop's clamped value; for
                // example, hero 40 and troop 120 gives +80, and hero 200 and troop 150 gives -50.
                hero.HeroDeveloper.ChangeSkillLevel(skill, characterSkills[skill] - skillLevel);
            }

            // Calculate additional skill points based on kills and Leadership skill
            int remaining_Attribute_Points = Instance.base_additional_skill_points + 50 * Hero.MainHero.GetSkillValue(DefaultSkills.Leadership) / Instance.leadership_points_per_50_extra_skill_points;

            // Add extra points for kills
            if (kills > 0)
            {
                // Kill points are added only when the kill count is positive, so zero kills leave
                // the Leadership-based total unchanged.
                remaining_Attribute_Points += GetAdditionalSkillPoints(character, kills);
            }

            AssignAdditionalSkills(hero, remaining_Attribute_Points);
            AssignAttributes(hero);
        }

        /// <summary>
        /// The unit type picks which threshold applies, and each kill above it is worth
        /// skillpoints_per_excess_kill; for example, 10 per kill, threshold 5 and 8 kills gives 30.
        /// </summary>
        private static int GetAdditionalSkillPoints(CharacterObject character, int kills)
        {
            int extraPoints = 0;

            // Assign points based on unit type
            if (character.IsMounted)
            {
                // Mounted is tested first, so a mounted ranged troop uses the cavalry threshold.
                extraPoints += Instance.skillpoints_per_excess_kill * (kills - Instance.cav_kill_threshold);
            }
            else if (character.IsRanged)
            {
                extraPoints += Instance.skillpoints_per_excess_kill * (kills - Instance.ran_kill_threshold);
            }
            else
            {
                extraPoints += Instance.skillpoints_per_excess_kill * (kills - Instance.inf_kill_threshold);
            }

            return extraPoints;
        }

        /// <summary>
        /// Round i receives the total divided by i using integer division; for example, 90 points
        /// over 3 rounds gives 90, 45 and 30.
        /// </summary>
        private static void AssignAdditionalSkills(Hero hero, int additionalSkillPoints)
        {
            if (!Instance.select_skills_randomly)
            {
                for (int i = 1; i <= Instance.number_of_skill_rounds; i++)
                {
                    // Each round opens its own dialog, and points are granted only when the player
                    // confirms it.
                    AssignSpecificSkills(hero, additionalSkillPoints / i, Instance.number_of_skill_bonuses, $"Round {i}");
                }
            }
            else
            {
                for (int i = 1; i <= Instance.number_of_skill_rounds; i++)
                {
                    AssignRandomSkills(hero, additionalSkillPoints / i, Instance.number_of_skill_bonuses);
                }
            }
        }

        /// <summary>
        /// Only skills still below 300 are offered, and the player may pick from zero up to
        /// skillBonuses of them.
        /// </summary>
        private static void AssignSpecificSkills(Hero hero, int skillPoints, int skillBonuses, string title)
        {
            var inquiryElements = new List<InquiryElement>();
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Scouting, "侦查", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Crafting, "锻造", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Athletics, "跑动", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Riding, "骑术", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Tactics, "战术", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Roguery, "流氓", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Charm, "魅力", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Leadership, "统御", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Trade, "交易", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Steward, "管理", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Medicine, "医术", skillPoints);
            AddInquiryElementIfSkillNotMaxed(hero, inquiryElements, DefaultSkills.Engineering, "工程", skillPoints);

            // The affirmative callback captures this round's skillPoints, so each dialog applies
            // its own amount; declining passes a null action and grants nothing.
            MBInformationManager.ShowMultiSelectionInquiry(
                new MultiSelectionInquiryData(
                    "选择 " + title + " 技能专精",
                    $"{hero.Name}（曾经是一位 {hero.CharacterObject.Name}） 终于在战场上找到了荣耀。 在此之前，除了训练战斗外，他们……",
                    inquiryElements,
                    true,
                    0,
                    skillBonuses,
                    "同意",
                    "拒绝",
                    (selectedElements) => ApplySelectedSkills(hero, selectedElements, skillPoints),
                    null,
                    "",
                    false
                ),
                true,
                false
            );
        }

        private static void AddInquiryElementIfSkillNotMaxed(Hero hero, List<InquiryElement> inquiryElements, SkillObject skill, string skillName, int skillPoints)
        {
            // A skill already at 300 is left out of the dialog, so a fully maxed hero gets an
            // empty list.
            if (hero.GetSkillValue(skill) < 300)
            {
                var titleText = "训练 " + skillName;
                var descText = $"+{skillPoints} {skillName}";
                // The SkillObject is stored as the element identifier, and ApplySelectedSkills
                // casts it back when the player confirms.
                inquiryElements.Add(new InquiryElement(skill, titleText, new ImageIdentifier(ImageIdentifierType.Null), true, descText));
            }
        }

        private static void ApplySelectedSkills(Hero hero, List<InquiryElement> selectedElements, int skillPoints)
        {
            foreach (var element in selectedElements)
            {
                var skill = (SkillObject)element.Identifier;
                // The gain is cut so the skill stops at 300; for example, a skill at 280 given 45
                // points rises by only 20.
                hero.HeroDeveloper.ChangeSkillLevel(skill, Math.Min(skillPoints, 300 - hero.GetSkillValue(skill)));
            }
        }

        /// <summary>
        /// Points are applied immediately without any dialog, and unlike the selection path there
        /// is no 300 cap here.
        /// </summary>
        private static void AssignRandomSkills(Hero hero, int skillPoints, int skillBonuses)
        {
            for (var i = 0; i < skillBonuses; i++)
            {
                // Draws are independent, so the same skill can come up more than once and stack
                // its points within a round.
                switch (MBRandom.RandomInt(1, 13))
                {
                    case 1:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Scouting, skillPoints);
                        break;
                    case 2:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Crafting, skillPoints);
                        break;
                    case 3:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Athletics, skillPoints);
                        break;
                    case 4:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Riding, skillPoints);
                        break;
                    case 5:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Tactics, skillPoints);
                        break;
                    case 6:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Roguery, skillPoints);
                        break;
                    case 7:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Charm, skillPoints);
                        break;
                    case 8:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Leadership, skillPoints);
                        break;
                    case 9:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Trade, skillPoints);
                        break;
                    case 10:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Steward, skillPoints);
                        break;
                    case 11:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Medicine, skillPoints);
                        break;
                    case 12:
                        hero.HeroDeveloper.ChangeSkillLevel(DefaultSkills.Engineering, skillPoints);
                        break;
                }
            }
        }

        /// <summary>
        /// The six listed attributes each receive two points with the unspent-point check turned
        /// off.
        /// </summary>
        private static void AssignAttributes(Hero hero)
        {
            // Add 2 points to each attribute
            hero.HeroDeveloper.AddAttribute(DefaultCharacterAttributes.Vigor, 2, false);
            hero.HeroDeveloper.AddAttribute(DefaultCharacterAttributes.Control, 2, false);
            hero.HeroDeveloper.AddAttribute(DefaultCharacterAttributes.Cunning, 2, false);
            hero.HeroDeveloper.AddAttribute(DefaultCharacterAttributes.Endurance, 2, false);
            hero.HeroDeveloper.AddAttribute(DefaultCharacterAttributes.Intelligence, 2, false);
            hero.HeroDeveloper.AddAttribute(DefaultCharacterAttributes.Social, 2, false);

            // Calculate remaining attribute points
            int remainingAttributePoints = hero.HeroDeveloper.UnspentAttributePoints - 12;

            // Randomly distribute remaining attribute points if any remain
            if (remainingAttributePoints > 0)
            {
                AssignRandomAttributes(hero, remainingAttributePoints);
            }
        }

        private static void AssignRandomAttributes(Hero hero, int remainingAttributePoints)
        {
            // A copy of the attribute list is shuffled, so the shared list is never reordered.
            List<CharacterAttribute> attributes = new List<CharacterAttribute>(Attributes.All);
            attributes.Shuffle(); // Randomizing the order

            // Each attribute gains 0 or 1 point.
            foreach (CharacterAttribute attribute in attributes)
            {
                // Each attribute gets at most one point, so some remainder can stay unassigned
                // when zeros are rolled or the attributes run out.
                int attributePointsToAssign = MBRandom.RandomInt(2);
                hero.HeroDeveloper.AddAttribute(attribute, attributePointsToAssign, false);
                remainingAttributePoints -= attributePointsToAssign;

                // This stops further awards once the remaining count reaches zero.
                if (remainingAttributePoints <= 0)
                {
                    break; // Exit once all points are assigned
                }
            }
        }
    }
    internal static class ListExtensions
    {
        /// <summary>
        /// One shared generator serves every shuffle call.
        /// </summary>
        private static readonly Random _rand = new Random();

        /// <summary>
        /// Walks from the end of the list, swapping each slot with a random slot at or before it,
        /// and reorders the list in place.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            var n = list.Count;
            while (n > 1)
            {
                n--;
                // Since k can equal n, an element may stay where it is; for example, with n at 2,
                // k is 0, 1 or 2.
                var k = _rand.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
