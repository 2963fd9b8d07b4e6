using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Ralralin.ResourcesMgr
{
    /// <summary>
    /// Resources of the forms that keep their layout and texts in a .resx file. Those files are missing: each form has
    /// a string-only Texts/Forms/&lt;Form&gt;.resx instead, embedded under the form's resource name, whose values are the
    /// designer's invariant text forms ("12, 8" for a Location, "Top, Right" for an Anchor). This manager converts every
    /// value to the type of the property it is for. A property the file does not give keeps the control's default.
    /// </summary>
    public class FormResources : ComponentResourceManager
    {
        private static readonly Dictionary<Type, object> defaultControls = new Dictionary<Type, object>();
        private readonly Type formType;

        public FormResources(Type formType) : base(formType)
        {
            this.formType = formType;
        }

        public override void ApplyResources(object value, string objectName, CultureInfo culture)
        {
            string prefix = objectName + ".";
            foreach (DictionaryEntry entry in GetResourceSet(CultureInfo.InvariantCulture, true, true))
            {
                string key = (string)entry.Key;
                if (!key.StartsWith(prefix, StringComparison.Ordinal) || key.IndexOf('.', prefix.Length) >= 0)
                    continue;
                PropertyDescriptor property = TypeDescriptor.GetProperties(value)[key.Substring(prefix.Length)];
                if (property != null && !property.IsReadOnly)
                    property.SetValue(value, Convert((string)entry.Value, property.PropertyType));
            }
        }

        public override object GetObject(string name)
        {
            return GetObject(name, null);
        }

        /// <summary>The value of "control.Property", typed; a missing value type is the default of that control class.</summary>
        public override object GetObject(string name, CultureInfo culture)
        {
            string text = GetString(name, culture);
            if (text == null && name.EndsWith(".ImageStream", StringComparison.Ordinal))
                return Ralralin.Pref.FallbackResourceManager.BlankImages(32, 16);
            int dot = name.LastIndexOf('.');
            Type owner = dot < 0 ? null : OwnerType(name.Substring(0, dot));
            PropertyDescriptor property = owner == null ? null : TypeDescriptor.GetProperties(owner)[name.Substring(dot + 1)];
            if (property == null)
                return text;
            if (text != null)
                return Convert(text, property.PropertyType);
            if (!property.PropertyType.IsValueType)
                return null;
            object control = DefaultControl(owner);
            return TypeDescriptor.GetProperties(control)[property.Name].GetValue(control);
        }

        private Type OwnerType(string objectName)
        {
            if (objectName == "$this")
                return formType;
            FieldInfo field = formType.GetField(objectName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return field == null ? null : field.FieldType;
        }

        private static object DefaultControl(Type type)
        {
            while (type.Assembly != typeof(Control).Assembly)
                type = type.BaseType;
            object control;
            if (!defaultControls.TryGetValue(type, out control))
                defaultControls[type] = control = Activator.CreateInstance(type);
            return control;
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
                return text;
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }
    }
}
