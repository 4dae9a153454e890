// Plays the game's part: loads the class SubModule.xml names, fights the battles and asks the player.
using System.Reflection;
using System.Xml.Linq;
using DistinguishedService.MCM;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

// Runs the mod outside the game: it reads SubModule.xml, loads the assembly it names and creates
// the named MBSubModuleBase subclass, then handles each argument in order as either a setting or a
// battle. A name=value argument changes Settings for the battles after it. Any other argument is
// one battle, and its skill popups are answered from the console before the next argument. The
// companions gathered over all battles are printed at the end.
var module = XDocument.Load(AppContext.BaseDirectory + "SubModule.xml").Descendants("SubModule").First();
var assembly = Assembly.LoadFrom(AppContext.BaseDirectory + module.Element("DLLName").Attribute("value").Value);
var subModule = (MBSubModuleBase)Activator.CreateInstance(assembly.GetType(module.Element("SubModuleClassType").Attribute("value").Value));

// The main hero's Leadership feeds the leadership bonus: 100 with the default of 100 per 50 points
// adds 50 skill points.
Hero.MainHero = new Hero(new TextObject("玩家"), new CharacterObject { IsHero = true });
Hero.MainHero.CharacterObject.SetSkillValue(DefaultSkills.Leadership, 100);
Clan.PlayerClan = new Clan { CompanionLimit = 2 };
foreach (var argument in args)
{
    var option = argument.Split('=');
    if (option.Length == 2)
    {
        // The name must match the property exactly, as in tier_threshold=-1, and
        // Convert.ChangeType turns the text into the property's int or bool.
        var property = typeof(Settings).GetProperty(option[0]);
        property.SetValue(Settings.Instance, Convert.ChangeType(option[1], property.PropertyType));
        continue;
    }
    var mission = new Mission { PlayerTeam = new Team() };
    subModule.OnMissionBehaviorInitialize(mission);
    // A battle is soldiers separated by commas, each written tier:kills with optional mounted or
    // ranged flags, as in 4:7:mounted. Each soldier is its own agent, so its kills are counted
    // apart from others of the same tier.
    foreach (var soldier in argument.Split(','))
    {
        var parts = soldier.Split(':');
        var tier = int.Parse(parts[0]);
        // Only tier 6 gets no upgrade targets, so with a negative threshold only tier 6 soldiers
        // can qualify. Level is 5 x tier + 1, which is 21 for tier 4.
        var troop = new CharacterObject { Name = new TextObject($"{tier} 阶士兵"), Tier = tier, Level = 5 * tier + 1, IsMounted = parts.Contains("mounted"), IsRanged = parts.Contains("ranged"), UpgradeTargets = tier < 6 ? [new CharacterObject()] : null };
        troop.SetSkillValue(DefaultSkills.Athletics, 20 * tier);
        troop.SetSkillValue(troop.IsMounted ? DefaultSkills.Riding : DefaultSkills.Tactics, 15 * tier);
        var agent = new Agent { Character = troop, Team = mission.PlayerTeam };
        // Each kill is reported against a fresh victim agent, because only the killer's team and
        // character matter to the count.
        for (var kills = int.Parse(parts[1]); kills > 0; kills--) mission.KillAgent(new Agent(), agent);
    }
    mission.EndMission();
    while (MBInformationManager.Inquiries.Count > 0)
    {
        var popup = MBInformationManager.Inquiries.Dequeue();
        Console.WriteLine($"{popup.TitleText}\n{popup.DescriptionText}");
        for (var i = 0; i < popup.InquiryElements.Count; i++) Console.WriteLine($"{i + 1}. {popup.InquiryElements[i].Hint}");
        Console.Write($"最多选择 {popup.MaxSelectableOptionCount} 项（序号以空格分隔）：");
        // Picks are 1-based numbers separated by spaces, and a number that is out of range or not
        // a number throws. Repeats are dropped and extra picks are cut off before the action runs,
        // and an empty line passes an empty list.
        var picks = (Console.ReadLine() ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => popup.InquiryElements[int.Parse(n) - 1]);
        popup.AffirmativeAction(picks.Distinct().Take(popup.MaxSelectableOptionCount).ToList());
    }
}
foreach (var hero in Clan.PlayerClan.Companions)
{
    Console.WriteLine($"{hero.Name}：");
    Print("技能", typeof(DefaultSkills), skill => hero.GetSkillValue((SkillObject)skill));
    Print("属性", typeof(DefaultCharacterAttributes), attribute => hero.GetAttributeValue((CharacterAttribute)attribute));
    Print("特质", typeof(DefaultTraits), trait => hero.GetTraitLevel((TraitObject)trait));
}
if (Clan.PlayerClan.Companions.Count == 0) Console.WriteLine("没有人获得提拔。");

// Prints each value of the game's named skills, attributes or traits, by their field names.
static void Print(string heading, Type type, Func<object, int> value)
{
    // GetFields returns only public fields, so the internal All array of DefaultTraits is skipped
    // and every static value read with GetValue(null) casts to the expected type.
    Console.WriteLine($"  {heading}：" + string.Join("，", type.GetFields().Select(f => $"{f.Name} {value(f.GetValue(null))}")));
}
