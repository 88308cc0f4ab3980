namespace Common.Properties {
    
    public sealed partial class Settings {
        
        public override void Save() {
            // Mono writes every setting that was never set as an empty value; setting each one to itself
            // keeps its default in the saved file.
            foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }
        
        public new object GetPreviousVersion(string propertyName) {
            // Mono keeps no previous versions of the settings (its base method is not implemented): none is found.
            try { return base.GetPreviousVersion(propertyName); }
            catch (global::System.NotImplementedException) { return null; }
        }
    }
}
