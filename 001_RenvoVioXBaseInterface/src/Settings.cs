/*
 * Keeps app-wide string values in the Plugin.Settings store, where they persist across launches,
 * unlike the in-memory ClsVariableSettings. Every property passes straight through: the getter
 * calls GetValueOrDefault with the property's own name as the key and an empty default, and the
 * setter calls AddOrUpdateValue with that same key. Nothing is cached here, so each read goes back
 * to the platform store. Callers cannot tell a missing key from a saved empty string, because both
 * read back as empty.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;

namespace RenvoVio.X.Base.Interface
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Fetched from CrossSettings.Current on every access rather than stored, so each property
        /// uses whatever store the plugin currently exposes.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        /// <summary>
        /// The key comes from nameof, so renaming this or any sibling property changes its stored
        /// key, and values saved under the old name stop being found.
        /// </summary>
        public static String GeneralSettings
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettings), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettings), value);
        }

        /// <summary>
        /// Stored as text rather than bool, so writers and readers must agree on the exact strings;
        /// an unset value reads as empty.
        /// </summary>
        public static String GeneralSettingsIsKgUnit
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsIsKgUnit), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsIsKgUnit), value);
        }

        public static String GeneralSettingsIsCmUnit
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsIsCmUnit), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsIsCmUnit), value);
        }

        public static String GeneralSettingsLanguage
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsLanguage), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsLanguage), value);
        }

        public static String GeneralSettingsCountryCode
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsCountryCode), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsCountryCode), value);
        }

        public static string GeneralSettingsCountryAPI
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsCountryAPI), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsCountryAPI), value);
        }

        public static String GeneralSettingsLogServerAPI
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsLogServerAPI), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsLogServerAPI), value);
        }

        public static String GeneralSettingsBlobAccountName
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsBlobAccountName), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsBlobAccountName), value);
        }

        public static String GeneralSettingsBlobAccountKey
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsBlobAccountKey), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsBlobAccountKey), value);
        }

        public static String GeneralServerLanguage
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralServerLanguage), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralServerLanguage), value);
        }

        /// <summary>
        /// Persisted counterpart of ClsVariableSettings.ChallengeID; nothing here links the two, so
        /// writing one does not update the other.
        /// </summary>
        public static String GeneralSettingsChallengeID
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsChallengeID), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsChallengeID), value);
        }

        public static String GeneralSettingsOnlineWelveTraChallengeID
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsOnlineWelveTraChallengeID), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsOnlineWelveTraChallengeID), value);
        }

        public static String GeneralSettingsNickName
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsNickName), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsNickName), value);
        }

        /// <summary>
        /// The hidden-helper entries follow the same pattern, and an empty read means nothing has
        /// been saved under that key yet.
        /// </summary>
        public static String GeneralSettingsHiddenHelperMissionLibrary
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsHiddenHelperMissionLibrary), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsHiddenHelperMissionLibrary), value);
        }

        public static String GeneralSettingsHiddenHelperEditMyMissionWeek
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsHiddenHelperEditMyMissionWeek), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsHiddenHelperEditMyMissionWeek), value);
        }

        public static String GeneralSettingsHiddenHelperEditMyMissionTimes
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsHiddenHelperEditMyMissionTimes), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsHiddenHelperEditMyMissionTimes), value);
        }

        public static String GeneralSettingsHiddenHelperMissionDiary
        {
            get => AppSettings.GetValueOrDefault(nameof(GeneralSettingsHiddenHelperMissionDiary), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(GeneralSettingsHiddenHelperMissionDiary), value);
        }
    }
}
