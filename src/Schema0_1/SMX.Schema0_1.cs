using System.Xml.Serialization;
using System.Collections.Generic;

namespace Autodesk.SMX.Core.Schema0_1
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://autodesk.smx.0.1.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://autodesk.smx.0.1.com", IsNullable = false)]
    public class SMX
    {
        private List<panel> panelsField;
        private List<bar> barsField;
        private List<node> nodesField;
        private List<section> sectionsField;
        private externalParams externalParamsField;

        public SMX()
        {
            this.externalParamsField = new externalParams();
            this.sectionsField = new List<section>();
            this.nodesField = new List<node>();
            this.barsField = new List<bar>();
            this.panelsField = new List<panel>();
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public List<panel> panels
        {
            get
            {
                return this.panelsField;
            }
            set
            {
                this.panelsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public List<bar> bars
        {
            get
            {
                return this.barsField;
            }
            set
            {
                this.barsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public List<node> nodes
        {
            get
            {
                return this.nodesField;
            }
            set
            {
                this.nodesField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public List<section> sections
        {
            get
            {
                return this.sectionsField;
            }
            set
            {
                this.sectionsField = value;
            }
        }

        public externalParams externalParams
        {
            get
            {
                return this.externalParamsField;
            }
            set
            {
                this.externalParamsField = value;
            }
        }
    }
}
