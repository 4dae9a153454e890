// Small replacement for the MCM options-menu library, which no registry serves: the settings
// base classes and the menu attributes that the mod's Settings uses, written from those callers.
using System;

namespace MCM.Abstractions.Base.Global
{
    public abstract class GlobalSettings<T> where T : GlobalSettings<T>, new()
    {
        private static T _instance;

        // The one instance of T, created when first read.
        public static T Instance => _instance ?? (_instance = new T());

        public abstract string Id { get; }
    }

    public abstract class AttributeGlobalSettings<T> : GlobalSettings<T> where T : GlobalSettings<T>, new()
    {
    }
}

namespace MCM.Abstractions.Attributes
{
    // The name and hint that the options menu shows for a setting.
    public abstract class SettingPropertyAttribute : Attribute
    {
        protected SettingPropertyAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
        public string HintText { get; set; }
    }

    public class SettingPropertyBoolAttribute : SettingPropertyAttribute
    {
        public SettingPropertyBoolAttribute(string displayName) : base(displayName)
        {
        }
    }

    public class SettingPropertyIntegerAttribute : SettingPropertyAttribute
    {
        public SettingPropertyIntegerAttribute(string displayName, int minValue, int maxValue) : base(displayName)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public int MinValue { get; }
        public int MaxValue { get; }
    }

    public class SettingPropertyGroupAttribute : Attribute
    {
        public SettingPropertyGroupAttribute(string groupName)
        {
            GroupName = groupName;
        }

        public string GroupName { get; }
    }
}
