namespace RenvoVio.X.Base.Resource.Resx {
    /// <summary>
    ///   강력한 형식의 리소스 등을 찾기 위한 리소스 클래스입니다.
    /// </summary>
    // 이 클래스는 ResGen 또는 Visual Studio 같은 도구를 통해 
    // StronglyTypedResourceBuilder에서 자동으로 생성되었습니다.
    // 멤버를 추가하거나 제거하려면 .ResX 파일을 편집한 다음 /str 옵션을 사용하여 
    // ResGen을 다시 실행하거나 VS 프로젝트를 다시 빌드하십시오.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AppResources_zh_CN {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources_zh_CN() {
        }
        
        /// <summary>
        ///   이 클래스에서 사용하는 캐시된 ResourceManager 인스턴스를 반환합니다.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenvoVio.X.Base.Resource.Resx.AppResources_zh_CN", typeof(AppResources_zh_CN).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   이 강력한 형식의 리소스 클래스를 사용하여 모든 리소스 조회에 대한 현재 스레드의 CurrentUICulture 속성을 재정의합니다.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string challenge_main_entrychallengepage_22 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_22", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_8 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_8", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_11 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_11", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_20 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_20", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_16 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_16", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_7 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_7", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_6 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_6", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_2 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_2", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_17 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_17", resourceCulture);
            }
        }
        
        public static string challenge_mission_myranking_1 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_4 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_4", resourceCulture);
            }
        }
        
        public static string common_string_22 {
            get {
                return ResourceManager.GetString("common_string_22", resourceCulture);
            }
        }
        
        public static string challenge_mission_myranking_4 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_4", resourceCulture);
            }
        }
        
        public static string challenge_mission_myranking_5 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_5", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_9 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_9", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_9 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_9", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_56 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_56", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_5 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_5", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_36 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_36", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_26 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_26", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_16 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_16", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_14 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_14", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_9 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_9", resourceCulture);
            }
        }
        
		public static string challenge_main_editprofile_6 {
			get {
				return ResourceManager.GetString("challenge_main_editprofile_6", resourceCulture);
			}
		}
        
        public static string challenge_main_challengeinbodyranking_20 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_20", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_today_6 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_6", resourceCulture);
            }
        }
        
        public static string common_string_25 {
            get {
                return ResourceManager.GetString("common_string_25", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_34 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_34", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_26 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_26", resourceCulture);
            }
        }
        
        public static string common_string_11 {
            get {
                return ResourceManager.GetString("common_string_11", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_20 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_20", resourceCulture);
            }
        }
        
        public static string challenge_badge_1 {
            get {
                return ResourceManager.GetString("challenge_badge_1", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_15 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_15", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_21 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_21", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_4 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_4", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_19 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_19", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_1 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_myranking_3 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_3", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_3 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_3", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyrankinggraph_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyrankinggraph_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_53 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_53", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_43 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_43", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_33 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_33", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_27 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_27", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_13 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_13", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_15 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_15", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_6 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_6", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_33 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_33", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_23 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_23", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_8 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_8", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_1 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_1", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_09 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_09", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_10 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_10", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_5 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_5", resourceCulture);
            }
        }
        
        public static string common_string_2 {
            get {
                return ResourceManager.GetString("common_string_2", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyrankinggraph_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyrankinggraph_2", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_5 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_5", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_4 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_4", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_26 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_26", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_10 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_10", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_9 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_9", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_8 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_8", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_9 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_9", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_23 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_23", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_29 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_29", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_5 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_5", resourceCulture);
            }
        }
        
        public static string challenge_main_NutritionExerciseGuide_2 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_2", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_1 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_1", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_challengegoalview_4 {
            get {
                return ResourceManager.GetString("challenge_welvetra_challengegoalview_4", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_3 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_3", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_2 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_2", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_5 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_5", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_4 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_4", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_7 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_7", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_6 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_6", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_9 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_9", resourceCulture);
            }
        }
        
        public static string challenge_mission_detail_3 {
            get {
                return ResourceManager.GetString("challenge_mission_detail_3", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_17_US {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_17_US", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_16_US {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_16_US", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_1 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_8 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_8", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_7 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_7", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_6 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_6", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_5 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_5", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_4 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_4", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_3 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_3", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_2 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_2", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_1 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_1", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_05 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_05", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_8 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_8", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_51 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_51", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_19 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_19", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_4 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_4", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_5 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_5", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_8 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_8", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_14 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_14", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengepage_4 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_4", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofilenew_8 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_8", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_25 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_25", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_3 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_3", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_22 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_22", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_28 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_28", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_17 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_17", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_54_US {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_54_US", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_2 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_2", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_18 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_18", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_11 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_11", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_18 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_18", resourceCulture);
            }
        }
        
        public static string challenge_mission_diary_8 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_8", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengepage_5 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_5", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_2 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_2", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_37 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_37", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_today_2 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_2", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_13 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_13", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_5 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_5", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_48 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_48", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_11 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_11", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_8 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_8", resourceCulture);
            }
        }
        
        public static string common_string_6 {
            get {
                return ResourceManager.GetString("common_string_6", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_9 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_9", resourceCulture);
            }
        }
        
        public static string challenge_badge_2 {
            get {
                return ResourceManager.GetString("challenge_badge_2", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_19 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_19", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_32 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_32", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_20 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_20", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_21 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_21", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_22 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_22", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_23 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_23", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_notgoalview_4 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_4", resourceCulture);
            }
        }
        
        public static string common_string_1 {
            get {
                return ResourceManager.GetString("common_string_1", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_12 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_12", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_12 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_12", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_6 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_6", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_8 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_8", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeachievement_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_2", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeachievement_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_1", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeachievement_6 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_6", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeachievement_5 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_5", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeachievement_4 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_4", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_15 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_15", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_16 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_16", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_28 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_28", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_15 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_15", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_4 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_4", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_6 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_6", resourceCulture);
            }
        }
        
        public static string challenge_badge_3 {
            get {
                return ResourceManager.GetString("challenge_badge_3", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_15 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_15", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_11 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_11", resourceCulture);
            }
        }
        
        public static string common_string_34 {
            get {
                return ResourceManager.GetString("common_string_34", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_9 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_9", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodymap_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodymap_1", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_53_US {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_53_US", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_6 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_6", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofilenew_4 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_4", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_19 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_19", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_02 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_02", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_10 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_10", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_10 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_10", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_5 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_5", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_5 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_5", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_18 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_18", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_19 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_19", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_14 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_14", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_57 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_57", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_14 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_14", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_37 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_37", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_10 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_10", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_11 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_11", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_12 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_12", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_13 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_13", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_28 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_28", resourceCulture);
            }
        }
        
        public static string common_string_33 {
            get {
                return ResourceManager.GetString("common_string_33", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_8 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_8", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_13 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_13", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_12 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_12", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_11 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_11", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_36 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_36", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_today_5 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_5", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_4 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_4", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_6 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_6", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_1", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_15 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_15", resourceCulture);
            }
        }
        
        public static string common_string_28 {
            get {
                return ResourceManager.GetString("common_string_28", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_14 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_14", resourceCulture);
            }
        }
        
        public static string common_string_5 {
            get {
                return ResourceManager.GetString("common_string_5", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_31 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_31", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_29 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_29", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_3 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_3", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_6 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_6", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofilenew_7 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_7", resourceCulture);
            }
        }
        
        public static string common_string_24 {
            get {
                return ResourceManager.GetString("common_string_24", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_6 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_6", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_54 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_54", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_8 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_8", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_34 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_34", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_16 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_16", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_14 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_14", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_10 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_10", resourceCulture);
            }
        }
        
        public static string challenge_mission_myranking_6 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_6", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_21 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_21", resourceCulture);
            }
        }
        
        public static string common_string_10 {
            get {
                return ResourceManager.GetString("common_string_10", resourceCulture);
            }
        }
        
        public static string common_string_27 {
            get {
                return ResourceManager.GetString("common_string_27", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_19 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_19", resourceCulture);
            }
        }
        
        public static string challenge_badge_detail_4 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_4", resourceCulture);
            }
        }
        
        public static string challenge_mission_diary_1 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_1", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_17 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_17", resourceCulture);
            }
        }
        
        public static string common_string_13 {
            get {
                return ResourceManager.GetString("common_string_13", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_13 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_13", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_2", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_39 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_39", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_3 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_3", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_4 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_4", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_4 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_4", resourceCulture);
            }
        }
        
        public static string challenge_mission_detail_2 {
            get {
                return ResourceManager.GetString("challenge_mission_detail_2", resourceCulture);
            }
        }
        
        public static string common_string_26 {
            get {
                return ResourceManager.GetString("common_string_26", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_39 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_39", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_51 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_51", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_41 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_41", resourceCulture);
            }
        }
        
        public static string challenge_badge_detail_5 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_5", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_21 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_21", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_11 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_11", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_10 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_10", resourceCulture);
            }
        }
        
        public static string common_string_12 {
            get {
                return ResourceManager.GetString("common_string_12", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_25 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_25", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_13 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_13", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_04 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_04", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_notgoalview_1 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_1", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_24 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_24", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengepage_8 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_8", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_4 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_4", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_1 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_1", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_1 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_today_1 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_7 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_7", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_24 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_24", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_38 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_38", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_7 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_7", resourceCulture);
            }
        }
        
        public static string challenge_mission_diary_4 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_4", resourceCulture);
            }
        }
        
        public static string challenge_mission_diary_5 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_5", resourceCulture);
            }
        }
        
        public static string challenge_mission_diary_6 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_6", resourceCulture);
            }
        }
        
        public static string common_string_9 {
            get {
                return ResourceManager.GetString("common_string_9", resourceCulture);
            }
        }
        
        public static string common_string_15 {
            get {
                return ResourceManager.GetString("common_string_15", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_35 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_35", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_today_4 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_4", resourceCulture);
            }
        }
        
        public static string challenge_mission_diary_3 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_3", resourceCulture);
            }
        }
        
        public static string challenge_badge_4 {
            get {
                return ResourceManager.GetString("challenge_badge_4", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_2 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_2", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_25 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_25", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_50 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_50", resourceCulture);
            }
        }
        
        public static string common_string_4 {
            get {
                return ResourceManager.GetString("common_string_4", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_11 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_11", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_12 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_12", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_11 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_11", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_2 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_2", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_3 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_3", resourceCulture);
            }
        }
        
        public static string common_string_14 {
            get {
                return ResourceManager.GetString("common_string_14", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_overseas_2 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_2", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_overseas_3 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_3", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_10 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_10", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_overseas_1 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_1", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_overseas_6 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_6", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_overseas_7 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_7", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_overseas_4 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_4", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_overseas_5 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_overseas_5", resourceCulture);
            }
        }
        
        public static string challenge_mission_diary_2 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_2", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_15 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_15", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_7 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_7", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_60 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_60", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_43 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_43", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_3 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_3", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_17 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_17", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_notgoalview_3 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_3", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_2 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_2", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_12 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_12", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_13 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_13", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_10 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_10", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_11 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_11", resourceCulture);
            }
        }
        
        public static string common_string_17 {
            get {
                return ResourceManager.GetString("common_string_17", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofilenew_2 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_2", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_18 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_18", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_9 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_9", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_2 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_2", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_03 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_03", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_06 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_06", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_16 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_16", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_14 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_14", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_38 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_38", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_42 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_42", resourceCulture);
            }
        }
        
        public static string challenge_main_NutritionExerciseGuide_3 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_3", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_2 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_2", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofilenew_6 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_6", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_24 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_24", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_25 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_25", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_22 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_22", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_1 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_1", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_20 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_20", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_21 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_21", resourceCulture);
            }
        }
        
        public static string common_string_16 {
            get {
                return ResourceManager.GetString("common_string_16", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_29 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_29", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_45 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_45", resourceCulture);
            }
        }
        
        public static string challenge_main_NutritionExerciseGuide_4 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_4", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_1 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_20 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_20", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_8 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_8", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_challengegoalview_1 {
            get {
                return ResourceManager.GetString("challenge_welvetra_challengegoalview_1", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_41 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_41", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_notgoalview_6 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_6", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_18 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_18", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_5 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_5", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_32 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_32", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_6 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_6", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_30 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_30", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_31 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_31", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_28 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_28", resourceCulture);
            }
        }
        
        public static string common_string_8 {
            get {
                return ResourceManager.GetString("common_string_8", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_9 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_9", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_24 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_24", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_2", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_40 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_40", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_58 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_58", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_48 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_48", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_38 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_38", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_28 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_28", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_18 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_18", resourceCulture);
            }
        }
        
        public static string common_string_3 {
            get {
                return ResourceManager.GetString("common_string_3", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_16 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_16", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_7 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_7", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_10 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_10", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_summaryview_2 {
            get {
                return ResourceManager.GetString("challenge_welvetra_summaryview_2", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_50 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_50", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_1 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_1", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_17 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_17", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengepage_2 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_2", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_1 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_47 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_47", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_challengegoalview_3 {
            get {
                return ResourceManager.GetString("challenge_welvetra_challengegoalview_3", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeachievement_3 {
            get {
                return ResourceManager.GetString("challenge_main_challengeachievement_3", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_47 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_47", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_17 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_17", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_8 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_8", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_8 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_8", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_4 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_4", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_26 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_26", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_2 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_2", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_16 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_16", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_08 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_08", resourceCulture);
            }
        }
        
        public static string challenge_mission_missionlibrary_7 {
            get {
                return ResourceManager.GetString("challenge_mission_missionlibrary_7", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengepage_3 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_3", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_35 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_35", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_10 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_10", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_31 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_31", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_55 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_55", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_45 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_45", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_35 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_35", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_25 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_25", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_15 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_15", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_46 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_46", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_29 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_29", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_9 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_9", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_5 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_5", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_5 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_5", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_15 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_15", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_7 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_7", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_2 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_2", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_12 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_12", resourceCulture);
            }
        }
        
        public static string common_string_29 {
            get {
                return ResourceManager.GetString("common_string_29", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_40 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_40", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_27 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_27", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengepage_7 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_7", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_16 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_16", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_14 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_14", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_today_3 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_today_3", resourceCulture);
            }
        }
        
        public static string challenge_mission_detail_1 {
            get {
                return ResourceManager.GetString("challenge_mission_detail_1", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengepage_1 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_52 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_52", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_42 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_42", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_32 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_32", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_22 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_22", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_12 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_12", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_summaryview_3 {
            get {
                return ResourceManager.GetString("challenge_welvetra_summaryview_3", resourceCulture);
            }
        }
        
        public static string common_string_7 {
            get {
                return ResourceManager.GetString("common_string_7", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_44 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_44", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_30 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_30", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_23 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_23", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_24 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_24", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_7 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_7", resourceCulture);
            }
        }
        
        public static string common_string_19 {
            get {
                return ResourceManager.GetString("common_string_19", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_24 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_24", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_3 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_3", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_23 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_23", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengepage_6 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengepage_6", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_7 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_7", resourceCulture);
            }
        }
        
        public static string challenge_main_challengerprofile_6 {
            get {
                return ResourceManager.GetString("challenge_main_challengerprofile_6", resourceCulture);
            }
        }
        
        public static string common_string_30 {
            get {
                return ResourceManager.GetString("common_string_30", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_52 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_52", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_11 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_11", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_11 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_11", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_3 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_3", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_33 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_33", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_4 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_4", resourceCulture);
            }
        }
        
        public static string common_string_21 {
            get {
                return ResourceManager.GetString("common_string_21", resourceCulture);
            }
        }
        
        public static string common_string_18 {
            get {
                return ResourceManager.GetString("common_string_18", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_2 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_2", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_12 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_12", resourceCulture);
            }
        }
        
        public static string challenge_mission_detail_4 {
            get {
                return ResourceManager.GetString("challenge_mission_detail_4", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_3 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_3", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_11 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_11", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_3 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_3", resourceCulture);
            }
        }
        
        public static string challenge_mission_myranking_2 {
            get {
                return ResourceManager.GetString("challenge_mission_myranking_2", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_01 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_01", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_17 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_17", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_12 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_12", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_32 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_32", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_18 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_18", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_9 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_9", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_9 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_9", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofilenew_5 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_5", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_14 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_14", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_17 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_17", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_16 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_16", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_11 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_11", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_10 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_10", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_12 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_12", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_12 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_12", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_19 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_19", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_3 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_3", resourceCulture);
            }
        }
        
        public static string challenge_main_NutritionExerciseGuide_1 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_1", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_6 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_6", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_notgoalview_2 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_2", resourceCulture);
            }
        }
        
        public static string common_string_32 {
            get {
                return ResourceManager.GetString("common_string_32", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_15 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_15", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_13 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_13", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_49 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_49", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_8 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_8", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_31 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_31", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_6 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_6", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_30 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_30", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_3 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_3", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_5 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_5", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_27 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_27", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_3 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_3", resourceCulture);
            }
        }
        
        public static string online_welvetra_challenge_07 {
            get {
                return ResourceManager.GetString("online_welvetra_challenge_07", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_1 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_27 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_27", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_10 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_10", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_18 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_18", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_27 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_27", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_goal_achievement_9 {
            get {
                return ResourceManager.GetString("challenge_welvetra_goal_achievement_9", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofilenew_3 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_3", resourceCulture);
            }
        }
        
        public static string challenge_mission_myreport_13 {
            get {
                return ResourceManager.GetString("challenge_mission_myreport_13", resourceCulture);
            }
        }
        
        public static string common_string_35 {
            get {
                return ResourceManager.GetString("common_string_35", resourceCulture);
            }
        }
        
        public static string challenge_badge_detail_1 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_1", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_19 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_19", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_challengegoalview_2 {
            get {
                return ResourceManager.GetString("challenge_welvetra_challengegoalview_2", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_15 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_15", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_14 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_14", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_30 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_30", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_7 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_7", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_11 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_11", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_10 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_10", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_13 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_13", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_12 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_12", resourceCulture);
            }
        }
        
        public static string challenge_mission_diary_7 {
            get {
                return ResourceManager.GetString("challenge_mission_diary_7", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_9 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_9", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_22 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_22", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_18_US {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_18_US", resourceCulture);
            }
        }
        
        public static string challenge_main_mainview_New_13 {
            get {
                return ResourceManager.GetString("challenge_main_mainview_New_13", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_notgoalview_5 {
            get {
                return ResourceManager.GetString("challenge_welvetra_notgoalview_5", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_5 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_5", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_4 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_4", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_7 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_7", resourceCulture);
            }
        }
        
        public static string challenge_badge_detail_2 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_2", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_20 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_20", resourceCulture);
            }
        }
        
        public static string common_string_20 {
            get {
                return ResourceManager.GetString("common_string_20", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_37 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_37", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_26 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_26", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbodyranking_21 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbodyranking_21", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_7 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_7", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_34 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_34", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_23 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_23", resourceCulture);
            }
        }
        
        public static string challenge_welvetra_summaryview_1 {
            get {
                return ResourceManager.GetString("challenge_welvetra_summaryview_1", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_59 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_59", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_49 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_49", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_39 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_39", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_29 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_29", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_19 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_19", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofile_4 {
            get {
                return ResourceManager.GetString("challenge_main_editprofile_4", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_7 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_7", resourceCulture);
            }
        }
        
        public static string challenge_Mission_summaryview_10 {
            get {
                return ResourceManager.GetString("challenge_Mission_summaryview_10", resourceCulture);
            }
        }
        
        public static string challenge_badge_detail_3 {
            get {
                return ResourceManager.GetString("challenge_badge_detail_3", resourceCulture);
            }
        }
        
        public static string challenge_mission_mymission_46 {
            get {
                return ResourceManager.GetString("challenge_mission_mymission_46", resourceCulture);
            }
        }
        
        public static string challenge_main_editprofilenew_1 {
            get {
                return ResourceManager.GetString("challenge_main_editprofilenew_1", resourceCulture);
            }
        }
        
        public static string common_string_23 {
            get {
                return ResourceManager.GetString("common_string_23", resourceCulture);
            }
        }
        
        public static string challenge_main_entrychallengepage_36 {
            get {
                return ResourceManager.GetString("challenge_main_entrychallengepage_36", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_1 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_1", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_14 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_14", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_16 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_16", resourceCulture);
            }
        }
        
        public static string common_string_36 {
            get {
                return ResourceManager.GetString("common_string_36", resourceCulture);
            }
        }
        
        public static string common_string_37 {
            get {
                return ResourceManager.GetString("common_string_37", resourceCulture);
            }
        }
        
        public static string common_string_38 {
            get {
                return ResourceManager.GetString("common_string_38", resourceCulture);
            }
        }
        
        public static string common_string_39 {
            get {
                return ResourceManager.GetString("common_string_39", resourceCulture);
            }
        }
        
        public static string common_string_40 {
            get {
                return ResourceManager.GetString("common_string_40", resourceCulture);
            }
        }
        
        public static string common_string_41 {
            get {
                return ResourceManager.GetString("common_string_41", resourceCulture);
            }
        }
        
        public static string common_string_42 {
            get {
                return ResourceManager.GetString("common_string_42", resourceCulture);
            }
        }
        
        public static string common_string_43 {
            get {
                return ResourceManager.GetString("common_string_43", resourceCulture);
            }
        }
        
        public static string common_string_44 {
            get {
                return ResourceManager.GetString("common_string_44", resourceCulture);
            }
        }
        
        public static string common_string_45 {
            get {
                return ResourceManager.GetString("common_string_45", resourceCulture);
            }
        }
        
        public static string common_string_46 {
            get {
                return ResourceManager.GetString("common_string_46", resourceCulture);
            }
        }
        
        public static string common_string_47 {
            get {
                return ResourceManager.GetString("common_string_47", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallengepage_8 {
            get {
                return ResourceManager.GetString("challenge_main_inchallengepage_8", resourceCulture);
            }
        }
        
        public static string challenge_main_NutritionExerciseGuide_5 {
            get {
                return ResourceManager.GetString("challenge_main_NutritionExerciseGuide_5", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_40 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_40", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_41 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_41", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_42 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_42", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_43 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_43", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_44 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_44", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_45 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_45", resourceCulture);
            }
        }
        
        public static string challenge_mission_detaillist_46 {
            get {
                return ResourceManager.GetString("challenge_mission_detaillist_46", resourceCulture);
            }
        }
        
        public static string common_string_48 {
            get {
                return ResourceManager.GetString("common_string_48", resourceCulture);
            }
        }
        
        public static string common_string_49 {
            get {
                return ResourceManager.GetString("common_string_49", resourceCulture);
            }
        }
        
        public static string common_string_50 {
            get {
                return ResourceManager.GetString("common_string_50", resourceCulture);
            }
        }
        
        public static string challenge_main_challengeinbody_21 {
            get {
                return ResourceManager.GetString("challenge_main_challengeinbody_21", resourceCulture);
            }
        }
        
        public static string common_string_51 {
            get {
                return ResourceManager.GetString("common_string_51", resourceCulture);
            }
        }
        
        public static string common_string_52 {
            get {
                return ResourceManager.GetString("common_string_52", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_33 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_33", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_34 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_34", resourceCulture);
            }
        }
        
        public static string challenge_main_inchallenge_premium_35 {
            get {
                return ResourceManager.GetString("challenge_main_inchallenge_premium_35", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengenewpage_1 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengenewpage_1", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengenewpage_2 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengenewpage_2", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengenewpage_3 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengenewpage_3", resourceCulture);
            }
        }
        
        public static string challenge_main_selectchallengenewpage_4 {
            get {
                return ResourceManager.GetString("challenge_main_selectchallengenewpage_4", resourceCulture);
            }
        }
    }
}
