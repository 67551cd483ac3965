using System.Configuration;

namespace SelveDor.Properties {
    internal sealed partial class Settings {
        /// <summary>
        /// Mono writes a setting still at its default as an empty value, which the next start
        /// cannot read back (an empty colour, an empty port). Set again, each is written with its
        /// text.
        /// </summary>
        public override void Save() {
            foreach (SettingsPropertyValue value in this.PropertyValues) {
                value.PropertyValue = value.PropertyValue;
            }
            base.Save();
        }
    }
}
