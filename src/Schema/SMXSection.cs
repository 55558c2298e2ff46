namespace Autodesk.SMX.Core.Schema {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    public partial class SectionParamCharacteristics {
        
        private                                                                                                                                                      double iyField = 0;
        
        private                                                                                                                                                      double izField = 0;
        
        private                                                                                                                                                      double aField = 0;
        
        private                                                                                                                                                      double mASSField = 0;
        
        public SectionParamCharacteristics() {
            this.iyField = 0;
            this.izField = 0;
            this.aField = 0;
            this.mASSField = 0;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double IY {
            get {
                return this.iyField;
            }
            set {
                this.iyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double IZ {
            get {
                return this.izField;
            }
            set {
                this.izField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double A {
            get {
                return this.aField;
            }
            set {
                this.aField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double MASS {
            get {
                return this.mASSField;
            }
            set {
                this.mASSField = value;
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
    public partial class SectionParamDimensions {
        
        private                                                                                    double bField = 0;
        
        private                                                                                    double bfField = 0;
        
        private                                                                                    double hField = 0;
        
        private                                                                                    double h1Field = 0;
        
        private                                                                                    double h2Field = 0;
        
        private                                                                                    double tField = 0;
        
        private                                                                                    double dField = 0;
        
        private                                                                                    double twField = 0;
        
        private                                                                                    double tfField = 0;
        
        private                                                                                    double b1Field = 0;
        
        private                                                                                    double b2Field = 0;
        

        private                                                                                    double tf1Field = 0;
        
        private                                                                                    double tf2Field = 0;
        
        private                                                                                    double p1_LField = 0;
        
        private                                                                                    double p1_TField = 0;
        
        private                                                                                    double p2_LField = 0;
        
        private                                                                                    double p2_TField = 0;
        
        private                                                                                    double p3_LField = 0;
        
        private                                                                                    double p3_TField = 0;
        
        private                                                                                    double p4_LField = 0;
        
        private                                                                                    double p4_TField = 0;
        
        private                                                                                    double l1Field = 0;
        
        private                                                                                    double l2Field = 0;
        
        private                                                                                    double vyField = 0;
        
        private                                                                                    double vpyField = 0;
        
        private                                                                                    double vzField = 0;
        
        private                                                                                    double vpzField = 0;
        
        public SectionParamDimensions() {
            this.bField = 0;
            this.bfField = 0;
            this.hField = 0;
            this.h1Field = 0;
            this.h2Field = 0;
            this.tField = 0;
            this.dField = 0;
            this.twField = 0;
            this.tfField = 0;
            this.b1Field = 0;
            this.b2Field = 0;
            this.tf1Field = 0;
            this.tf2Field = 0;
            this.p1_LField = 0;
            this.p1_TField = 0;
            this.p2_LField = 0;
            this.p2_TField = 0;
            this.p3_LField = 0;
            this.p3_TField = 0;
            this.p4_LField = 0;
            this.p4_TField = 0;
            this.l1Field = 0;
            this.l2Field = 0;
            this.vyField = 0;
            this.vpyField = 0;
            this.vzField = 0;
            this.vpzField = 0;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double b {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double bf {
            get {
                return this.bfField;
            }
            set {
                this.bfField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double h {
            get {
                return this.hField;
            }
            set {
                this.hField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double h1 {
            get {
                return this.h1Field;
            }
            set {
                this.h1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double h2 {
            get {
                return this.h2Field;
            }
            set {
                this.h2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double t {
            get {
                return this.tField;
            }
            set {
                this.tField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double d {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double tw {
            get {
                return this.twField;
            }
            set {
                this.twField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double tf {
            get {
                return this.tfField;
            }
            set {
                this.tfField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double b1 {
            get {
                return this.b1Field;
            }
            set {
                this.b1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double b2 {
            get {
                return this.b2Field;
            }
            set {
                this.b2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double tf1 {
            get {
                return this.tf1Field;
            }
            set {
                this.tf1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double tf2 {
            get {
                return this.tf2Field;
            }
            set {
                this.tf2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double P1_L {
            get {
                return this.p1_LField;
            }
            set {
                this.p1_LField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double P1_T {
            get {
                return this.p1_TField;
            }
            set {
                this.p1_TField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double P2_L {
            get {
                return this.p2_LField;
            }
            set {
                this.p2_LField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double P2_T {
            get {
                return this.p2_TField;
            }
            set {
                this.p2_TField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double P3_L {
            get {
                return this.p3_LField;
            }
            set {
                this.p3_LField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double P3_T {
            get {
                return this.p3_TField;
            }
            set {
                this.p3_TField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double P4_L {
            get {
                return this.p4_LField;
            }
            set {
                this.p4_LField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double P4_T {
            get {
                return this.p4_TField;
            }
            set {
                this.p4_TField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double l1 {
            get {
                return this.l1Field;
            }
            set {
                this.l1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double l2 {
            get {
                return this.l2Field;
            }
            set {
                this.l2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double vy {
            get {
                return this.vyField;
            }
            set {
                this.vyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double vpy {
            get {
                return this.vpyField;
            }
            set {
                this.vpyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double vz {
            get {
                return this.vzField;
            }
            set {
                this.vzField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double vpz {
            get {
                return this.vpzField;
            }
            set {
                this.vpzField = value;
            }
        }
    }
}
