namespace Autodesk.SMX.Core.Schema
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Linq;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Level : Element
    {
        private string nameField;
        private double elevationField;
        private bool selectedField;
        private bool isStructuralField;
        private bool isBuildingStoryField;

        public Level()
        {
            selectedField = false;
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Elevation
        {
            get
            {
                return this.elevationField;
            }
            set
            {
                this.elevationField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Selected
        {
            get
            {
                return this.selectedField;
            }
            set
            {
                this.selectedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Structural
        {
            get
            {
                return this.isStructuralField;
            }
            set
            {
                this.isStructuralField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool BuildingStory
        {
            get
            {
                return this.isBuildingStoryField;
            }
            set
            {
                this.isBuildingStoryField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Material : Element
    {
        private string nameField;
        private string databaseField;
        private MaterialType materialTypeField;
        private string rONameField;
        private double csField;
        private double dAMPCOEFField;
        private double eField;
        private double gMEANField;
        private double kIRCHOFFField;
        private double lxField;
        private double nuField;
        private double reField;
        private double rE_AXCOMPField;
        private double rE_AXTENSField;
        private double rE_BENDINGField;
        private double rE_SHEARField;
        private double rE_TRCOMPRField;
        private double rE_TRTENSField;
        private double roField;
        private double rtField;

        public Material()
        {
            this.databaseField = "";
            this.materialTypeField = MaterialType.UNKNOWN;
            this.rONameField = "";
            this.csField = 0;
            this.dAMPCOEFField = 0;
            this.eField = 0;
            this.gMEANField = 0;
            this.kIRCHOFFField = 0;
            this.lxField = 0;
            this.nuField = 0;
            this.reField = 0;
            this.rE_AXCOMPField = 0;
            this.rE_AXTENSField = 0;
            this.rE_BENDINGField = 0;
            this.rE_SHEARField = 0;
            this.rE_TRCOMPRField = 0;
            this.rE_TRTENSField = 0;
            this.roField = 0;
            this.rtField = 0;
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Database
        {
            get
            {
                return this.databaseField;
            }
            set
            {
                this.databaseField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(MaterialType.UNKNOWN)]
        public MaterialType MaterialType
        {
            get
            {
                return this.materialTypeField;
            }
            set
            {
                this.materialTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string ROName
        {
            get
            {
                return this.rONameField;
            }
            set
            {
                this.rONameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double CS
        {
            get
            {
                return this.csField;
            }
            set
            {
                this.csField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double DAMPCOEF
        {
            get
            {
                return this.dAMPCOEFField;
            }
            set
            {
                this.dAMPCOEFField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double E
        {
            get
            {
                return this.eField;
            }
            set
            {
                this.eField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double GMEAN
        {
            get
            {
                return this.gMEANField;
            }
            set
            {
                this.gMEANField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double KIRCHOFF
        {
            get
            {
                return this.kIRCHOFFField;
            }
            set
            {
                this.kIRCHOFFField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double LX
        {
            get
            {
                return this.lxField;
            }
            set
            {
                this.lxField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double NU
        {
            get
            {
                return this.nuField;
            }
            set
            {
                this.nuField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RE
        {
            get
            {
                return this.reField;
            }
            set
            {
                this.reField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RE_AXCOMP
        {
            get
            {
                return this.rE_AXCOMPField;
            }
            set
            {
                this.rE_AXCOMPField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RE_AXTENS
        {
            get
            {
                return this.rE_AXTENSField;
            }
            set
            {
                this.rE_AXTENSField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RE_BENDING
        {
            get
            {
                return this.rE_BENDINGField;
            }
            set
            {
                this.rE_BENDINGField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RE_SHEAR
        {
            get
            {
                return this.rE_SHEARField;
            }
            set
            {
                this.rE_SHEARField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RE_TRCOMPR
        {
            get
            {
                return this.rE_TRCOMPRField;
            }
            set
            {
                this.rE_TRCOMPRField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RE_TRTENS
        {
            get
            {
                return this.rE_TRTENSField;
            }
            set
            {
                this.rE_TRTENSField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RO
        {
            get
            {
                return this.roField;
            }
            set
            {
                this.roField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RT
        {
            get
            {
                return this.rtField;
            }
            set
            {
                this.rtField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SectionDB))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SectionParam))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SectionParamTapered))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Section: Element
    {
        private string nameField;
        private bool certifiedField;
        private MaterialType materialTypeField;
        private double uMinField;
        private double uMaxField;
        private double vMinField;
        private double vMaxField;

        public Section()
        {
            this.certifiedField = false;
            this.materialTypeField = MaterialType.UNKNOWN;
            this.uMinField = 0;
            this.uMaxField = 0;
            this.vMinField = 0;
            this.vMaxField = 0;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Certified
        {
            get
            {
                return this.certifiedField;
            }
            set
            {
                this.certifiedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(MaterialType.UNKNOWN)]
        public MaterialType MaterialType
        {
            get
            {
                return this.materialTypeField;
            }
            set
            {
                this.materialTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double UMin
        {
            get
            {
                return this.uMinField;
            }
            set
            {
                this.uMinField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double UMax
        {
            get
            {
                return this.uMaxField;
            }
            set
            {
                this.uMaxField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double VMin
        {
            get
            {
                return this.vMinField;
            }
            set
            {
                this.vMinField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double VMax
        {
            get
            {
                return this.vMaxField;
            }
            set
            {
                this.vMaxField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SectionDB : Section
    {
        private string databaseField;
        private string rONameRevitField;
        private string rONameField;
        private double rODim1Field;
        private double rODim2Field;
        private double rODim3Field;

        public SectionDB()
        {
            this.databaseField = "";
            this.rONameRevitField = "";
            this.rONameField = "";
            this.rODim1Field = 0;
            this.rODim2Field = 0;
            this.rODim3Field = 0;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Database
        {
            get
            {
                return this.databaseField;
            }
            set
            {
                this.databaseField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string RONameRevit
        {
            get
            {
                return this.rONameRevitField;
            }
            set
            {
                this.rONameRevitField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string ROName
        {
            get
            {
                return this.rONameField;
            }
            set
            {
                this.rONameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RODim1
        {
            get
            {
                return this.rODim1Field;
            }
            set
            {
                this.rODim1Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RODim2
        {
            get
            {
                return this.rODim2Field;
            }
            set
            {
                this.rODim2Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double RODim3
        {
            get
            {
                return this.rODim3Field;
            }
            set
            {
                this.rODim3Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SectionParamTapered))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SectionParam : Section
    {
        private SectionParamDimensions dimensionsField;
        private SectionParamCharacteristics characteristicsField;
        private SectionType sectionTypeField;

        public SectionParam()
        {
            this.characteristicsField = new SectionParamCharacteristics();
            this.dimensionsField = new SectionParamDimensions();
            this.sectionTypeField = SectionType.UNKNOWN;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SectionParamDimensions Dimensions
        {
            get
            {
                return this.dimensionsField;
            }
            set
            {
                this.dimensionsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public SectionParamCharacteristics Characteristics
        {
            get
            {
                return this.characteristicsField;
            }
            set
            {
                this.characteristicsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(SectionType.UNKNOWN)]
        public SectionType SectionType
        {
            get
            {
                return this.sectionTypeField;
            }
            set
            {
                this.sectionTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SectionParamTapered : SectionParam
    {
        private SectionParamDimensions dimensionsEndField;
        private SectionParamCharacteristics characteristicsEndField;
        private double uMinEndField;
        private double uMaxEndField;
        private double vMinEndField;
        private double vMaxEndField;

        public SectionParamTapered()
        {
            this.characteristicsEndField = new SectionParamCharacteristics();
            this.dimensionsEndField = new SectionParamDimensions();
            this.uMinEndField = 0;
            this.uMaxEndField = 0;
            this.vMinEndField = 0;
            this.vMaxEndField = 0;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SectionParamDimensions DimensionsEnd
        {
            get
            {
                return this.dimensionsEndField;
            }
            set
            {
                this.dimensionsEndField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public SectionParamCharacteristics CharacteristicsEnd
        {
            get
            {
                return this.characteristicsEndField;
            }
            set
            {
                this.characteristicsEndField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double UMinEnd
        {
            get
            {
                return this.uMinEndField;
            }
            set
            {
                this.uMinEndField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double UMaxEnd
        {
            get
            {
                return this.uMaxEndField;
            }
            set
            {
                this.uMaxEndField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double VMinEnd
        {
            get
            {
                return this.vMinEndField;
            }
            set
            {
                this.vMinEndField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double VMaxEnd
        {
            get
            {
                return this.vMaxEndField;
            }
            set
            {
                this.vMaxEndField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PanelSection : Element
    {
        private string nameField;
        private double thicknessField;
        private int materialIdField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Thickness
        {
            get
            {
                return this.thicknessField;
            }
            set
            {
                this.thicknessField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaterialId
        {
            get
            {
                return this.materialIdField;
            }
            set
            {
                this.materialIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Node : Element
    {
        private double xField;
        private double yField;
        private double zField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double X
        {
            get
            {
                return this.xField;
            }
            set
            {
                this.xField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Y
        {
            get
            {
                return this.yField;
            }
            set
            {
                this.yField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Z
        {
            get
            {
                return this.zField;
            }
            set
            {
                this.zField = value;
            }
        }

        public Box3D GetBox3D()
        {
            System.Windows.Media.Media3D.Point3D p = GetPoint3D();
            return new Box3D(p, p);
        }

        public System.Windows.Media.Media3D.Point3D GetPoint3D()
        {
            return SMXModel.Node2Point3D(this);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RigidLink: Element
    {
        private int startNodeField;
        private int endNodeField;
        private System.Collections.ObjectModel.ObservableCollection<int> startReleasesField;
        private System.Collections.ObjectModel.ObservableCollection<int> endReleasesField;
        private int startElementIdField;
        private int endElementIdField;
        private bool selectedField;

        public RigidLink()
        {
            this.endReleasesField = new System.Collections.ObjectModel.ObservableCollection<int>();
            this.startReleasesField = new System.Collections.ObjectModel.ObservableCollection<int>();
            this.startElementIdField = -1;
            this.endElementIdField = -1;
            this.selectedField = false;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StartNode
        {
            get
            {
                return this.startNodeField;
            }
            set
            {
                this.startNodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EndNode
        {
            get
            {
                return this.endNodeField;
            }
            set
            {
                this.endNodeField = value;
            }
        }

        public bool ShouldSerializeStartReleases() => StartReleases != null && StartReleases.Count > 0;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> StartReleases
        {
            get
            {
                return this.startReleasesField;
            }
            set
            {
                this.startReleasesField = value;
            }
        }

        public bool ShouldSerializeEndReleases() => EndReleases != null && EndReleases.Count > 0;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> EndReleases
        {
            get
            {
                return this.endReleasesField;
            }
            set
            {
                this.endReleasesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int StartElementId
        {
            get
            {
                return this.startElementIdField;
            }
            set
            {
                this.startElementIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int EndElementId
        {
            get
            {
                return this.endElementIdField;
            }
            set
            {
                this.endElementIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Selected
        {
            get
            {
                return this.selectedField;
            }
            set
            {
                this.selectedField = value;
            }
        }

        /// <summary>
        /// Quick algorithm to merge (indirectly) linked rigid links
        /// </summary>
        public static IEnumerable<HashSet<int>> FindRigidLinkedComponents(IEnumerable<RigidLink> rigidLinks)
        {
            Dictionary<int, HashSet<int>> dict = new Dictionary<int, HashSet<int>>();
            foreach (var rigidLink in rigidLinks)
            {
                if (!dict.ContainsKey(rigidLink.StartNode))
                {
                    dict.Add(rigidLink.StartNode, new HashSet<int> { rigidLink.StartNode });
                }

                if (!dict.ContainsKey(rigidLink.EndNode))
                {
                    dict.Add(rigidLink.EndNode, new HashSet<int> { rigidLink.EndNode });
                }

                var startSet = dict[rigidLink.StartNode];
                var endSet = dict[rigidLink.EndNode];
                if (!ReferenceEquals(startSet, endSet))
                {
                    // merge smallest into biggest for faster dict access
                    var from = startSet;
                    var to = endSet;
                    if (from.Count > to.Count)
                    {
                        from = endSet;
                        to = startSet;
                    }
                    foreach (var i in from)
                    {
                        dict[i] = to;
                        to.Add(i);
                    }
                }
            }
            return dict.Values.Where(s => s.Count > 1).Distinct().ToList();
        }

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Bar : Element
    {
        private int startNodeField;
        private int endNodeField;
        private int startNeutralNodeField;
        private int endNeutralNodeField;
        private int sectionIdField;
        private int materialIdField;
        private BarStructuralType structuralTypeField;
        private StructuralInstanceUsage structuralInstanceUsageField;
        private AnalyzeAs analyzeAsField;
        private double gammaField;
        private System.Collections.ObjectModel.ObservableCollection<int> startReleasesField;
        private System.Collections.ObjectModel.ObservableCollection<int> endReleasesField;
        private System.Collections.ObjectModel.ObservableCollection<int> tessellationField;
        private bool selectedField;
        private string nameField;

        public Bar()
        {
            this.tessellationField = new System.Collections.ObjectModel.ObservableCollection<int>();
            this.endReleasesField = new System.Collections.ObjectModel.ObservableCollection<int>();
            this.startReleasesField = new System.Collections.ObjectModel.ObservableCollection<int>();
            this.startNeutralNodeField = -1;
            this.endNeutralNodeField = -1;
            this.sectionIdField = -1;
            this.materialIdField = -1;
            this.structuralTypeField = BarStructuralType.Undefined;
            this.structuralInstanceUsageField = StructuralInstanceUsage.Undefined;
            this.analyzeAsField = AnalyzeAs.Undefined;
            this.gammaField = 0;
            this.selectedField = false;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StartNode
        {
            get
            {
                return this.startNodeField;
            }
            set
            {
                this.startNodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EndNode
        {
            get
            {
                return this.endNodeField;
            }
            set
            {
                this.endNodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int StartNeutralNode
        {
            get
            {
                return this.startNeutralNodeField;
            }
            set
            {
                this.startNeutralNodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int EndNeutralNode
        {
            get
            {
                return this.endNeutralNodeField;
            }
            set
            {
                this.endNeutralNodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int SectionId
        {
            get
            {
                return this.sectionIdField;
            }
            set
            {
                this.sectionIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int MaterialId
        {
            get
            {
                return this.materialIdField;
            }
            set
            {
                this.materialIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BarStructuralType.Undefined)]
        public BarStructuralType StructuralType
        {
            get
            {
                return this.structuralTypeField;
            }
            set
            {
                this.structuralTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(StructuralInstanceUsage.Undefined)]
        public StructuralInstanceUsage StructuralInstanceUsage
        {
            get
            {
                return this.structuralInstanceUsageField;
            }
            set
            {
                this.structuralInstanceUsageField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(AnalyzeAs.Undefined)]
        public AnalyzeAs AnalyzeAs
        {
            get
            {
                return this.analyzeAsField;
            }
            set
            {
                this.analyzeAsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Gamma
        {
            get
            {
                return this.gammaField;
            }
            set
            {
                this.gammaField = value;
            }
        }


        public bool ShouldSerializeStartReleases() => StartReleases != null && StartReleases.Count > 0;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> StartReleases
        {
            get
            {
                return this.startReleasesField;
            }
            set
            {
                this.startReleasesField = value;
            }
        }

        public bool ShouldSerializeEndReleases() => EndReleases != null && EndReleases.Count > 0;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> EndReleases
        {
            get
            {
                return this.endReleasesField;
            }
            set
            {
                this.endReleasesField = value;
            }
        }

        public bool ShouldSerializeTessellation() => Tessellation != null && Tessellation.Count > 0;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> Tessellation
        {
            get
            {
                return this.tessellationField;
            }
            set
            {
                this.tessellationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Selected
        {
            get
            {
                return this.selectedField;
            }
            set
            {
                this.selectedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public IEnumerable<int> GetAllNodesWithTessallation()
        {
            if (IsStraight)
                return new List<int> { StartNode, EndNode };
            else
                return Tessellation;
        }

        public Box3D GetBox3D(SMXModel smx)
        {
            return new Box3D(GetAllNodesWithTessallation().Where(nodeId => smx.NodesById.ContainsKey(nodeId)).Select(nodeId => SMXModel.Node2Point3D(smx.NodesById[nodeId])));
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsStraight
        {
            get { return Tessellation == null || Tessellation.Count <= 2; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsDegenerated
        {
            get { return IsStraight && StartNode == EndNode; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CurveArc : Curve
    {
        private int arc3rdNodeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Arc3rdNode
        {
            get
            {
                return this.arc3rdNodeField;
            }
            set
            {
                this.arc3rdNodeField = value;
            }
        }
    }
}
