/*
 * Serves localized survey text by looking up string keys in a ResourceManager chosen from the
 * app's language setting. The ILocalize dependency service turns Settings.GeneralSettingsLanguage
 * into a .NET culture name. That culture picks one of three resource base names: Korean,
 * Simplified Chinese, or the US English one for "en" and every other name. The static fields
 * resourceMan and resourceCulture are shared by all members: each string property reads
 * ResourceManager, which builds the manager when needed, and passes resourceCulture to GetString.
 * Reading Culture re-reads the setting and rebuilds both fields, so that is how later lookups pick
 * up a changed language.
 */
using System;
using System.Text;
using RenvoVio.X.Base.Interface;
using Xamarin.Forms;

namespace RenvoVio.X.Base.Resource.Resx
{
    /// <summary>
    /// Static accessor class over the Survey_* resource sets; every member works through the two
    /// static fields below.
    /// </summary>
    public class Survey
    {
        /// <summary>
        /// Stays null until ResourceManager or Culture is first read. Each pass through one of the
        /// language switches replaces it with a new instance, so callers holding an older reference
        /// keep the old base name.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Filled from the language setting when null, overwritten on every Culture read, and
        /// stored as given (null included) by the Culture setter. It is passed as the culture
        /// argument of every GetString call, so it controls satellite lookup independently of which
        /// base name resourceMan was built with.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// Lazily built manager. It is rebuilt only when a field is missing or the culture name is
        /// empty, so a change to the language setting alone does not reach it.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {

