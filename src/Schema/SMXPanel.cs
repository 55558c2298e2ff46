namespace Autodesk.SMX.Core.Schema {
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Xml.Schema;
    using System.Xml;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    public partial class Panel : Element {
        
        private System.Collections.ObjectModel.ObservableCollection<Contour> facesField;
        
        private System.Collections.ObjectModel.ObservableCollection<Contour> holesField;
        
        private PanelStructuralType structuralTypeField;
        
        private int panelSectionIdField = -1;
        
        private bool selectedField;
        
        private string localDirectionXField;
        
        private bool normalReversedField;
        
        private string nameField;
        
        private AnalyzeAs analyzeAsField;
        
        public Panel() {
            this.holesField = new System.Collections.ObjectModel.ObservableCollection<Contour>();
            this.facesField = new System.Collections.ObjectModel.ObservableCollection<Contour>();
            this.structuralTypeField = PanelStructuralType.Undefined;
            this.panelSectionIdField = -1;
            this.selectedField = false;
            this.localDirectionXField = "0 0 0";
            this.normalReversedField = false;
            this.analyzeAsField = AnalyzeAs.Undefined;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Face", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<Contour> Faces {
            get {
                return this.facesField;
            }
            set {
                this.facesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Hole", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<Contour> Holes {
            get {
                return this.holesField;
            }
            set {
                this.holesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(PanelStructuralType.Undefined)]
        public PanelStructuralType StructuralType {
            get {
                return this.structuralTypeField;
            }
            set {
                this.structuralTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(-1)]
        public int PanelSectionId {
            get {
                return this.panelSectionIdField;
            }
            set {
                this.panelSectionIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(false)]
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
        [DefaultValue("0 0 0")]
        public string LocalDirectionX {
            get {
                return this.localDirectionXField;
            }
            set {
                this.localDirectionXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(false)]
        public bool NormalReversed {
            get {
                return this.normalReversedField;
            }
            set {
                this.normalReversedField = value;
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
        [DefaultValue(AnalyzeAs.Undefined)]
        public AnalyzeAs AnalyzeAs {
            get {
                return this.analyzeAsField;
            }
            set {
                this.analyzeAsField = value;
            }
        }

        public IEnumerable<int> GetAllFacesNodesWithTessallation()
        {
            var nodes = new List<int>();
            foreach (var contour in Faces)
            {
                //not including holes nodes
                nodes.AddRange(contour.GetNodesWithTessellation());
            }      
            
            return nodes;
        }

        public Box3D GetBox3D(SMXModel smx)
        {
            return new Box3D(GetAllFacesNodesWithTessallation().Where(nodeId => smx.NodesById.ContainsKey(nodeId))
                                                  .Select(nodeId => SMXModel.Node2Point3D(smx.NodesById[nodeId])));
        }

    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    public partial class Contour : System.ICloneable
    {
        
        private System.Collections.ObjectModel.ObservableCollection<Curve> curvesField;

        private System.Collections.ObjectModel.ObservableCollection<int> nodesField;
        
        public Contour() {
            this.nodesField = new System.Collections.ObjectModel.ObservableCollection<int>();
            this.curvesField = new System.Collections.ObjectModel.ObservableCollection<Curve>();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Curves", Order=0)]
        public System.Collections.ObjectModel.ObservableCollection<Curve> Curves {
            get {
                return this.curvesField;
            }
            set {
                this.curvesField = value;
            }
        }
        
        public bool ShouldSerializeNodes() => Nodes != null && Nodes.Count > 0;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> Nodes {
            get {
                return this.nodesField;
            }
            set {
                this.nodesField = value;
            }
        }

        public IEnumerable<int> GetNodesWithTessellation()
        {
            var nodes = new List<int>();
            var lastNodeId = -1;
            
            var allCurves = Curves.ToDictionary(c => c.StartNode);
            foreach(var nodeId in Nodes)
            {
                if (allCurves.ContainsKey(nodeId))
                {
                    var curve = allCurves[nodeId];
                    AddNode(nodes, ref lastNodeId, nodeId);
                    if(curve.Tessellation != null)
                    {
                        if(curve.Tessellation.Count == 0)
                        {
                            curve.Tessellation = null;
                        }
                        else
                        {
                            foreach(var ctNodeId in curve.Tessellation)
                            {
                                AddNode(nodes, ref lastNodeId, ctNodeId);
                            }
                        }
                    }

                    allCurves.Remove(nodeId);
                }
                else
                {
                    AddNode(nodes, ref lastNodeId, nodeId);
                }
            }
            
            return nodes;
        }

        private static void AddNode(List<int> nodes, ref int lastNodeId, int nodeId)
        {
            if (nodeId != lastNodeId)
            {
                nodes.Add(nodeId);
                lastNodeId = nodeId;
            }
        }

        public bool EqualNodes(Contour smxContour)
        {
            return Nodes.SequenceEqual(smxContour.Nodes);
        }

        public object Clone() {
            return Element.DeepClone(this);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CurveArc))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    public partial class Curve {
        
        private int startNodeField;
        
        private int endNodeField;
        
        private System.Collections.ObjectModel.ObservableCollection<int> tessellationField;
        
        public Curve() {
            this.tessellationField = new System.Collections.ObjectModel.ObservableCollection<int>();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StartNode {
            get {
                return this.startNodeField;
            }
            set {
                this.startNodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EndNode {
            get {
                return this.endNodeField;
            }
            set {
                this.endNodeField = value;
            }
        }
        
        public bool ShouldSerializeTessellation() => Tessellation != null && Tessellation.Count > 0;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> Tessellation {
            get {
                return this.tessellationField;
            }
            set {
                this.tessellationField = value;
            }
        }
    }
}
