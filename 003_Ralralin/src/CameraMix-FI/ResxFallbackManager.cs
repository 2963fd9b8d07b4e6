using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Ralralin
{
    /// <summary>
    /// Ressources d'une fenêtre dont le .resx n'est pas dans le dépôt: sans elles, les valeurs
    /// du concepteur (ou celles de <c>fallback</c>) restent et la fenêtre s'ouvre quand même.
    /// Si les ressources existent, elles sont lues comme d'habitude.
    /// </summary>
    public class ResxFallbackManager : ComponentResourceManager
    {
        private readonly Func<string, object> fallback;
        private bool missing;

        public ResxFallbackManager(Type t) : this(t, null) { }

        public ResxFallbackManager(Type t, Func<string, object> fallback) : base(t)
        {
            this.fallback = fallback;
        }

        public override void ApplyResources(object value, string objectName, CultureInfo culture)
        {
            if (missing) return;
            try { base.ApplyResources(value, objectName, culture); }
            catch (MissingManifestResourceException) { missing = true; }
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            if (!missing)
            {
                try { return base.GetObject(name, culture); }
                catch (MissingManifestResourceException) { missing = true; }
            }
            return fallback != null ? fallback(name) : null;
        }

        public override object GetObject(string name)
        {
            return GetObject(name, null);
        }

        public override string GetString(string name, CultureInfo culture)
        {
            return GetObject(name, culture) as string;
        }

        public override string GetString(string name)
        {
            return GetObject(name, null) as string;
        }
    }
}