                // The null test on resourceCulture runs before .Name is read, which keeps the
                // short-circuit from dereferencing null. A culture with an empty Name, such as
                // CultureInfo.InvariantCulture, satisfies the condition on every read: it is kept
                // by the null check below and falls to the default branch, so each access builds a
                // fresh English manager.
                if (object.Equals(null, resourceMan) || object.Equals(null, resourceCulture) || string.IsNullOrEmpty(resourceCulture.Name))
                {
                    // Requires an ILocalize implementation registered with DependencyService. The
                    // converted name is used only when resourceCulture is still null.
                    string lang = DependencyService.Get<ILocalize>().GetNativeToDotnetLanguage(RenvoVio.X.Base.Interface.Settings.GeneralSettingsLanguage);
                    // A culture that is already present, for example one stored through the
                    // Culture setter, takes precedence over the language setting here.
                    if (resourceCulture == null)
                    {
                        // GetCultureInfo throws CultureNotFoundException for a name the runtime
                        // does not recognize, and that exception propagates out of the property
                        // getter.
                        resourceCulture = global::System.Globalization.CultureInfo.GetCultureInfo(lang);
                    }

                    // Every switch branch assigns this again, so this initial value is never what
                    // the manager is built from.
                    string resource = "RenvoVio.X.Base.Resource.Resx.Survey_en_US";
                    // Names are matched exactly. "ko-KR" selects Korean, but neutral "ko" and
                    // specific "en-US" both reach the default branch and get the US English base
                    // name. "en" is listed separately yet maps to the same base as the default.
                    switch (resourceCulture.Name)
                    {
                        case "ko-KR":
                            resource = "RenvoVio.X.Base.Resource.Resx.Survey_ko_KR";
                            // The type's Assembly tells the manager which assembly's embedded
                            // .resources to search. The base name string has to match that
                            // embedded resource's name for any lookup to succeed.
                            resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_ko_KR).Assembly);
                            break;
                        case "en":
                            resource = "RenvoVio.X.Base.Resource.Resx.Survey_en_US";
                            resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_en_US).Assembly);
                            break;
                        case "zh-CN":
                            resource = "RenvoVio.X.Base.Resource.Resx.Survey_zh_CN";
                            resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_zh_CN).Assembly);
                            break;
                        default:
                            resource = "RenvoVio.X.Base.Resource.Resx.Survey_en_US";
                            resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_en_US).Assembly);
                            break;
                    }
                }
                // When both fields were already set and the culture has a name, the existing
                // manager is returned untouched.
                return resourceMan;
            }
            // The supplied value is stored only when it equals the current non-null manager. In
            // every other case, including the first assignment, the value is set aside and a
            // manager is built from the culture instead, just as the getter would build one.
            set
            {
                if (object.Equals(null, resourceMan) || !object.Equals(value, resourceMan))
                {
                    // As in the getter, this converted name is consulted only if resourceCulture
                    // is null.
                    string lang = DependencyService.Get<ILocalize>().GetNativeToDotnetLanguage(RenvoVio.X.Base.Interface.Settings.GeneralSettingsLanguage);
                    if (resourceCulture == null)
                    {
                        resourceCulture = global::System.Globalization.CultureInfo.GetCultureInfo(lang);
                    }

                    string resource = "RenvoVio.X.Base.Resource.Resx.Survey_en_US";
                    // Same name-to-base mapping as the getter; the two switches have to be kept in
                    // step if a language is added.
                    switch (resourceCulture.Name)
                    {
                        case "ko-KR":
                            resource = "RenvoVio.X.Base.Resource.Resx.Survey_ko_KR";
                            resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_ko_KR).Assembly);
                            break;
                        case "en":
                            resource = "RenvoVio.X.Base.Resource.Resx.Survey_en_US";
                            resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_en_US).Assembly);
                            break;
                        case "zh-CN":
                            resource = "RenvoVio.X.Base.Resource.Resx.Survey_zh_CN";
                            resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_zh_CN).Assembly);
                            break;
                        default:
                            resource = "RenvoVio.X.Base.Resource.Resx.Survey_en_US";
                            resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_en_US).Assembly);
                            break;
                    }
                }
                else
                {
                    // Reached only when value is the very manager already held, so this assignment
                    // leaves state as it was.
                    resourceMan = value;
                }
            }
        }

        /// <summary>
        /// Unlike ResourceManager, this getter does not cache: each read queries the dependency
        /// service, replaces the culture, and builds a new manager.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // Reading the setting on every call is what lets a language change made elsewhere
                // take effect once Culture is read.
                string lang = DependencyService.Get<ILocalize>().GetNativeToDotnetLanguage(RenvoVio.X.Base.Interface.Settings.GeneralSettingsLanguage);
                // Any culture stored through the setter is discarded here in favor of the one
                // derived from the setting.
                resourceCulture = global::System.Globalization.CultureInfo.GetCultureInfo(lang);

                string resource = "RenvoVio.X.Base.Resource.Resx.Survey_en_US";
                // Identical mapping to the two switches above. For example, a setting that
                // converts to "zh-CN" produces the Chinese base name, while "zh-TW" falls to the
                // default and produces US English.
                switch (resourceCulture.Name)
                {
                    case "ko-KR":
                        resource = "RenvoVio.X.Base.Resource.Resx.Survey_ko_KR";
                        resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_ko_KR).Assembly);
                        break;
                    case "en":
                        resource = "RenvoVio.X.Base.Resource.Resx.Survey_en_US";
                        resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_en_US).Assembly);
                        break;
                    case "zh-CN":
                        resource = "RenvoVio.X.Base.Resource.Resx.Survey_zh_CN";
                        resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_zh_CN).Assembly);
                        break;
                    default:
                        resource = "RenvoVio.X.Base.Resource.Resx.Survey_en_US";
                        resourceMan = new global::System.Resources.ResourceManager(resource, typeof(Survey_en_US).Assembly);
                        break;
                }


                // Returns the freshly derived culture; resourceMan has been replaced as a side
                // effect.
                return resourceCulture;
            }
            set
            {
                // Only the culture is stored. The manager keeps its base name unless the new value
                // is null or has an empty Name, which forces ResourceManager to rebuild on its
                // next read. Example: with an English manager, setting ko-KR makes GetString
                // search ko-KR satellites of the English base, then fall back to its neutral
                // resources.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each string property follows this pattern. The ResourceManager getter is evaluated
        /// before the resourceCulture argument, so a culture it has just refilled is the one used
        /// for the lookup. GetString returns null when the key is absent from every resource set
        /// the manager falls back through.
        /// </summary>
        public static string survey_q_2_a_4
        {
            get
            {
                // The key is a string literal, separate from the property name. Renaming the resx
                // entry means editing this literal, and renaming the property alone does not
                // change which entry is read.
                return ResourceManager.GetString("survey_q_2_a_4", resourceCulture);
            }
        }
        /// <summary>
        /// Like its siblings, this getter performs a fresh lookup on each read with no caching of
        /// its own, so a culture change reaches it on the next access.
        /// </summary>
        public static string survey_q_1_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_2", resourceCulture);
            }
        }
        public static string survey_q_2_a_3_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_2_a_3_c_1", resourceCulture);
            }
        }
        public static string survey_title_2
        {
            get
            {
                return ResourceManager.GetString("survey_title_2", resourceCulture);
            }
        }
        public static string survey_q_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_2", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_2_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_2_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_1_a_3
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1_a_3", resourceCulture);
            }
        }
        public static string survey_q_3_c_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_c_2", resourceCulture);
            }
        }
        public static string survey_title_1
        {
            get
            {
                return ResourceManager.GetString("survey_title_1", resourceCulture);
            }
        }
        public static string survey_q_3_a_3
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_3", resourceCulture);
            }
        }
        public static string survey_q_3_a_6_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_6_c_1", resourceCulture);
            }
        }
        public static string survey_q_2_a_3
        {
            get
            {
                return ResourceManager.GetString("survey_q_2_a_3", resourceCulture);
            }
        }
        public static string survey_q_1_1_a_5
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1_a_5", resourceCulture);
            }
        }
        public static string survey_q_1_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1", resourceCulture);
            }
        }
        public static string survey_q_1_2_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_2_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_1_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_1_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_1_a_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1_a_2", resourceCulture);
            }
        }
        public static string survey_q_3_a_2_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_2_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_3_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_c_1", resourceCulture);
            }
        }
        /// <summary>
        /// Returns the resource text for key "survey_q_1" under the current resourceCulture. If
        /// that culture has no entry, the manager's neutral fallback supplies it.
        /// </summary>
        public static string survey_q_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1", resourceCulture);
            }
        }
        public static string survey_q_2_c_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_2_c_2", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_5
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_5", resourceCulture);
            }
        }
        public static string survey_q_3_a_1_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_1_c_1", resourceCulture);
            }
        }
        public static string survey_q_3_a_5
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_5", resourceCulture);
            }
        }
        public static string survey_q_1_1_a_4
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1_a_4", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_2", resourceCulture);
            }
        }
        public static string survey_q_1_1_a_8
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1_a_8", resourceCulture);
            }
        }
        public static string survey_q_1_1_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_3
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_3", resourceCulture);
            }
        }
        public static string survey_q_1_2_a_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_2_a_2", resourceCulture);
            }
        }
        public static string survey_q_3_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_5_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_5_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_2_a_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_2_a_1", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_4
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_4", resourceCulture);
            }
        }
        public static string survey_q_1_2_a_4
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_2_a_4", resourceCulture);
            }
        }
        public static string survey_q_1_1_a_7
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1_a_7", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_1", resourceCulture);
            }
        }
        public static string survey_q_3_a_5_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_5_c_1", resourceCulture);
            }
        }
        public static string survey_q_3_a_3_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_3_c_1", resourceCulture);
            }
        }
        public static string survey_q_2_a_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_2_a_1", resourceCulture);
            }
        }
        public static string survey_q_1_2_a_3
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_2_a_3", resourceCulture);
            }
        }
        public static string survey_q_2_a_4_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_2_a_4_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_1_a_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1_a_1", resourceCulture);
            }
        }
        /// <summary>
        /// Lookup follows the same receiver-then-argument order as every accessor, so it triggers
        /// the lazy build when resourceMan is still null.
        /// </summary>
        public static string survey_q_1_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_4_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_4_c_1", resourceCulture);
            }
        }
        public static string survey_q_1_1_a_6
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_1_a_6", resourceCulture);
            }
        }
        public static string survey_q_3_a_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_2", resourceCulture);
            }
        }
        public static string survey_q_1_3
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3", resourceCulture);
            }
        }
        public static string survey_q_2_a_1_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_2_a_1_c_1", resourceCulture);
            }
        }
        public static string survey_q_3_a_4
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_4", resourceCulture);
            }
        }
        public static string survey_q_3_a_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_1", resourceCulture);
            }
        }
        public static string survey_q_1_3_a_3_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_1_3_a_3_c_1", resourceCulture);
            }
        }
        public static string survey_q_2_a_2_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_2_a_2_c_1", resourceCulture);
            }
        }
        public static string survey_q_3_a_6
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_6", resourceCulture);
            }
        }
        public static string survey_q_2_a_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_2_a_2", resourceCulture);
            }
        }
        public static string survey_q_3_a_4_c_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_3_a_4_c_1", resourceCulture);
            }
        }
        /// <summary>
        /// Builds the manager on first use if no earlier member has done so; otherwise it reuses
        /// the shared instance chosen by the last switch that ran.
        /// </summary>
        public static string survey_q_3
        {
            get
            {
                return ResourceManager.GetString("survey_q_3", resourceCulture);
            }
        }
        /// <summary>
        /// The survey_q_4 keys, like every other key here, must exist in the resource set for the
        /// selected base name, or in its fallback, for a non-null result.
        /// </summary>
        public static string survey_q_4
        {
            get
            {
                return ResourceManager.GetString("survey_q_4", resourceCulture);
            }
        }
        public static string survey_q_4_a_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_4_a_1", resourceCulture);
            }
        }

        public static string survey_q_4_a_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_4_a_2", resourceCulture);
            }
        }
        public static string survey_q_4_a_3
        {
            get
            {
                return ResourceManager.GetString("survey_q_4_a_3", resourceCulture);
            }
        }
        public static string survey_q_4_a_4
        {
            get
            {
                return ResourceManager.GetString("survey_q_4_a_4", resourceCulture);
            }
        }
        public static string survey_q_4_a_5
        {
            get
            {
                return ResourceManager.GetString("survey_q_4_a_5", resourceCulture);
            }
        }
        public static string survey_q_4_a_6
        {
            get
            {
                return ResourceManager.GetString("survey_q_4_a_6", resourceCulture);
            }
        }

        public static string survey_q_4_a_7
        {
            get
            {
                return ResourceManager.GetString("survey_q_4_a_7", resourceCulture);
            }
        }

        public static string survey_q_4_a_8
        {
            get
            {
                return ResourceManager.GetString("survey_q_4_a_8", resourceCulture);
            }
        }
        public static string survey_q_4_a_9
        {
            get
            {
                return ResourceManager.GetString("survey_q_4_a_9", resourceCulture);
            }
        }
        /// <summary>
        /// Reads through the same shared fields as all other accessors. A Culture read between two
        /// of these calls can make them return text in different languages.
        /// </summary>
        public static string survey_q_5
        {
            get
            {
                return ResourceManager.GetString("survey_q_5", resourceCulture);
            }
        }
        public static string survey_q_5_a_1
        {
            get
            {
                return ResourceManager.GetString("survey_q_5_a_1", resourceCulture);
            }
        }
        /// <summary>
        /// Last accessor. A key added to the resx files needs a matching property with the same
        /// literal before code can read it through this class.
        /// </summary>
        public static string survey_q_5_a_2
        {
            get
            {
                return ResourceManager.GetString("survey_q_5_a_2", resourceCulture);
            }
        }

    }
}
