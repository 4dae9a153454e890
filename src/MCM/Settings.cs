/*
 * Holds the mod's options for the Mod Configuration Menu, reached through the Instance that
 * AttributeGlobalSettings provides. The tests show that changing a value here changes how soldiers
 * qualify, how the companion limit holds and how skill points are split.
 */
using MCM.Abstractions.Attributes;
using MCM.Abstractions.Base.Global;

namespace DistinguishedService.MCM
{
    // The mod's options, shown in the options menu.
    public class Settings : AttributeGlobalSettings<Settings>
    {
        public override string Id => "DistinguishedService";

        /// <summary>
        /// The example's name=value arguments match these snake_case property names by reflection,
        /// so renaming one breaks those arguments.
        /// </summary>
        [SettingPropertyBool("遵守同伴上限", HintText = "同伴已满时不提拔。")]
        [SettingPropertyGroup("提拔")]
        public bool respect_companion_limit { get; set; } = true;

        /// <summary>
        /// At -1, a tier 6 troop without upgrades qualifies and tier 5 does not, and an empty
        /// UpgradeTargets array also counts as having no upgrades.
        /// </summary>
        [SettingPropertyInteger("阶级门槛", -1, 7, HintText = "达到此阶级才可提拔；负数时只提拔无法升级的兵种。")]
        [SettingPropertyGroup("提拔")]
        public int tier_threshold { get; set; } = 3;

        /// <summary>
        /// Each kill above the threshold adds skillpoints_per_excess_kill: with a threshold of 5
        /// and 3 points, eight kills add 9, and fewer kills than the threshold add nothing.
        /// </summary>
        [SettingPropertyInteger("步兵击杀门槛", 0, 100, HintText = "超出的击杀增加技能点。")]
        [SettingPropertyGroup("提拔")]
        public int inf_kill_threshold { get; set; } = 5;

        [SettingPropertyInteger("骑兵击杀门槛", 0, 100, HintText = "超出的击杀增加技能点。")]
        [SettingPropertyGroup("提拔")]
        public int cav_kill_threshold { get; set; } = 5;

        [SettingPropertyInteger("远程兵击杀门槛", 0, 100, HintText = "超出的击杀增加技能点。")]
        [SettingPropertyGroup("提拔")]
        public int ran_kill_threshold { get; set; } = 5;

        [SettingPropertyInteger("基础额外技能点", 0, 1000, HintText = "各轮分配的基础技能点。")]
        [SettingPropertyGroup("技能")]
        public int base_additional_skill_points { get; set; } = 120;

        /// <summary>
        /// The bonus is 50 x leadership / this value, so leadership 100 at 100 gives 50. The menu
        /// minimum of 1 keeps the divisor above zero.
        /// </summary>
        [SettingPropertyInteger("每 50 额外技能点的统御", 1, 1000, HintText = "玩家统御每达此数加 50 技能点。")]
        [SettingPropertyGroup("技能")]
        public int leadership_points_per_50_extra_skill_points { get; set; } = 100;

        [SettingPropertyInteger("每次额外击杀的技能点", 0, 100, HintText = "超出门槛的每次击杀。")]
        [SettingPropertyGroup("技能")]
        public int skillpoints_per_excess_kill { get; set; } = 3;

        [SettingPropertyBool("随机选择技能", HintText = "不弹窗，随机分配技能点。")]
        [SettingPropertyGroup("技能")]
        public bool select_skills_randomly { get; set; }

        /// <summary>
        /// Round N gets the total divided by N with integer division, so a total of 179 gives 179,
        /// 89 and 59.
        /// </summary>
        [SettingPropertyInteger("技能轮数", 0, 10, HintText = "第 N 轮获得总点数的 1/N。")]
        [SettingPropertyGroup("技能")]
        public int number_of_skill_rounds { get; set; } = 3;

        [SettingPropertyInteger("每轮技能数", 0, 12, HintText = "每轮最多可选技能数。")]
        [SettingPropertyGroup("技能")]
        public int number_of_skill_bonuses { get; set; } = 2;
    }
}
