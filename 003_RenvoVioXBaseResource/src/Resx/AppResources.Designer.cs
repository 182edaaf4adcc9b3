#pragma warning disable 1591

using System.Globalization;

namespace RenvoVio.X.Base.Resource.Resx {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public AppResources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null) || object.ReferenceEquals(resourceCulture, null) || string.IsNullOrEmpty(resourceCulture.Name)==true)
                {
                    var localize = Xamarin.Forms.DependencyService.Get<RenvoVio.X.Base.Resource.ILocalize>();
                    //네이티브 국가코드 가져오기
                    var strLcoaleNative = localize.GetNativeToDotnetLanguage(Interface.Settings.GeneralSettingsLanguage);
                    if (resourceCulture == null)
                        resourceCulture = CultureInfo.GetCultureInfo(strLcoaleNative);

                    var resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                    switch (resourceCulture.Name)
                    {
                        case ("ko-KR"):
                            resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_ko_KR";
                            resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_ko_KR).Assembly);

                            break;

                        case ("en"):
                            resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                            resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_en_US).Assembly);

                            break;

                        case ("zh-CN"):
                            resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_zh_CN";
                            resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_zh_CN).Assembly);

                            break;

                        default:
                            resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                            resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_en_US).Assembly);

                            break;
                    }
                }
                return resourceMan;
            }
            set
            {
                if (object.ReferenceEquals(resourceMan, null) || object.ReferenceEquals(resourceMan, null) == false && object.ReferenceEquals(value, resourceMan) == false)
                {
                    var localize = Xamarin.Forms.DependencyService.Get<RenvoVio.X.Base.Resource.ILocalize>();
                    //네이티브 국가코드 가져오기
                    var strLcoaleNative = localize.GetNativeToDotnetLanguage(Interface.Settings.GeneralSettingsLanguage);

                    //네이티브 국가코드 String을 CultureInfo로 변경
                    if (resourceCulture == null)
                        resourceCulture = CultureInfo.GetCultureInfo(strLcoaleNative);

                    var resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                    switch (resourceCulture.Name)
                    {
                        case ("ko-KR"):
                            resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_ko_KR";
                            resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_ko_KR).Assembly);

                            break;

                        case ("en"):
                            resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                            resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_en_US).Assembly);

                            break;

                        case ("zh-CN"):
                            resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_zh_CN";
                            resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_zh_CN).Assembly);

                            break;

                        default:
                            resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                            resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_en_US).Assembly);

                            break;
                    }
                }
                else
                {
                    resourceMan = value;
                }
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get
            {
                var localize = Xamarin.Forms.DependencyService.Get<RenvoVio.X.Base.Resource.ILocalize>();
                //네이티브 국가코드 가져오기
                var strLcoaleNative = localize.GetNativeToDotnetLanguage(Interface.Settings.GeneralSettingsLanguage);
                resourceCulture = CultureInfo.GetCultureInfo(strLcoaleNative);

                var resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                switch (resourceCulture.Name)
                {
                    case ("ko-KR"):
                        resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_ko_KR";
                        resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_ko_KR).Assembly);

                        break;

                    case ("en"):
                        resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                        resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_en_US).Assembly);

                        break;

                    case ("zh-CN"):
                        resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_zh_CN";
                        resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_zh_CN).Assembly);

                        break;

                    default:
                        resFileName = "RenvoVio.X.Base.Resource.Resx.AppResources_en_US";
                        resourceMan = new System.Resources.ResourceManager(resFileName, typeof(AppResources_en_US).Assembly);

                        break;
                }
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No記録
        /// </summary>
        public static string challenge_mission_diary_5 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_11 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welvetra score
        /// </summary>
        public static string challenge_Mission_summaryview_8 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 作戦状況
        /// </summary>
        public static string challenge_Mission_summaryview_11 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have been registered successfully. Would you like to join the leaderboard? Data will be updated every 24 hours.
        /// </summary>
        public static string challenge_mission_mymission_20 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Term
        /// </summary>
        public static string challenge_main_mainview_16 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_editprofile_7 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Progress Info
        /// </summary>
        public static string challenge_main_challengeinbody_6 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What is Mission?
        /// </summary>
        public static string challenge_mission_detaillist_2 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Summary
        /// </summary>
        public static string challenge_mission_myranking_2 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Points
        /// </summary>
        public static string challenge_mission_myranking_3 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary
        /// </summary>
        public static string challenge_mission_myreport_19 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Best 30min walking
        /// </summary>
        public static string challenge_mission_myranking_6 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge
        /// </summary>
        public static string common_string_22 {
            get {
                return ResourceManager.GetString("common_string_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HometrainingVideo
        /// </summary>
        public static string challenge_main_entrychallengepage_35 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Best muscle exercise
        /// </summary>
        public static string challenge_mission_myranking_5 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join Ranking?
        /// </summary>
        public static string challenge_mission_mymission_9 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge %1$s Covid_19
        /// </summary>
        public static string challenge_main_inchallengepage_9 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Covid_19 MissionDay %1$s
        /// </summary>
        public static string challenge_mission_mymission_56 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_56", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %1$s 種類以上再開催しました
        /// </summary>
        public static string challenge_mission_mymission_46 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_46", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designated by Point
        /// </summary>
        public static string challenge_mission_mymission_36 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_36", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_26 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_16 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Profile
        /// </summary>
        public static string challenge_main_editprofile_6 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nutrition &amp; Exercise Guide
        /// </summary>
        public static string challenge_main_NutritionExerciseGuide_1 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Exercise
        /// </summary>
        public static string challenge_main_challengeinbodyranking_20 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join Event
        /// </summary>
        public static string common_string_25 {
            get {
                return ResourceManager.GetString("common_string_25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DIET CORRECTION
        /// </summary>
        public static string challenge_main_entrychallengepage_34 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_34", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Powered by:
        /// </summary>
        public static string challenge_mission_detaillist_26 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diary
        /// </summary>
        public static string common_string_11 {
            get {
                return ResourceManager.GetString("common_string_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HOW TO BODY RECOMPOSITION
        /// </summary>
        public static string challenge_main_entrychallengepage_20 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Badge
        /// </summary>
        public static string challenge_badge_1 {
            get {
                return ResourceManager.GetString("challenge_badge_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard
        /// </summary>
        public static string challenge_main_mainview_15 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Information
        /// </summary>
        public static string challenge_mission_detaillist_21 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information
        /// </summary>
        public static string challenge_main_mainview_New_4 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Profile
        /// </summary>
        public static string challenge_main_editprofile_9 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_detaillist_19 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string challenge_welvetra_notgoalview_3 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission
        /// </summary>
        public static string challenge_mission_missionlibrary_1 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Goal Achievement
        /// </summary>
        public static string challenge_main_entrychallengepage_3 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Points
        /// </summary>
        public static string challenge_main_challengeinbodyrankinggraph_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyrankinggraph_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High protein m enu
        /// </summary>
        public static string challenge_mission_mymission_53 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_53", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designated by Point
        /// </summary>
        public static string challenge_mission_mymission_43 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_43", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designated by Point
        /// </summary>
        public static string challenge_mission_mymission_33 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_33", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_27 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_27", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_13 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WELVETRA CHALLENGE
        /// </summary>
        public static string challenge_main_entrychallengepage_6 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Since this event is designed to foster a healthy competition below are some of the rules that we set in place.
        ///However, the ultimate goal is to challenge yourself to lose fat and gain muscle. Must input Day 1 data in WelveTra APP at most TWO days after going on the chal [rest of string was truncated]&quot;;.
        /// </summary>
        public static string challenge_mission_detaillist_33 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_33", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_today_6 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Profile
        /// </summary>
        public static string challenge_main_editprofile_8 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission Completion
        /// </summary>
        public static string challenge_Mission_summaryview_1 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Period
        /// </summary>
        public static string challenge_mission_detaillist_4 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diary
        /// </summary>
        public static string challenge_mission_mymission_23 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge %1$s Covid_19
        /// </summary>
        public static string challenge_mission_mymission_10 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Diary %1$s
        /// </summary>
        public static string challenge_mission_myreport_5 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel
        /// </summary>
        public static string common_string_2 {
            get {
                return ResourceManager.GetString("common_string_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Points
        /// </summary>
        public static string challenge_main_challengeinbodyrankinggraph_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyrankinggraph_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenger Information
        /// </summary>
        public static string challenge_main_challengerprofile_5 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HOME MEAL KIT DIET
        /// </summary>
        public static string challenge_main_entrychallengepage_26 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_mainview_10 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account
        /// </summary>
        public static string challenge_main_mainview_9 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account
        /// </summary>
        public static string challenge_main_mainview_8 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Complete Today&apos;s Missions
        /// </summary>
        public static string challenge_mission_mymission_8 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_myreport_9 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Exercise
        /// </summary>
        public static string challenge_main_challengeinbodyranking_23 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Guide
        /// </summary>
        public static string challenge_mission_detaillist_29 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_29", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallenge_premium_5 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nutrition &amp; Exercise Guide
        /// </summary>
        public static string challenge_main_NutritionExerciseGuide_2 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission
        /// </summary>
        public static string challenge_main_mainview_1 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string challenge_welvetra_challengegoalview_4 {
            get {
                return ResourceManager.GetString("challenge_welvetra_challengegoalview_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information
        /// </summary>
        public static string challenge_main_mainview_3 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Term
        /// </summary>
        public static string challenge_main_mainview_2 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guide
        /// </summary>
        public static string challenge_main_mainview_5 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guide
        /// </summary>
        public static string challenge_main_mainview_4 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_mainview_7 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_mainview_6 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rewards
        /// </summary>
        public static string challenge_main_mainview_New_9 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission Details
        /// </summary>
        public static string challenge_mission_detail_3 {
            get {
                return ResourceManager.GetString("challenge_mission_detail_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you have not participated in previous Premium Championship events, you can enter this event to challenge yourself by discovering healthy weight. Go ahead, set your goals and become more healthy!
        ///
        ///Note:  Weight % Lean Mass are based on the specific person&apos;s condition, life style, I want to recommend that participants calmly review proper nutrition as well as consult a professional coach to ensure sufficient measures are taken to match your  [rest of string was truncated]&quot;;.
        /// </summary>
        public static string challenge_main_inchallenge_premium_6 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Goal
        /// </summary>
        public static string challenge_welvetra_goal_achievement_1 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Nutrition Diary
        /// </summary>
        public static string challenge_mission_mymission_50 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_50", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_7 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_6 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_5 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_4 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_3 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_2 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_1 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_myreport_8 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CHALLENGE
        /// </summary>
        public static string challenge_main_entrychallengepage_51 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_51", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nutrition &amp; Exercise Guide
        /// </summary>
        public static string challenge_main_NutritionExerciseGuide_4 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_48 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_48", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PROTEIN HIGH DIET
        /// </summary>
        public static string challenge_main_entrychallengepage_45 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_45", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Overview
        /// </summary>
        public static string challenge_main_challengerprofile_8 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available to participate only in the same country as the second
        /// </summary>
        public static string challenge_main_selectchallengepage_4 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_editprofilenew_8 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_mission_detaillist_25 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_22 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Progress Info
        /// </summary>
        public static string challenge_main_challengeinbody_9 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_17 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission Library
        /// </summary>
        public static string challenge_mission_missionlibrary_8 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_18 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase Muscle Mass, Decrease Fat Mass
        /// </summary>
        public static string challenge_main_mainview_New_11 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to challenge
        /// </summary>
        public static string challenge_mission_detaillist_18 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Diary %1$s
        /// </summary>
        public static string challenge_mission_diary_7 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Online Event 1&apos;st Open then Do not select this event
        /// </summary>
        public static string challenge_main_selectchallengepage_5 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet Method Guide
        /// </summary>
        public static string challenge_mission_detaillist_36 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_36", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HOME TRAINING
        /// </summary>
        public static string challenge_main_entrychallengepage_2 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise Method Guide
        /// </summary>
        public static string challenge_mission_detaillist_37 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_37", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_today_2 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HOW TO BODY RECOMPOSITION
        /// </summary>
        public static string challenge_main_entrychallengepage_13 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information
        /// </summary>
        public static string challenge_Mission_summaryview_5 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HOME MEAL KIT DIET
        /// </summary>
        public static string challenge_main_entrychallengepage_48 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_48", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Days per Event: %1$s Day
        /// </summary>
        public static string challenge_main_challengerprofile_11 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Progress Info
        /// </summary>
        public static string challenge_main_challengeinbody_8 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to yuck
        /// </summary>
        public static string common_string_6 {
            get {
                return ResourceManager.GetString("common_string_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_9 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Badge
        /// </summary>
        public static string challenge_badge_2 {
            get {
                return ResourceManager.GetString("challenge_badge_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_19 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missions left for today. Record today&apos;s missions to participate in the ranking board.
        /// </summary>
        public static string challenge_mission_detaillist_6 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string challenge_welvetra_goal_achievement_2 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_21 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_22 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_23 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details
        /// </summary>
        public static string challenge_mission_detaillist_32 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_32", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string challenge_welvetra_notgoalview_4 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DIET ASSISTANT
        /// </summary>
        public static string challenge_main_entrychallengepage_32 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_32", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK
        /// </summary>
        public static string common_string_1 {
            get {
                return ResourceManager.GetString("common_string_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Missions: %1$s
        /// </summary>
        public static string challenge_mission_missionlibrary_11 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_12 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can check it out in the EVENT completion certificate.
        /// </summary>
        public static string challenge_mission_missionlibrary_12 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string challenge_welvetra_goal_achievement_6 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HOWTO
        /// </summary>
        public static string challenge_main_challengeachievement_3 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FUN
        /// </summary>
        public static string challenge_main_challengeachievement_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HEALTH
        /// </summary>
        public static string challenge_main_challengeachievement_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PRACTICE
        /// </summary>
        public static string challenge_main_challengeachievement_6 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RESULT
        /// </summary>
        public static string challenge_main_challengeachievement_5 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TIP
        /// </summary>
        public static string challenge_main_challengeachievement_4 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Missions: %1$s
        /// </summary>
        public static string challenge_mission_missionlibrary_2 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the diet method and exercise method reflected in the %1$s schedule through the guide tab at the bottom, so let&apos;s go healthy.
        /// </summary>
        public static string challenge_mission_detaillist_28 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet Method Guide
        /// </summary>
        public static string challenge_main_mainview_New_15 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_4 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_19 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Badge
        /// </summary>
        public static string challenge_badge_3 {
            get {
                return ResourceManager.GetString("challenge_badge_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ranking Exercise
        /// </summary>
        public static string challenge_mission_detaillist_15 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_11 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Graph
        /// </summary>
        public static string challenge_main_challengeinbodymap_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodymap_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calm Personal Performance
        /// </summary>
        public static string challenge_mission_myranking_1 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Terms of the Championship in HOME
        /// </summary>
        public static string challenge_mission_detaillist_30 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_editprofilenew_4 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Profile
        /// </summary>
        public static string challenge_main_mainview_19 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DIET &amp; TRAINING
        /// </summary>
        public static string challenge_main_entrychallengepage_10 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise %1$s cal
        /// </summary>
        public static string challenge_welvetra_goal_achievement_10 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Set
        /// </summary>
        public static string challenge_mission_missionlibrary_5 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_18 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_19 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_14 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_15 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nutrition
        /// </summary>
        public static string challenge_main_challengeinbodyranking_14 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Exercise
        /// </summary>
        public static string challenge_mission_mymission_37 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_37", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Exercise
        /// </summary>
        public static string challenge_mission_mymission_27 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_27", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Exercise
        /// </summary>
        public static string challenge_mission_mymission_17 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_12 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_13 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_28 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save
        /// </summary>
        public static string common_string_33 {
            get {
                return ResourceManager.GetString("common_string_33", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calorie deficit: %1$s cal
        /// </summary>
        public static string challenge_welvetra_goal_achievement_8 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save
        /// </summary>
        public static string challenge_main_editprofile_12 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_5 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Profile
        /// </summary>
        public static string challenge_main_editprofile_10 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_today_5 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Nutrition &amp; Exercise Diary
        /// </summary>
        public static string challenge_main_mainview_New_7 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Profile
        /// </summary>
        public static string challenge_main_challengerprofile_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Ranking
        /// </summary>
        public static string challenge_main_challengeinbodyranking_15 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 해당 대회 환경에 적합하지 않은 미션입니다
        /// </summary>
        public static string common_string_28 {
            get {
                return ResourceManager.GetString("common_string_28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to During Event
        /// </summary>
        public static string challenge_main_mainview_14 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submit
        /// </summary>
        public static string common_string_5 {
            get {
                return ResourceManager.GetString("common_string_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CHALLENGE 1
        /// </summary>
        public static string challenge_mission_detaillist_31 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_31", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_challengeinbodyranking_29 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_29", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard
        /// </summary>
        public static string challenge_Mission_summaryview_3 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission Library
        /// </summary>
        public static string challenge_mission_missionlibrary_6 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_editprofilenew_7 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenger deleted successfully.
        /// </summary>
        public static string common_string_24 {
            get {
                return ResourceManager.GetString("common_string_24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_54 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_54", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protein
        /// </summary>
        public static string challenge_main_challengeinbodyranking_8 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_34 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_34", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %1$s Covid_19
        /// </summary>
        public static string challenge_main_challengeinbodyranking_16 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_14 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission Library
        /// </summary>
        public static string challenge_mission_missionlibrary_4 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Profile
        /// </summary>
        public static string challenge_main_challengerprofile_10 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fat
        /// </summary>
        public static string challenge_welvetra_notgoalview_5 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HOW TO Properly exercise
        /// </summary>
        public static string challenge_main_entrychallengepage_21 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notice
        /// </summary>
        public static string common_string_10 {
            get {
                return ResourceManager.GetString("common_string_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge %1$s Covid_19
        /// </summary>
        public static string challenge_main_inchallengepage_10 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The challenger has been deleted.
        /// </summary>
        public static string common_string_27 {
            get {
                return ResourceManager.GetString("common_string_27", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save
        /// </summary>
        public static string challenge_main_editprofile_11 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to edit
        /// </summary>
        public static string common_string_15 {
            get {
                return ResourceManager.GetString("common_string_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_badge_detail_4 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protein
        /// </summary>
        public static string challenge_main_challengeinbodyranking_17 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK
        /// </summary>
        public static string common_string_13 {
            get {
                return ResourceManager.GetString("common_string_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Missions
        /// </summary>
        public static string challenge_main_mainview_13 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Performance Tips
        /// </summary>
        public static string challenge_mission_detaillist_39 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Exercise
        /// </summary>
        public static string challenge_mission_missionlibrary_3 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenger Information
        /// </summary>
        public static string challenge_main_challengerprofile_4 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_myreport_4 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What is Covid_19 Mission?
        /// </summary>
        public static string challenge_mission_detail_2 {
            get {
                return ResourceManager.GetString("challenge_mission_detail_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_20 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HOME TRAINING
        /// </summary>
        public static string challenge_main_entrychallengepage_39 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Progress Info
        /// </summary>
        public static string challenge_main_challengeinbody_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Diet
        /// </summary>
        public static string challenge_mission_mymission_51 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_51", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Diet
        /// </summary>
        public static string challenge_mission_mymission_41 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_41", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string challenge_badge_detail_5 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_21 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_11 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_10 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Recorded Diet
        /// </summary>
        public static string common_string_12 {
            get {
                return ResourceManager.GetString("common_string_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_25 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fat
        /// </summary>
        public static string challenge_welvetra_notgoalview_1 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protein
        /// </summary>
        public static string challenge_main_challengeinbodyranking_24 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OFLINE DASHBOARD 1&apos;st Open then&lt;br&gt; Select this event.
        /// </summary>
        public static string challenge_main_selectchallengepage_8 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lose fat
        /// </summary>
        public static string challenge_welvetra_goal_achievement_4 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_editprofile_1 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Missions
        /// </summary>
        public static string challenge_main_challengeinbodyranking_25 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CHALLENGER GUIDE
        /// </summary>
        public static string challenge_main_entrychallengepage_1 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checklist
        /// </summary>
        public static string challenge_mission_mymission_today_1 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet &amp; Exercise
        /// </summary>
        public static string challenge_mission_myreport_7 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MUSCLE BUILDING
        /// </summary>
        public static string challenge_main_entrychallengepage_24 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SENIOR CHALLENGE
        /// </summary>
        public static string challenge_main_entrychallengepage_38 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_38", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transferring group is already full.
        /// </summary>
        public static string challenge_main_challengerprofile_7 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_diary_4 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redirectoriginalgroup
        /// </summary>
        public static string challenge_main_inchallengepage_2 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercises Recorded
        /// </summary>
        public static string challenge_mission_diary_6 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Id
        /// </summary>
        public static string common_string_9 {
            get {
                return ResourceManager.GetString("common_string_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Online หน้า ได้ ทั้ง DIET &amp; TRAINING
        /// </summary>
        public static string challenge_main_entrychallengepage_4 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Diet Recorded
        /// </summary>
        public static string challenge_mission_diary_1 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_today_4 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Exercises Recorded
        /// </summary>
        public static string challenge_mission_diary_3 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Badge
        /// </summary>
        public static string challenge_badge_4 {
            get {
                return ResourceManager.GetString("challenge_badge_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_diary_8 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to REMOVE 4KG
        /// </summary>
        public static string challenge_main_entrychallengepage_50 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_50", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete
        /// </summary>
        public static string common_string_4 {
            get {
                return ResourceManager.GetString("common_string_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rewards
        /// </summary>
        public static string challenge_main_mainview_New_12 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_myreport_6 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard %1$s/%2$s
        /// </summary>
        public static string challenge_Mission_summaryview_2 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_3 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WATER DIET TRAINING
        /// </summary>
        public static string challenge_main_entrychallengepage_22 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string common_string_14 {
            get {
                return ResourceManager.GetString("common_string_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to During Event
        /// </summary>
        public static string challenge_main_inchallenge_premium_11 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string challenge_welvetra_goal_achievement_5 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Diary
        /// </summary>
        public static string challenge_mission_diary_2 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guide
        /// </summary>
        public static string challenge_mission_detaillist_7 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_60 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_60", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge homepage
        /// </summary>
        public static string challenge_main_entrychallengepage_43 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_43", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_editprofile_3 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_17 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_14 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_15 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_12 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_13 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_10 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missions have been recorded today.
        ///You can check it again in Tomorrow&apos;s Missions.
        /// </summary>
        public static string challenge_mission_mymission_57 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_57", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save
        /// </summary>
        public static string common_string_17 {
            get {
                return ResourceManager.GetString("common_string_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Profile
        /// </summary>
        public static string challenge_main_editprofilenew_2 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_18 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission Library
        /// </summary>
        public static string challenge_mission_missionlibrary_9 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Profile
        /// </summary>
        public static string challenge_main_editprofilenew_3 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_mission_detaillist_14 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise Method Guide
        /// </summary>
        public static string challenge_mission_detaillist_38 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_38", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nutrition &amp; Exercise Guide
        /// </summary>
        public static string challenge_main_NutritionExerciseGuide_3 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_mission_mymission_31 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_31", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet Method Guide
        /// </summary>
        public static string challenge_main_mainview_New_5 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Profile
        /// </summary>
        public static string challenge_main_editprofilenew_6 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Account
        /// </summary>
        public static string challenge_main_editprofile_2 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string challenge_welvetra_goal_achievement_7 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_24 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smooth Personal Performance
        /// </summary>
        public static string challenge_main_inchallenge_premium_22 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_1 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enters Personal Performance Improvement
        /// </summary>
        public static string challenge_main_inchallenge_premium_20 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attainment
        /// </summary>
        public static string challenge_main_inchallenge_premium_21 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I agree to the provision of personal information.
        /// </summary>
        public static string common_string_16 {
            get {
                return ResourceManager.GetString("common_string_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_29 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_29", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_42 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_42", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_7 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missions left for today : {0} Please check!
        /// </summary>
        public static string challenge_main_challengeinbodyranking_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Difficulty: %1$s
        /// </summary>
        public static string challenge_mission_detaillist_20 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missions left for today. Record today&apos;s missions to participate in the ranking board.
        /// </summary>
        public static string challenge_mission_detaillist_8 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving
        /// </summary>
        public static string common_string_34 {
            get {
                return ResourceManager.GetString("common_string_34", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_main_entrychallengepage_41 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_41", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fat
        /// </summary>
        public static string challenge_welvetra_notgoalview_6 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenger
        /// </summary>
        public static string challenge_main_mainview_18 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_6 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MEAL KIT
        /// </summary>
        public static string challenge_main_entrychallengepage_28 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_myranking_4 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Guide
        /// </summary>
        public static string challenge_mission_detaillist_12 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Complete Diet &amp; Exercise
        /// </summary>
        public static string common_string_8 {
            get {
                return ResourceManager.GetString("common_string_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight
        /// </summary>
        public static string challenge_welvetra_challengegoalview_1 {
            get {
                return ResourceManager.GetString("challenge_welvetra_challengegoalview_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission completion status is not automatically reflected in the ranking.
        ///Please click the Diary button on the NEW tab to fill out today&apos;s mission and be placed in the ranking.
        /// </summary>
        public static string challenge_mission_detaillist_24 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rewards
        /// </summary>
        public static string challenge_main_mainview_New_14 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Health Recovery
        /// </summary>
        public static string challenge_mission_mymission_40 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_40", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The mission has been recorded.
        ///Please click the Diary button on the NEW tab to edit the record.
        /// </summary>
        public static string challenge_mission_mymission_58 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_58", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HEALTH ACHIEVEMENT
        /// </summary>
        public static string challenge_main_entrychallengepage_40 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_40", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designated by Point
        /// </summary>
        public static string challenge_mission_mymission_38 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_38", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designated by Point
        /// </summary>
        public static string challenge_mission_mymission_28 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designated by Point
        /// </summary>
        public static string challenge_mission_mymission_18 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Good
        /// </summary>
        public static string common_string_3 {
            get {
                return ResourceManager.GetString("common_string_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Guide
        /// </summary>
        public static string challenge_mission_detaillist_35 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_16 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_7 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard
        /// </summary>
        public static string challenge_mission_missionlibrary_10 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consultation after RenvoVio Data input
        /// </summary>
        public static string challenge_welvetra_summaryview_2 {
            get {
                return ResourceManager.GetString("challenge_welvetra_summaryview_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Missions Recorded
        /// </summary>
        public static string challenge_mission_myreport_1 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applying
        /// </summary>
        public static string challenge_main_entrychallengepage_17 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The gate is%1$d April 4th 18:00 OPEN
        /// </summary>
        public static string challenge_main_selectchallengepage_2 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 미션 난이도
        /// </summary>
        public static string challenge_mission_detaillist_1 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_47 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_47", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_welvetra_challengegoalview_3 {
            get {
                return ResourceManager.GetString("challenge_welvetra_challengegoalview_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_47 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_47", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission
        /// </summary>
        public static string challenge_main_mainview_17 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_8 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_8 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_4 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protein off!
        /// </summary>
        public static string challenge_main_mainview_New_2 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %1$s Covid_19
        /// </summary>
        public static string challenge_mission_myreport_2 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Examples of Guide Enforcement
        /// </summary>
        public static string challenge_main_entrychallengepage_16 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nutrition &amp; Exercise Guide
        /// </summary>
        public static string challenge_mission_missionlibrary_7 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What is WELVETRA CHALLENGE?
        /// </summary>
        public static string challenge_main_selectchallengepage_3 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ranking Diet
        /// </summary>
        public static string challenge_mission_detaillist_10 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_55 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_55", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_45 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_45", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_35 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_25 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_15 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DIET &amp; EXERCISE
        /// </summary>
        public static string challenge_main_entrychallengepage_46 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_46", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to try again later.
        /// </summary>
        public static string common_string_26 {
            get {
                return ResourceManager.GetString("common_string_26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Difficulty: %1$s
        /// </summary>
        public static string challenge_mission_detaillist_13 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_5 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_5 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_15 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenger Information
        /// </summary>
        public static string challenge_main_challengerprofile_3 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_mainview_12 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_mainview_New_16 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is not the mission which is suitable for this event environment.
        /// </summary>
        public static string common_string_29 {
            get {
                return ResourceManager.GetString("common_string_29", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day direct
        /// </summary>
        public static string challenge_main_selectchallengepage_7 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_16 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_14 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Challenge
        /// </summary>
        public static string challenge_mission_mymission_today_3 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What is Mission?
        /// </summary>
        public static string challenge_mission_detail_1 {
            get {
                return ResourceManager.GetString("challenge_mission_detail_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Online Event 1&apos;st open then Select the corresponding Event!
        /// </summary>
        public static string challenge_main_selectchallengepage_1 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_52 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_52", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_42 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_42", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_32 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_32", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_22 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_12 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review your fan of your body track progress in the diary!
        /// </summary>
        public static string challenge_welvetra_summaryview_3 {
            get {
                return ResourceManager.GetString("challenge_welvetra_summaryview_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next
        /// </summary>
        public static string common_string_7 {
            get {
                return ResourceManager.GetString("common_string_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_44 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_44", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ranking Exercise
        /// </summary>
        public static string challenge_mission_detaillist_23 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_24 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Diet
        /// </summary>
        public static string challenge_Mission_summaryview_6 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet Completion
        /// </summary>
        public static string common_string_19 {
            get {
                return ResourceManager.GetString("common_string_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_mission_mymission_24 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 지난 6주정도는 매주 토요일 진행해왔고 이번주엔 레벨업을 위해 전날인 금요일에 진행해요
        /// </summary>
        public static string challenge_mission_detaillist_3 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PERFORMED ACHIEVEMENT
        /// </summary>
        public static string challenge_main_inchallenge_premium_23 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggregation group
        /// </summary>
        public static string challenge_main_selectchallengepage_6 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_challengerprofile_6 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string common_string_30 {
            get {
                return ResourceManager.GetString("common_string_30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MUSCLE BUILD &amp; FAT IS BURNING
        /// </summary>
        public static string challenge_main_entrychallengepage_52 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_52", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Board
        /// </summary>
        public static string challenge_main_mainview_11 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ranking
        /// </summary>
        public static string challenge_main_challengeinbodyranking_11 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_myreport_3 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_33 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_33", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallenge_premium_4 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Milestone
        /// </summary>
        public static string common_string_21 {
            get {
                return ResourceManager.GetString("common_string_21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet Completion
        /// </summary>
        public static string common_string_18 {
            get {
                return ResourceManager.GetString("common_string_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet Records
        /// </summary>
        public static string challenge_main_inchallenge_premium_2 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Guide
        /// </summary>
        public static string challenge_mission_detail_4 {
            get {
                return ResourceManager.GetString("challenge_mission_detail_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise Records
        /// </summary>
        public static string challenge_main_inchallenge_premium_3 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean Combination
        /// </summary>
        public static string challenge_mission_detaillist_11 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Information
        /// </summary>
        public static string challenge_main_challengeinbody_3 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ranking Diet
        /// </summary>
        public static string challenge_mission_detaillist_17 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard
        /// </summary>
        public static string challenge_main_challengeinbodyranking_12 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_editprofilenew_5 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenger Information
        /// </summary>
        public static string challenge_main_challengerprofile_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet Status
        /// </summary>
        public static string challenge_mission_myreport_18 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Exercise
        /// </summary>
        public static string challenge_Mission_summaryview_9 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard
        /// </summary>
        public static string challenge_main_challengeinbodyranking_9 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} : Suspended until
        /// </summary>
        public static string challenge_mission_myreport_15 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to review
        /// </summary>
        public static string challenge_mission_myreport_14 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data transfer error or change in Challenge Event data
        /// </summary>
        public static string challenge_mission_myreport_17 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to network  something gone wrong.  Check your  network
        /// </summary>
        public static string challenge_mission_myreport_16 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1st place
        /// </summary>
        public static string challenge_mission_myreport_11 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suspended until the
        ///Request time expires
        /// </summary>
        public static string challenge_mission_myreport_10 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Makes the difference
        /// </summary>
        public static string challenge_mission_myreport_13 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Achievement rate
        ///100% Completion
        /// </summary>
        public static string challenge_mission_myreport_12 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ENTEER COVID_19 PROTECTION: WOMEN
        /// </summary>
        public static string challenge_main_entrychallengepage_19 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lost weight and fat reflected in the graph.
        ///Each day when the cell is green you have a healthy achievement!
        /// </summary>
        public static string challenge_welvetra_goal_achievement_3 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenger&apos;s profile
        /// </summary>
        public static string challenge_main_challengerprofile_9 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard Rank : %1$s place out of %2$s struggling to earn points
        /// </summary>
        public static string challenge_main_challengeinbodyranking_6 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strat weight
        /// </summary>
        public static string challenge_welvetra_notgoalview_2 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Progress Info
        /// </summary>
        public static string challenge_main_challengeinbody_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Difficulty: %1$s
        /// </summary>
        public static string challenge_mission_detaillist_5 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check
        /// </summary>
        public static string common_string_32 {
            get {
                return ResourceManager.GetString("common_string_32", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard
        /// </summary>
        public static string challenge_main_challengeinbodyranking_13 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_49 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_49", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Diary
        /// </summary>
        public static string challenge_main_mainview_New_8 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_31 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_31", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Diet &amp; Exercise
        /// </summary>
        public static string challenge_main_mainview_New_6 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_mymission_30 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Diet &amp; Exercise
        /// </summary>
        public static string challenge_main_challengeinbodyranking_3 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_challengeinbodyranking_26 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dietary
        /// </summary>
        public static string challenge_main_challengeinbodyranking_27 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_27", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information
        /// </summary>
        public static string challenge_main_mainview_New_3 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joined challenge
        /// </summary>
        public static string challenge_main_mainview_New_1 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Points
        /// </summary>
        public static string challenge_mission_detaillist_27 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_27", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard
        /// </summary>
        public static string challenge_main_mainview_New_10 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_18 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lose weight and fat in 3 days
        /// </summary>
        public static string challenge_welvetra_goal_achievement_9 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Profile
        /// </summary>
        public static string challenge_main_challengeinbody_5 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BADGE DETAIL 1
        /// </summary>
        public static string challenge_badge_detail_1 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Goal (target)
        /// </summary>
        public static string challenge_welvetra_challengegoalview_2 {
            get {
                return ResourceManager.GetString("challenge_welvetra_challengegoalview_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Period
        /// </summary>
        public static string challenge_main_challengeinbody_15 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event ID
        /// </summary>
        public static string challenge_main_challengeinbody_14 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What is%1$d April 4th 16:00 OPEN
        /// </summary>
        public static string challenge_main_entrychallengepage_30 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains until becoming Silver: %1$s
        /// </summary>
        public static string challenge_main_inchallenge_premium_7 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status
        /// </summary>
        public static string challenge_main_challengeinbody_11 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Event
        /// </summary>
        public static string challenge_main_challengeinbody_10 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organizer
        /// </summary>
        public static string challenge_main_challengeinbody_13 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Title
        /// </summary>
        public static string challenge_main_challengeinbody_12 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_mission_detaillist_9 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Guide
        /// </summary>
        public static string challenge_mission_detaillist_22 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_22", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rewards
        /// </summary>
        public static string challenge_main_mainview_New_13 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incompatible content
        /// </summary>
        public static string challenge_main_inchallenge_premium_9 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit profile
        /// </summary>
        public static string challenge_main_editprofile_5 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Progress Info
        /// </summary>
        public static string challenge_main_challengeinbody_4 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Exercises
        /// </summary>
        public static string challenge_Mission_summaryview_7 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BADGE DETAIL 2
        /// </summary>
        public static string challenge_badge_detail_2 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Milestone
        /// </summary>
        public static string common_string_20 {
            get {
                return ResourceManager.GetString("common_string_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_37 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_37", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise Records
        /// </summary>
        public static string challenge_Mission_summaryview_4 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Achievement
        /// </summary>
        public static string challenge_main_challengeinbodyranking_21 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_entrychallengepage_7 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define Diet Types
        /// </summary>
        public static string challenge_mission_detaillist_34 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_34", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Challenge
        /// </summary>
        public static string challenge_main_entrychallengepage_23 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Body Track Records
        /// </summary>
        public static string challenge_welvetra_summaryview_1 {
            get {
                return ResourceManager.GetString("challenge_welvetra_summaryview_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_59 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_59", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_49 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_49", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_39 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_29 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_29", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_mymission_19 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Profile
        /// </summary>
        public static string challenge_main_editprofile_4 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge Progress Info
        /// </summary>
        public static string challenge_main_challengeinbody_7 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review progress via the Diary
        /// </summary>
        public static string challenge_Mission_summaryview_10 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BADGE DETAIL 3
        /// </summary>
        public static string challenge_badge_detail_3 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_editprofilenew_1 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Milestone
        /// </summary>
        public static string common_string_23 {
            get {
                return ResourceManager.GetString("common_string_23", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diet
        /// </summary>
        public static string challenge_main_entrychallengepage_36 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_36", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_1 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise
        /// </summary>
        public static string challenge_mission_detaillist_16 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remains %1$s Day(s)
        /// </summary>
        public static string challenge_main_inchallengepage_8 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join Leaderboard
        /// </summary>
        public static string challenge_main_inchallenge_premium_25 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_26 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_26", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_27 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_27", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_28 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_28", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_29 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_29", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Goal
        /// </summary>
        public static string common_string_35 {
            get {
                return ResourceManager.GetString("common_string_35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_30 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_31 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_31", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reward Status
        /// </summary>
        public static string challenge_main_inchallenge_premium_32 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_32", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Missions
        /// </summary>
        public static string challenge_main_inchallenge_overseas_1 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today&apos;s Remaining Missions
        /// </summary>
        public static string challenge_main_inchallenge_overseas_2 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Missions
        /// </summary>
        public static string challenge_main_inchallenge_overseas_3 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard
        /// </summary>
        public static string challenge_main_inchallenge_overseas_4 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Leaderboard
        /// </summary>
        public static string challenge_main_inchallenge_overseas_5 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard (During Event)
        /// </summary>
        public static string challenge_main_inchallenge_overseas_6 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Leaderboard
        /// </summary>
        public static string challenge_main_inchallenge_overseas_7 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Challenger Profile
        /// </summary>
        public static string challenge_main_challengeinbody_16_US {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_16_US", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to Participate
        /// </summary>
        public static string challenge_main_challengeinbody_17_US {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_17_US", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaderboard
        /// </summary>
        public static string challenge_main_challengeinbody_18_US {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_18_US", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Guide
        /// </summary>
        public static string challenge_main_entrychallengepage_53_US {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_53_US", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Guide
        /// </summary>
        public static string challenge_main_entrychallengepage_54_US {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_54_US", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not all people should participate in same diet
        /// </summary>
        public static string common_string_36 {
            get {
                return ResourceManager.GetString("common_string_36", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determine what is right for you through proper diet and exercise history
        /// </summary>
        public static string common_string_37 {
            get {
                return ResourceManager.GetString("common_string_37", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decision should be balanced.
        /// </summary>
        public static string common_string_38 {
            get {
                return ResourceManager.GetString("common_string_38", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Underweight people should avoid low carb and overweight people should avoid high carb
        /// </summary>
        public static string common_string_39 {
            get {
                return ResourceManager.GetString("common_string_39", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Carefully coordinate the balance between diet and exercise
        /// </summary>
        public static string common_string_40 {
            get {
                return ResourceManager.GetString("common_string_40", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don not be make extreme decisions
        /// </summary>
        public static string common_string_41 {
            get {
                return ResourceManager.GetString("common_string_41", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maintain healthy weight. Do not reduce your weight to be skinny!
        /// </summary>
        public static string common_string_42 {
            get {
                return ResourceManager.GetString("common_string_42", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any excercise thaat you do is good, so do not decide your exercuses by rankins.
        /// </summary>
        public static string common_string_43 {
            get {
                return ResourceManager.GetString("common_string_43", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Try to make time where you can exerzise without any disturbances
        /// </summary>
        public static string common_string_44 {
            get {
                return ResourceManager.GetString("common_string_44", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to During the challenge, it is okay to rest when you need to rest
        /// </summary>
        public static string common_string_45 {
            get {
                return ResourceManager.GetString("common_string_45", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is improtant to ge enough rest, so do not overwork yourself!
        /// </summary>
        public static string common_string_46 {
            get {
                return ResourceManager.GetString("common_string_46", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execise whichever that you can do consistently
        /// </summary>
        public static string common_string_47 {
            get {
                return ResourceManager.GetString("common_string_47", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise 1.What is Exercise
        /// </summary>
        public static string online_welvetra_challenge_01 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise 2. Now, How do I begin?
        /// </summary>
        public static string online_welvetra_challenge_02 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Described Specific Exercise Video
        /// </summary>
        public static string online_welvetra_challenge_03 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_03", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recommended Exercise (30 Minutes a day)
        /// </summary>
        public static string online_welvetra_challenge_04 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_04", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to INBODYCHALLENGE Diet Management
        /// </summary>
        public static string online_welvetra_challenge_05 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 06.INBODYCHALLENGE Basic Diet
        /// </summary>
        public static string online_welvetra_challenge_06 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_06", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 07.INBODYCHALLENGE Chart of Results
        /// </summary>
        public static string online_welvetra_challenge_07 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_07", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 08.Home Based Diet Method
        /// </summary>
        public static string online_welvetra_challenge_08 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_08", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily Diet
        /// </summary>
        public static string online_welvetra_challenge_09 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_09", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Important Tips for Successful Dieting
        /// </summary>
        public static string online_welvetra_challenge_11 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar To Learn How to get SLM Up Increse Muscle  And Reduce Fat
        /// </summary>
        public static string online_welvetra_challenge_12 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Helath Management Through Dietic Life
        ///
        ///-High Protein Diet
        /// </summary>
        public static string online_welvetra_challenge_13 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Helath Management Through Dietic Life -Low Carob Diet
        /// </summary>
        public static string online_welvetra_challenge_14 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Helath Management Through Dietic Life
        ///
        ///-Low Fat Diet
        /// </summary>
        public static string online_welvetra_challenge_15 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Helath Management Through Dietic Life
        ///
        ///-Neutralization Diet
        /// </summary>
        public static string online_welvetra_challenge_16 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge %1$s London
        /// </summary>
        public static string challenge_main_challengeinbody_19 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_19", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None。
        /// </summary>
        public static string challenge_main_challengeinbody_20 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise 1. Know your weight!
        /// </summary>
        public static string online_welvetra_challenge_17 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise 2. Measure your daily caloric needs and nutritional intake.
        /// </summary>
        public static string online_welvetra_challenge_18 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_18", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nutrition &amp; Exercise Guide
        /// </summary>
        public static string challenge_main_NutritionExerciseGuide_5 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3 Diet Advantage
        /// </summary>
        public static string challenge_mission_detaillist_40 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_40", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decrease your dependency on drinks
        /// </summary>
        public static string challenge_mission_detaillist_41 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_41", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase your intake of green plant-based food
        /// </summary>
        public static string challenge_mission_detaillist_42 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_42", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The reality of soft drinks
        /// </summary>
        public static string challenge_mission_detaillist_43 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_43", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harm of added sugars in soft drinks
        /// </summary>
        public static string challenge_mission_detaillist_44 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_44", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tips for alternatives to soft drinks
        /// </summary>
        public static string challenge_mission_detaillist_45 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_45", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Better diet tips
        /// </summary>
        public static string challenge_mission_detaillist_46 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_46", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free
        /// </summary>
        public static string common_string_48 {
            get {
                return ResourceManager.GetString("common_string_48", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 7 Days
        /// </summary>
        public static string common_string_49 {
            get {
                return ResourceManager.GetString("common_string_49", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %1$d Months
        /// </summary>
        public static string common_string_50 {
            get {
                return ResourceManager.GetString("common_string_50", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Challenge %1$s No Sugar
        /// </summary>
        public static string challenge_main_challengeinbody_21 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_21", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  A Lot of Water
        /// </summary>
        public static string common_string_51 {
            get {
                return ResourceManager.GetString("common_string_51", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Drink 1.5L a Day
        /// </summary>
        public static string common_string_52 {
            get {
                return ResourceManager.GetString("common_string_52", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exercise completion status is not automatically reflected in the ranking.
        ///Please click the Diary button on the NEW tab to fill out exercises and be placed in the ranking.
        /// </summary>
        public static string challenge_main_inchallenge_premium_33 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_33", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weekly Data Diary
        /// </summary>
        public static string challenge_main_inchallenge_premium_34 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_34", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weekly Data Diary(D7)
        /// </summary>
        public static string challenge_main_inchallenge_premium_35 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reflect the record from the day after.
        /// </summary>
        public static string challenge_main_selectchallengenewpage_1 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengenewpage_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overseas Event
        ///
        ///Available to participate only in the same country as the second
        /// </summary>
        public static string challenge_main_selectchallengenewpage_2 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengenewpage_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Online event On/Off
        ///
        ///1&apos;St Open then Select the corresponding Event!
        /// </summary>
        public static string challenge_main_selectchallengenewpage_3 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengenewpage_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to participate in overseas events in the new tab
        /// </summary>
        public static string challenge_main_selectchallengenewpage_4 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengenewpage_4", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
