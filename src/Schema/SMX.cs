namespace Autodesk.SMX.Core.Schema {
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Xml.Schema;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml;
    using System.Collections.ObjectModel;
    using System.Collections;
    using System;
    using System.Linq;
    using System.Reflection;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LoadCombination))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LoadCase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Load))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AreaLoad))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LineLoad))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PointLoad))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AreaSupportType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LineSupportType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PointSupportType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AreaSupport))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LineSupport))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PointSupport))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Level))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Material))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Section))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SectionDB))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SectionParam))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SectionParamTapered))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PanelSection))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Node))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RigidLink))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Bar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Panel))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.Diagnostics.DebuggerDisplayAttribute("Id={idField}")]
    public partial class Element : System.ICloneable {
        private ExternalParams externalParamsField;

        private int idField;

        private System.Collections.ObjectModel.ObservableCollection<System.Xml.XmlAttribute> anyAttrField;

        public Element() {
            this.anyAttrField = new System.Collections.ObjectModel.ObservableCollection<System.Xml.XmlAttribute>();
            this.externalParamsField = new ExternalParams();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ExternalParams ExternalParams {
            get {
                return this.externalParamsField;
            }
            set {
                this.externalParamsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<System.Xml.XmlAttribute> AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }

        public void CopyExternalDataFrom(Element other, bool clearExisting)
        {
            if (clearExisting)
            {
                this.AnyAttr.Clear();
                ExternalParams.Any.Clear();
            }

            foreach (var extAtrr in other.AnyAttr)
            {
                var attrToRemove = AnyAttr.Where(a => a.Name == extAtrr.Name).ToList();
                foreach (var attr in attrToRemove)
                {
                    AnyAttr.Remove(attr);
                }

                AnyAttr.Add((XmlAttribute)extAtrr.Clone());
            }

            foreach (var extElem in other.ExternalParams.Any)
            {
                var elemToRemove = ExternalParams.Any.Where(e => e.Name == extElem.Name).ToList();
                foreach (var elem in elemToRemove)
                {
                    ExternalParams.Any.Remove(elem);
                }

                this.ExternalParams.Any.Add((XmlElement)extElem.Clone());
            }
        }

        public object Clone()
        {
            return DeepClone(this);
        }

        internal static object DeepClone(object src)
        {
            if (src == null)
            {
                return null;
            }

            var type = src.GetType();
            if (!type.IsClass)
            {
                return src;
            }

            var clone = type.GetConstructor(new Type[] { }).Invoke(new object[] { });
            DeepCopyProperties(src, clone);
            return clone;
        }

        private static void DeepCopyProperties(object src, object clone)
        {
            var type = src.GetType();
            foreach (var propertyToCopy in Model.GetXmlProperties(type))
            {
                var property = Model.GetProperty(type, propertyToCopy.Name);

                var value = property.GetValue(src, new object[] { });

                if (value is ICloneable)
                {
                    propertyToCopy.SetValue(clone, ((ICloneable)value).Clone(), new object[] { });
                }
                else if (value is IList && property.PropertyType.GetGenericArguments().Count() > 0)
                {
                    DeepCopyCollection((IList)property.GetValue(src, new object[] { }), (IList)propertyToCopy.GetValue(clone, new object[] { }), property.PropertyType.GetGenericArguments()[0]);
                }
                else
                {
                    propertyToCopy.SetValue(clone, DeepClone(value), new object[] { });
                }
            }
        }

        public static string ChangeFirstCharCase(string s)
        {
            if (s.Length == 0)
            {
                return s;
            }

            if (char.IsUpper(s[0]))
            {
                return (char.ToLower(s[0]) + s.Substring(1));
            }
            else if (char.IsLower(s[0]))
            {
                return (char.ToUpper(s[0]) + s.Substring(1));
            }
            
            return s;
        }
        
        private static void DeepCopyCollection(IList input, IList output, Type outputElementType)
        {
            foreach(var inputItem in input)
            {
                if(inputItem  is ICloneable)
                {
                    output.Add(((ICloneable)inputItem).Clone());
                }
                else
                {
                    output.Add(DeepClone(inputItem));
                }
            }
        }

        public string GetSmxAttribute(string smxAttributeName)
        {
            return ExternalParameters.GetSmxAttribute(this, smxAttributeName);
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    public partial class LoadCombination : Element {
        
        private ObservableCollection<LoadCombinationComponent> componentsField;
        
        private string nameField;
        
        private CombinationState stateField;
        
        private bool envelopeField;
        
        public LoadCombination() {
            this.componentsField = new System.Collections.ObjectModel.ObservableCollection<LoadCombinationComponent>();
            this.stateField = CombinationState.ULS;
            this.envelopeField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Components", Order=0)]
        public System.Collections.ObjectModel.ObservableCollection<LoadCombinationComponent> Components {
            get {
                return this.componentsField;
            }
            set {
                this.componentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(CombinationState.ULS)]
        public CombinationState State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Envelope {
            get {
                return this.envelopeField;
            }
            set {
                this.envelopeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    public partial class LoadCase : Element {
        
        private string nameField;
        
        private LoadCaseNature natureField;
        
        public LoadCase() {
            this.natureField = LoadCaseNature.Dead;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LoadCaseNature.Dead)]
        public LoadCaseNature Nature {
            get {
                return this.natureField;
            }
            set {
                this.natureField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AreaLoad))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LineLoad))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PointLoad))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    public partial class Load : Element {
        
        private int loadCaseIdField;
        
        private int hostIdField;
        
        private bool selectedField;

        private LoadOrientation orientation;

        public Load() {
            this.hostIdField = -1;
            this.selectedField = false;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LoadCaseId {
            get {
                return this.loadCaseIdField;
            }
            set {
                this.loadCaseIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int HostId {
            get {
                return this.hostIdField;
            }
            set {
                this.hostIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Selected {
            get {
                return this.selectedField;
            }
            set {
                this.selectedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LoadOrientation Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                this.orientation = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    public partial class ExternalParams {
        
        private System.Collections.ObjectModel.ObservableCollection<System.Xml.XmlElement> anyField;
        
        public ExternalParams() {
            this.anyField = new System.Collections.ObjectModel.ObservableCollection<System.Xml.XmlElement>();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=0)]
        public System.Collections.ObjectModel.ObservableCollection<System.Xml.XmlElement> Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
}
