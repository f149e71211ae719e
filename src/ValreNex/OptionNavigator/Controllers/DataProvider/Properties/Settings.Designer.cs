namespace ValreNex.OptionNavigator.Controllers.DataProvider.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsParkedOrdersChecked {
            get {
                return ((bool)(this["IsParkedOrdersChecked"]));
            }
            set {
                this["IsParkedOrdersChecked"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsWorkingOrdersChecked {
            get {
                return ((bool)(this["IsWorkingOrdersChecked"]));
            }
            set {
                this["IsWorkingOrdersChecked"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsSpreadPositionsChecked {
            get {
                return ((bool)(this["IsSpreadPositionsChecked"]));
            }
            set {
                this["IsSpreadPositionsChecked"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Status")]
        public string SortCriteria {
            get {
                return ((string)(this["SortCriteria"]));
            }
            set {
                this["SortCriteria"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsHistoryChecked {
            get {
                return ((bool)(this["IsHistoryChecked"]));
            }
            set {
                this["IsHistoryChecked"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int DaysOfHistory {
            get {
                return ((int)(this["DaysOfHistory"]));
            }
            set {
                this["DaysOfHistory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsAllHistoryChecked {
            get {
                return ((bool)(this["IsAllHistoryChecked"]));
            }
            set {
                this["IsAllHistoryChecked"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowCurrentSpreads {
            get {
                return ((bool)(this["ShowCurrentSpreads"]));
            }
            set {
                this["ShowCurrentSpreads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public string TNSpreadID {
            get {
                return ((string)(this["TNSpreadID"]));
            }
            set {
                this["TNSpreadID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int TraceLogLevel {
            get {
                return ((int)(this["TraceLogLevel"]));
            }
            set {
                this["TraceLogLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RunProfiler {
            get {
                return ((bool)(this["RunProfiler"]));
            }
            set {
                this["RunProfiler"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int MinMillisecTimeDelta {
            get {
                return ((int)(this["MinMillisecTimeDelta"]));
            }
            set {
                this["MinMillisecTimeDelta"] = value;
            }
        }
    }
}
