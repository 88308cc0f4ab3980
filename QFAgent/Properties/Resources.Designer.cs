namespace QFAgent.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QFAgent.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string strAddAdditionalFile {
            get {
                return ResourceManager.GetString("strAddAdditionalFile", resourceCulture);
            }
        }
        
        internal static string strAdditionalDataTemplate {
            get {
                return ResourceManager.GetString("strAdditionalDataTemplate", resourceCulture);
            }
        }
        
        internal static string strApplicationTitle {
            get {
                return ResourceManager.GetString("strApplicationTitle", resourceCulture);
            }
        }
        
        internal static string strAreYouSureYouWantToContinue {
            get {
                return ResourceManager.GetString("strAreYouSureYouWantToContinue", resourceCulture);
            }
        }
        
        internal static string strDeselectAll {
            get {
                return ResourceManager.GetString("strDeselectAll", resourceCulture);
            }
        }
        
        internal static string strDumpFileFilter {
            get {
                return ResourceManager.GetString("strDumpFileFilter", resourceCulture);
            }
        }
        
        internal static string strHeaderDumpDesc {
            get {
                return ResourceManager.GetString("strHeaderDumpDesc", resourceCulture);
            }
        }
        
        internal static string strHeaderDumpTitle {
            get {
                return ResourceManager.GetString("strHeaderDumpTitle", resourceCulture);
            }
        }
        
        internal static string strHeaderFeedbackDesc {
            get {
                return ResourceManager.GetString("strHeaderFeedbackDesc", resourceCulture);
            }
        }
        
        internal static string strHeaderFeedbackTitle {
            get {
                return ResourceManager.GetString("strHeaderFeedbackTitle", resourceCulture);
            }
        }
        
        internal static string strIsRequiredForProcessingThisFeedbackPleaseSelectThisFileForSharing {
            get {
                return ResourceManager.GetString("strIsRequiredForProcessingThisFeedbackPleaseSelectThisFileForSharing", resourceCulture);
            }
        }
        
        internal static string strMainViewDumpDesc {
            get {
                return ResourceManager.GetString("strMainViewDumpDesc", resourceCulture);
            }
        }
        
        internal static string strMainViewFeedbackDesc {
            get {
                return ResourceManager.GetString("strMainViewFeedbackDesc", resourceCulture);
            }
        }
        
        internal static string strRestartApplication {
            get {
                return ResourceManager.GetString("strRestartApplication", resourceCulture);
            }
        }
        
        internal static string strRgxCrashFile {
            get {
                return ResourceManager.GetString("strRgxCrashFile", resourceCulture);
            }
        }
        
        internal static string strSelectAll {
            get {
                return ResourceManager.GetString("strSelectAll", resourceCulture);
            }
        }
        
        internal static string strSomeDiagnosticFilesRemainUnselectedOrOptionalFieldsEmpty {
            get {
                return ResourceManager.GetString("strSomeDiagnosticFilesRemainUnselectedOrOptionalFieldsEmpty", resourceCulture);
            }
        }
        
        internal static string strTheseMayHelpUsFixTheProblemMoreQuickly {
            get {
                return ResourceManager.GetString("strTheseMayHelpUsFixTheProblemMoreQuickly", resourceCulture);
            }
        }
        
        internal static string strTimeoutOccured {
            get {
                return ResourceManager.GetString("strTimeoutOccured", resourceCulture);
            }
        }
        
        internal static string strUnableToCreateDumpFile {
            get {
                return ResourceManager.GetString("strUnableToCreateDumpFile", resourceCulture);
            }
        }
        
        internal static string strUnableToMoveFile {
            get {
                return ResourceManager.GetString("strUnableToMoveFile", resourceCulture);
            }
        }
        
        internal static string strUnableToSend {
            get {
                return ResourceManager.GetString("strUnableToSend", resourceCulture);
            }
        }
        
        internal static string strUploadUrl {
            get {
                return ResourceManager.GetString("strUploadUrl", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Icon tn_crash {
            get {
                object obj = ResourceManager.GetObject("tn_crash", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static global::System.Drawing.Icon tn_feedb {
            get {
                object obj = ResourceManager.GetObject("tn_feedb", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
    }
}
