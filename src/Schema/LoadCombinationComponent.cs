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
    public partial class LoadCombinationComponent
    {
        private int loadCaseIdField;

        private double coefficientField;

        /// <remarks/>
        [XmlAttributeAttribute()]
        public int LoadCaseId
        {
            get
            {
                return loadCaseIdField;
            }
            set
            {
                loadCaseIdField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public double Coefficient
        {
            get
            {
                return coefficientField;
            }
            set
            {
                coefficientField = value;
            }
        }
    }
}
