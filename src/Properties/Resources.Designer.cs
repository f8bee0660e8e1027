namespace CalviMex.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CalviMex.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string INSTALL_DEVICES_NOT_FOUND {
            get {
                return ResourceManager.GetString("INSTALL_DEVICES_NOT_FOUND");
            }
        }
        
        internal static string INSTALL_FAILED_UNKOWNED_ERROR {
            get {
                return ResourceManager.GetString("INSTALL_FAILED_UNKOWNED_ERROR");
            }
        }
    }
}
