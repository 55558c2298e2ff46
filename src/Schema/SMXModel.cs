namespace Autodesk.SMX.Core.Schema
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media.Media3D;
    using Autodesk.SMX.Core;
    using System.Collections.Specialized;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;



    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://autodesk.smx.0.2.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://autodesk.smx.0.2.com", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SMXModel
    {
        private System.Collections.ObjectModel.ObservableCollection<Panel> panelsField;
        private System.Collections.ObjectModel.ObservableCollection<Bar> barsField;
        private System.Collections.ObjectModel.ObservableCollection<RigidLink> rigidLinksField;
        private System.Collections.ObjectModel.ObservableCollection<Node> nodesField;
        private System.Collections.ObjectModel.ObservableCollection<Section> sectionsField;
        private System.Collections.ObjectModel.ObservableCollection<PanelSection> panelSectionsField;
        private System.Collections.ObjectModel.ObservableCollection<Material> materialsField;
        private System.Collections.ObjectModel.ObservableCollection<Level> levelsField;
        private System.Collections.ObjectModel.ObservableCollection<PointSupport> pointSupportsField;
        private System.Collections.ObjectModel.ObservableCollection<LineSupport> lineSupportsField;
        private System.Collections.ObjectModel.ObservableCollection<AreaSupport> areaSupportsField;
        private System.Collections.ObjectModel.ObservableCollection<PointSupportType> pointSupportTypesField;
        private System.Collections.ObjectModel.ObservableCollection<LineSupportType> lineSupportTypesField;
        private System.Collections.ObjectModel.ObservableCollection<AreaSupportType> areaSupportTypesField;
        private System.Collections.ObjectModel.ObservableCollection<Load> loadsField;
        private System.Collections.ObjectModel.ObservableCollection<LoadCase> loadCasesField;
        private System.Collections.ObjectModel.ObservableCollection<LoadCombination> loadCombinationsField;
        private ExternalParams externalParamsField;
        private bool selectionField;
        private string foreignIdNameField;
        private System.Collections.ObjectModel.ObservableCollection<System.Xml.XmlAttribute> anyAttrField;
        [System.Xml.Serialization.XmlIgnore]
        private bool _collectionsObserversInitialized;
        [XmlIgnore]
        private IdManager _idManagerBarsPanels = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerNodes = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerRigidLinks = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerLevels = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerPointSupportTypes = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerLineSupportTypes = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerAreaSupportTypes = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerPointSupports = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerLineSupports = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerAreaSupports = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerSections = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerPanelSections = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerMaterials = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerLoadCasesAndCombinations = new IdManager();
        [XmlIgnore]
        private IdManager _idManagerLoads = new IdManager();
        [XmlIgnore]
        private OctanTree _geomElemsTree = new OctanTree() { MinimumWidth = 0.1 };
        [XmlIgnore]
        private Dictionary<object, OctanElement> _geomElems2OctNode = new();

        public SMXModel()
        {
            this.anyAttrField = new System.Collections.ObjectModel.ObservableCollection<System.Xml.XmlAttribute>();
            this.externalParamsField = new ExternalParams();
            this.loadCombinationsField = new System.Collections.ObjectModel.ObservableCollection<LoadCombination>();
            this.loadCasesField = new System.Collections.ObjectModel.ObservableCollection<LoadCase>();
            this.loadsField = new System.Collections.ObjectModel.ObservableCollection<Load>();
            this.areaSupportTypesField = new System.Collections.ObjectModel.ObservableCollection<AreaSupportType>();
            this.lineSupportTypesField = new System.Collections.ObjectModel.ObservableCollection<LineSupportType>();
            this.pointSupportTypesField = new System.Collections.ObjectModel.ObservableCollection<PointSupportType>();
            this.areaSupportsField = new System.Collections.ObjectModel.ObservableCollection<AreaSupport>();
            this.lineSupportsField = new System.Collections.ObjectModel.ObservableCollection<LineSupport>();
            this.pointSupportsField = new System.Collections.ObjectModel.ObservableCollection<PointSupport>();
            this.levelsField = new System.Collections.ObjectModel.ObservableCollection<Level>();
            this.materialsField = new System.Collections.ObjectModel.ObservableCollection<Material>();
            this.panelSectionsField = new System.Collections.ObjectModel.ObservableCollection<PanelSection>();
            this.sectionsField = new System.Collections.ObjectModel.ObservableCollection<Section>();
            this.nodesField = new System.Collections.ObjectModel.ObservableCollection<Node>();
            this.rigidLinksField = new System.Collections.ObjectModel.ObservableCollection<RigidLink>();
            this.barsField = new System.Collections.ObjectModel.ObservableCollection<Bar>();
            this.panelsField = new System.Collections.ObjectModel.ObservableCollection<Panel>();
            this.selectionField = false;
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<Panel> Panels {
            get {
                return this.panelsField;
            }
            set {
                this.panelsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<Bar> Bars
        {
            get {
                return this.barsField;
            }
            set {
                this.barsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<RigidLink> RigidLinks {
            get {
                return this.rigidLinksField;
            }
            set {
                this.rigidLinksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<Node> Nodes {
            get {
                return this.nodesField;
            }
            set {
                this.nodesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<Section> Sections {
            get {
                return this.sectionsField;
            }
            set {
                this.sectionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PanelSections", IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<PanelSection> PanelSections {
            get {
                return this.panelSectionsField;
            }
            set {
                this.panelSectionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=6)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<Material> Materials {
            get {
                return this.materialsField;
            }
            set {
                this.materialsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=7)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<Level> Levels {
            get {
                return this.levelsField;
            }
            set {
                this.levelsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=8)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<PointSupport> PointSupports {
            get {
                return this.pointSupportsField;
            }
            set {
                this.pointSupportsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=9)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<LineSupport> LineSupports {
            get {
                return this.lineSupportsField;
            }
            set {
                this.lineSupportsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=10)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<AreaSupport> AreaSupports {
            get {
                return this.areaSupportsField;
            }
            set {
                this.areaSupportsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=11)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<PointSupportType> PointSupportTypes {
            get {
                return this.pointSupportTypesField;
            }
            set {
                this.pointSupportTypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=12)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<LineSupportType> LineSupportTypes {
            get {
                return this.lineSupportTypesField;
            }
            set {
                this.lineSupportTypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=13)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<AreaSupportType> AreaSupportTypes {
            get {
                return this.areaSupportTypesField;
            }
            set {
                this.areaSupportTypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=14)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<Load> Loads {
            get {
                return this.loadsField;
            }
            set {
                this.loadsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=15)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<LoadCase> LoadCases {
            get {
                return this.loadCasesField;
            }
            set {
                this.loadCasesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=16)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public System.Collections.ObjectModel.ObservableCollection<LoadCombination> LoadCombinations {
            get {
                return this.loadCombinationsField;
            }
            set {
                this.loadCombinationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public ExternalParams ExternalParams {
            get {
                return this.externalParamsField;
            }
            set {
                this.externalParamsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Selection {
            get {
                return this.selectionField;
            }
            set {
                this.selectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ForeignIdName {
            get {
                return this.foreignIdNameField;
            }
            set {
                this.foreignIdNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<System.Xml.XmlAttribute> AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }

        #region xml ignore collections
        [XmlIgnore]
        public Dictionary<int, Node> NodesById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, RigidLink> RigidLinksById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, Bar> BarsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, Panel> PanelsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, Level> LevelsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, PointSupportType> PointSupportTypesById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, LineSupportType> LineSupportTypesById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, AreaSupportType> AreaSupportTypesById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, PointSupport> PointSupportsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, LineSupport> LineSupportsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, AreaSupport> AreaSupportsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, Section> SectionsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, PanelSection> PanelSectionsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, Material> MaterialsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, LoadCase> LoadCasesById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, LoadCombination> LoadCombinationsById { get; private set; }
        [XmlIgnore]
        public Dictionary<int, Load> LoadsById { get; private set; }
        #endregion

        #region geometries collection ops
        public IEnumerable<ElementType> GetElementsInBox<ElementType>(Box3D box)
        {
            return _geomElemsTree
                .GetElementsInside(box)
                .Where(e => e.Element is ElementType)
                .Select(e => (ElementType)e.Element);
        }

        public IEnumerable<ElementType> GetElementsIntersectBox<ElementType>(Box3D box)
        {
            return _geomElemsTree
                .GetElementsIntersect(box)
                .Where(e => e.Element is ElementType)
                .Select(e => (ElementType)e.Element);
        }
        #endregion
        public int GetOcTreeSize()
        {
            return GetOcTreeSize(_geomElemsTree.Root);
        }
        public static int GetOcTreeSize(OctanNode octanNode)
        {
            var size = octanNode.Elements.Count;
            octanNode.Children.ForEach(child => { size += GetOcTreeSize(child); });
            return size;
        }
        public IEnumerable<ElementType> GetElementsInBoxEps<ElementType>(Box3D box)
        {
            return GetElementsInBox<ElementType>(new Box3D(box.MinPoint - Geometry.VectorEps,
                box.MaxPoint + Geometry.VectorEps));
        }

        internal void InitCollectionsObservers()
        {
            if (_collectionsObserversInitialized) throw new InvalidOperationException("double initialization of collection observers");

            #region dictionaries
            NodesById = Nodes.ToDictionary(elem => elem.Id);
            RigidLinksById = RigidLinks.ToDictionary(elem => elem.Id);
            BarsById = Bars.ToDictionary(elem => elem.Id);
            PanelsById = Panels.ToDictionary(elem => elem.Id);
            LevelsById = Levels.ToDictionary(elem => elem.Id);
            PointSupportTypesById = PointSupportTypes.ToDictionary(e => e.Id);
            LineSupportTypesById = LineSupportTypes.ToDictionary(e => e.Id);
            AreaSupportTypesById = AreaSupportTypes.ToDictionary(e => e.Id);
            PointSupportsById = PointSupports.ToDictionary(e => e.Id);
            LineSupportsById = LineSupports.ToDictionary(e => e.Id);
            AreaSupportsById = AreaSupports.ToDictionary(e => e.Id);
            SectionsById = Sections.ToDictionary(e => e.Id);
            PanelSectionsById = PanelSections.ToDictionary(e => e.Id);
            MaterialsById = Materials.ToDictionary(e => e.Id);

            RegisterGeomElemCollection(Nodes, n => n.GetBox3D());
            RegisterGeomElemCollection(Bars, b => b.GetBox3D(this));
            RegisterGeomElemCollection(Panels, p => p.GetBox3D(this));


            LoadCasesById = LoadCases.ToDictionary(e => e.Id);
            LoadCombinationsById = LoadCombinations.ToDictionary(e => e.Id);
            LoadsById = Loads.ToDictionary(e => e.Id);


            // Register existing ids
            _idManagerNodes.RegisterIds(NodesById.Keys);
            _idManagerRigidLinks.RegisterIds(RigidLinksById.Keys);
            _idManagerBarsPanels.RegisterIds(BarsById.Keys);
            _idManagerBarsPanels.RegisterIds(PanelsById.Keys);
            _idManagerLevels.RegisterIds(LevelsById.Keys);
            _idManagerPointSupports.RegisterIds(PointSupportsById.Keys);
            _idManagerLineSupports.RegisterIds(LineSupportsById.Keys);
            _idManagerAreaSupports.RegisterIds(AreaSupportsById.Keys);
            _idManagerPointSupportTypes.RegisterIds(PointSupportTypesById.Keys);
            _idManagerLineSupportTypes.RegisterIds(LineSupportTypesById.Keys);
            _idManagerAreaSupportTypes.RegisterIds(AreaSupportTypesById.Keys);

            _idManagerSections.RegisterIds(SectionsById.Keys);
            _idManagerPanelSections.RegisterIds(PanelSectionsById.Keys);
            _idManagerMaterials.RegisterIds(MaterialsById.Keys);
            _idManagerLoadCasesAndCombinations.RegisterIds(LoadCasesById.Keys);
            _idManagerLoadCasesAndCombinations.RegisterIds(LoadCombinationsById.Keys);
            _idManagerLoads.RegisterIds(LoadsById.Keys);
            #endregion


            // handle items removal/addition
            Nodes.CollectionChanged += Nodes_CollectionChanged;
            RigidLinks.CollectionChanged += RigidLinks_CollectionChanged;
            Bars.CollectionChanged += Bars_CollectionChanged;
            Panels.CollectionChanged += Panels_CollectionChanged;
            Levels.CollectionChanged += Levels_CollectionChanged;
            PointSupports.CollectionChanged += PointSupports_CollectionChanged;
            LineSupports.CollectionChanged += LineSupports_CollectionChanged;
            AreaSupports.CollectionChanged += AreaSupports_CollectionChanged;
            PointSupportTypes.CollectionChanged += PointSupportTypes_CollectionChanged;
            LineSupportTypes.CollectionChanged += LineSupportTypes_CollectionChanged;
            AreaSupportTypes.CollectionChanged += AreaSupportTypes_CollectionChanged;
            Sections.CollectionChanged += Sections_CollectionChanged;
            PanelSections.CollectionChanged += PanelSections_CollectionChanged;
            Materials.CollectionChanged += Materials_CollectionChanged;
            LoadCases.CollectionChanged += LoadCases_CollectionChanged;
            LoadCombinations.CollectionChanged += LoadCombinations_CollectionChanged;
            Loads.CollectionChanged += Loads_CollectionChanged;


            _collectionsObserversInitialized = true;
        }

        private void RigidLinks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        => HandleCollectionChange(sender, e, RigidLinksById, _idManagerRigidLinks);
        private void Loads_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) 
            => HandleCollectionChange(sender, e, LoadsById, _idManagerLoads);

        private void LoadCombinations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) 
        {
            HandleCollectionChange(sender, e, LoadCombinationsById, _idManagerLoadCasesAndCombinations);
            if (e.Action == NotifyCollectionChangedAction.Reset) _idManagerLoadCasesAndCombinations.RegisterIds(LoadCasesById.Keys);
        }

        private void LoadCases_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) 
        {
            HandleCollectionChange(sender, e, LoadCasesById, _idManagerLoadCasesAndCombinations);
            if (e.Action == NotifyCollectionChangedAction.Reset) _idManagerLoadCasesAndCombinations.RegisterIds(LoadCombinationsById.Keys);
        }

        private void Materials_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => HandleCollectionChange(sender, e, MaterialsById, _idManagerMaterials);

        private void Sections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) 
            => HandleCollectionChange(sender, e, SectionsById, _idManagerSections);

        private void PanelSections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => HandleCollectionChange(sender, e, PanelSectionsById, _idManagerPanelSections);

        private void AreaSupportTypes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        => HandleCollectionChange(sender, e, AreaSupportTypesById, _idManagerAreaSupportTypes);

        private void LineSupportTypes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) 
            => HandleCollectionChange(sender, e, LineSupportTypesById, _idManagerLineSupportTypes);

        private void PointSupportTypes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => HandleCollectionChange(sender, e, PointSupportTypesById, _idManagerPointSupportTypes);

        private void AreaSupports_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => HandleCollectionChange(sender, e, AreaSupportsById, _idManagerAreaSupports);

        private void LineSupports_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => HandleCollectionChange(sender, e, LineSupportsById, _idManagerLineSupports);

        private void PointSupports_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => HandleCollectionChange(sender, e, PointSupportsById, _idManagerPointSupports);

        private void Levels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => HandleCollectionChange(sender, e, LevelsById, _idManagerLevels);

        private void Panels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            HandleCollectionChange(sender, e, PanelsById, _idManagerBarsPanels);
            if (e.Action == NotifyCollectionChangedAction.Reset) _idManagerBarsPanels.RegisterIds(BarsById.Keys);
            HandleGeomElemCollectionChange((ObservableCollection<Panel>)sender, e, panel => panel.GetBox3D(this));
        }

        private void Nodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            HandleCollectionChange(sender, e, NodesById, _idManagerNodes);
            HandleGeomElemCollectionChange((ObservableCollection<Node>)sender, e, node => node.GetBox3D());
        }

        private void Bars_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            HandleCollectionChange(sender, e, BarsById, _idManagerBarsPanels);
            if (e.Action == NotifyCollectionChangedAction.Reset) _idManagerBarsPanels.RegisterIds(PanelsById.Keys);
            HandleGeomElemCollectionChange((ObservableCollection<Bar>)sender, e, bar => bar.GetBox3D(this));
        }

        private void RegisterGeomElemCollection<T>(IEnumerable<T> collection, Func<T, Box3D> boxComputing)
        {
            foreach (var elem in collection)
            {
                var box = boxComputing(elem);
                if(box.IsEmpty) continue;
                AddElementToTree(new OctanElement(box, elem));
            }
        }

        private void HandleCollectionChange<ElemType>(object sender, NotifyCollectionChangedEventArgs e, 
            IDictionary<int, ElemType> dictionary, IdManager idManager) where ElemType : Element
        {
            var collection = (ObservableCollection<ElemType>)sender;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var elem in e.NewItems.Cast<ElemType>())
                    {
                        if (elem.Id == 0)
                            elem.Id = idManager.FreeId;
                        var elemId = elem.Id;
                        dictionary.Add(elemId, elem);
                        idManager.RegisterId(elemId);
                        // tree: see HandleGeomElemCollectionChange
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    throw new NotImplementedException();
                case NotifyCollectionChangedAction.Remove:
                    foreach (var elem in e.OldItems)
                    {
                        var elemId = ((ElemType)elem).Id;
                        dictionary.Remove(elemId);
                        // tree: see HandleGeomElemCollectionChange
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    throw new NotImplementedException();
                case NotifyCollectionChangedAction.Reset:
                    dictionary.Clear();
                    idManager.Reset();
                    break;
            }
        }
        private void HandleGeomElemCollectionChange<T>(ObservableCollection<T> collection,
            NotifyCollectionChangedEventArgs e, Func<T, Box3D> boxComputing)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var geomElem in e.NewItems.Cast<T>())
                    {
                        var box = boxComputing(geomElem);
                        if(box.IsEmpty) continue;
                        var octanElem = new OctanElement(box, geomElem);
                        AddElementToTree(octanElem);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var removedElem in e.OldItems.Cast<T>())
                    {
                        RemoveElementFromTree(removedElem);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    foreach (var clearedElem in _geomElems2OctNode.Keys.OfType<T>().ToList())
                    {
                        RemoveElementFromTree(clearedElem);
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        private void RemoveElementFromTree(object element)
        {
            if (_geomElems2OctNode.ContainsKey(element))
            {
                _geomElemsTree.RemoveElement(_geomElems2OctNode[element]);
                _geomElems2OctNode.Remove(element);
            }
        }

        private void AddElementToTree(OctanElement octanElement)
        {
            _geomElems2OctNode.Add(octanElement.Element, octanElement);
            _geomElemsTree.AddElement(octanElement);
        }

        public static Point3D Node2Point3D(Node node)
        {
            return new Point3D(node.X, node.Y, node.Z);
        }
        


        public Bar UpdateBar(int smxId, Point3D pointStart, Point3D pointEnd)
        {
            Bar updateBar;
            if (BarsById.ContainsKey(smxId))
            {
                updateBar = BarsById[smxId];
                Bars.Remove(updateBar);
            }
            else
                updateBar = new Bar()
                {
                    Id = smxId
                };
            updateBar.StartNode = EnsureNode(pointStart).Id;
            updateBar.EndNode = EnsureNode(pointEnd).Id;

            Bars.Add(updateBar);
            return updateBar;
        }
        public Panel AddPanel(IEnumerable<int> nodesId)
        {
            var result = new Panel()
            {
                Faces = new ObservableCollection<Contour>(new Contour[]
                {
                    new()
                    {
                        Nodes = new ObservableCollection<int>(nodesId)
                    }
                })
            };
            Panels.Add(result);
            return result;
        }

        public Panel AddPanel(IEnumerable<Contour> faces, IEnumerable<Contour> holes)
        {
            var result = new Panel()
            {
                Faces = new ObservableCollection<Contour>(faces),
                Holes = new ObservableCollection<Contour>(holes)
            };
            Panels.Add(result);
            return result;
        }

        public Panel UpdatePanel(int smxId, IEnumerable<Contour> faces, IEnumerable<Contour> holes)
        {
            Panel updatedPanel;
            if (PanelsById.ContainsKey(smxId))
            {
                updatedPanel = PanelsById[smxId];
                Panels.Remove(updatedPanel);
            }
            else
                updatedPanel = new Panel()
                {
                    Id = smxId
                };
            updatedPanel.Faces = new ObservableCollection<Contour>(faces);
            updatedPanel.Holes = new ObservableCollection<Contour>(holes);

            Panels.Add(updatedPanel);
            return updatedPanel;
        }

        public Panel AddPanel(Contour3D contour3D)
        {
            var contour = new Contour
            {
                Nodes = new ObservableCollection<int>(contour3D.Select(p => EnsureNode(p).Id))
            };
            var result = new Panel()
            {
                Faces = new ObservableCollection<Contour>(new Contour[]
                {
                    contour
                })
            };
            Panels.Add(result);
            return result;
        }

        public Bar AddBar(Point3D pointStart, Point3D pointEnd)
        {
            var nodeStartId = EnsureNode(pointStart).Id;
            var nodeEndId = EnsureNode(pointEnd).Id;
            return AddBar(nodeStartId, nodeEndId);
        }

        public Bar AddBar(int startNodeId, int endNodeId)
        {
            var result = new Bar
            {
                StartNode = startNodeId,
                EndNode = endNodeId
            };
            Bars.Add(result);
            return result;
        }
        public RigidLink AddRigidLink(RigidLink rigidLink, bool checkDuplicate)
        {
            if (checkDuplicate && RigidLinkExists(rigidLink.StartNode, rigidLink.EndNode))
                return null;
            RigidLinks.Add(rigidLink);
            return rigidLink;
        }
        public RigidLink AddRigidLink(Point3D pointStart, Point3D pointEnd, bool checkDuplicate)
        {
            var nodeStartId = EnsureNode(pointStart).Id;
            var nodeEndId = EnsureNode(pointEnd).Id;
            if (checkDuplicate && RigidLinkExists(nodeStartId, nodeEndId))
                return null;
            var result = new RigidLink { StartNode = nodeStartId, EndNode = nodeEndId };
            RigidLinks.Add(result);
            return result;
        }

        public RigidLink GetExistingRigidLink(int startNode, int endNode)
        {
            foreach (var rigidLink in RigidLinks)
            {
                if (rigidLink.StartNode == startNode && rigidLink.EndNode == endNode ||
                    rigidLink.StartNode == endNode && rigidLink.EndNode == startNode)
                    return rigidLink;
            }
            return null;
        }


        private bool RigidLinkExists(int startNode, int endNode)
        {
            if (GetExistingRigidLink(startNode, endNode) != null) return true;
            return false;
        }


        public Node EnsureNode(Node other)
        {
            return EnsureNode(new Point3D(other.X, other.Y, other.Z));
        }
        public Node EnsureNode(Point3D point)
        {
            var existingNode = GetExistingNode(point);
            if (existingNode != null)
                return existingNode;
            var newNode = new Node()
            {
                X = point.X,
                Y = point.Y,
                Z = point.Z
            };
            Nodes.Add(newNode);
            _idManagerNodes.RegisterId(newNode.Id);
            return newNode;
        }

        public PointSupport GetPointSupportOfNode(Node node)
        {
            var pntSupports = PointSupports.Where(p => p.Node == node.Id);
            if (pntSupports.Count() > 0)
                return pntSupports.First();
            else return null;
        }

        public Node GetExistingNode(Point3D point) => 
            GetElementsInBox<Node>(new Box3D(point - Geometry.VectorEps, point + Geometry.VectorEps)).FirstOrDefault();

        public Level EnsureLevel(double elevation)
        {
            foreach (var level in Levels)
            {
                if (Geometry.PointsEqual(new Point3D(0, 0, level.Elevation), new Point3D(0, 0, elevation)))
                    return level;
            }
            var newLevel = new Level()
            {
                Elevation = elevation,
                BuildingStory = true,
                Name = ""
            };
            Levels.Add(newLevel);
            return newLevel;
        }

        public void RemoveNodes(IEnumerable<int> nodesToDelete)
        {
            foreach (int node in nodesToDelete)
            {
               Node removedNode = NodesById[node];
               Nodes.Remove(removedNode);
            }
        }    
        public void RemoveBars(IEnumerable<int> barsToDelete)
        {
            foreach (var bar in barsToDelete)
            {
                Bar removedBar = BarsById[bar];
                Bars.Remove(removedBar);
            }
        }
        public void RemoveSections(IEnumerable<int> sectionsToDelete)
        {
            foreach (var section in sectionsToDelete)
            {
                var removedSection = SectionsById[section];
                Sections.Remove(removedSection);
            }
        }
        public void RemoveMaterials(IEnumerable<int> materialsToDelete)
        {
            foreach (var material in materialsToDelete)
            {
                var removedMaterial = MaterialsById[material];
                Materials.Remove(removedMaterial);
            }
        }
        public void RemovePanelSections(IEnumerable<int> panelSectionsToDelete)
        {
            foreach (var panelSection in panelSectionsToDelete)
            {
                var removedPanelSection = PanelSectionsById[panelSection];
                PanelSections.Remove(removedPanelSection);
            }
        }   
        public void RemovePanels(IEnumerable<int> panelsToDelete)
        {
            foreach (var panel in panelsToDelete)
            {
                Panel removedPanel = PanelsById[panel];
                Panels.Remove(removedPanel);
            }
        }
        public void RemoveLevels(IEnumerable<int> levelsToDelete)
        {
            foreach (var level in levelsToDelete)
            {
                Level removedLevel = LevelsById[level];
                Levels.Remove(removedLevel);
            }
        }
        public void RemoveLineSupports(IEnumerable<int> lineSupportsToDelete)
        {
            foreach (var lineSupp in lineSupportsToDelete)
            {
                LineSupport removedSupport = LineSupportsById[lineSupp];
                LineSupports.Remove(removedSupport);
            }
        }
        public void RemoveLoads(IEnumerable<int> loadsToDelete)
        {
            foreach (var loadId in loadsToDelete)
            {
                Load removedLoad = LoadsById[loadId];
                Loads.Remove(removedLoad);
            }
        }
        public void RemovePointSupports(IEnumerable<int> pointSupportsToDelete)
        {
            foreach (var pnSupp in pointSupportsToDelete)
            {
                PointSupport removedSupport = PointSupportsById[pnSupp];
                PointSupports.Remove(removedSupport);
            }
        }
        public void RemoveAreaSupports(IEnumerable<int> areaSupportsToDelete)
        {
            foreach (var areaSupp in areaSupportsToDelete)
            {
                AreaSupport removedSupport = AreaSupportsById[areaSupp];
                AreaSupports.Remove(removedSupport);
            }
        }
        public void RemoveRigidLinks(IEnumerable<int> rigidLinksToDelete)
        {
            foreach (var rigidLink in rigidLinksToDelete)
            {
                RigidLink removedRigidLink = RigidLinksById[rigidLink];
                RigidLinks.Remove(removedRigidLink);
            }
        }
        public void RemovePointSupportTypes(IEnumerable<int> pointSupportsTypesToDelete)
        {
            foreach (var pntSuppType in pointSupportsTypesToDelete)
            {
                PointSupportType removedPointSuppType = PointSupportTypesById[pntSuppType];
                PointSupportTypes.Remove(removedPointSuppType);
            }
        }
        public void RemoveLineSupportTypes(IEnumerable<int> LineSupportsTypesToDelete)
        {
            foreach (var lnSuppType in LineSupportsTypesToDelete)
            {
                LineSupportType removedLineSuppType = LineSupportTypesById[lnSuppType];
                LineSupportTypes.Remove(removedLineSuppType);
            }
        }
        public void RemoveAreaSupportTypes(IEnumerable<int> AreaSupportsTypesToDelete)
        {
            foreach (var arSuppType in AreaSupportsTypesToDelete)
            {
                AreaSupportType removedAreaSuppType = AreaSupportTypesById[arSuppType];
                AreaSupportTypes.Remove(removedAreaSuppType);
            }
        }

        public PointSupportType EnsurePointSupportType(BoundaryConditionsDegreesOfFreedom UX, BoundaryConditionsDegreesOfFreedom UY, BoundaryConditionsDegreesOfFreedom UZ,
            BoundaryConditionsDegreesOfFreedom RX, BoundaryConditionsDegreesOfFreedom RY, BoundaryConditionsDegreesOfFreedom RZ, double UXSpring, double UYSpring, 
            double UZSpring, double RXSpring, double RYSpring, double RZSpring)
        {
            var newPntSupportType = new PointSupportType()
            {
                UX = UX,
                UY = UY,
                UZ = UZ,
                RX = RX,
                RY = RY,
                RZ = RZ,
                UXSpring = UXSpring,
                UYSpring = UYSpring,
                UZSpring = UZSpring,
                RXSpring = RXSpring,
                RYSpring = RYSpring,
                RZSpring = RZSpring
            };
            return EnsurePointSupportType(newPntSupportType);
        }
        public PointSupportType EnsurePointSupportType(PointSupportType potentialNew)
        {
            foreach (var pointSupportType in PointSupportTypes)
            {
                if(pointSupportType.CompareTo(potentialNew))
                    return pointSupportType;
            }
            PointSupportTypes.Add(potentialNew);
            return potentialNew;
        }

        public LineSupportType EnsureLineSupportType(BoundaryConditionsDegreesOfFreedom UX, BoundaryConditionsDegreesOfFreedom UY, BoundaryConditionsDegreesOfFreedom UZ, 
            BoundaryConditionsDegreesOfFreedom RX, double UXSpring, double UYSpring, double UZSpring, double RXSpring)
        {
            var newLnSupportType = new LineSupportType()
            {
                UX = UX,
                UY = UY,
                UZ = UZ,
                RX = RX,
                UXSpring = UXSpring,
                UYSpring = UYSpring,
                UZSpring = UZSpring,
                RXSpring = RXSpring
            };
            return EnsureLineSupportType(newLnSupportType);
        }
        public LineSupportType EnsureLineSupportType(LineSupportType potentialNew)
        {
            foreach (var lnSupportType in LineSupportTypes)
            {
                if (lnSupportType.CompareTo(potentialNew))
                    return lnSupportType;
            }
            LineSupportTypes.Add(potentialNew);
            return potentialNew;
        }

        public AreaSupportType EnsureAreaSupportType(BoundaryConditionsDegreesOfFreedom UX, BoundaryConditionsDegreesOfFreedom UY, BoundaryConditionsDegreesOfFreedom UZ,
            double UXSpring, double UYSpring, double UZSpring)
        {
            var newAreaSupportType = new AreaSupportType()
            {
                UX = UX,
                UY = UY,
                UZ = UZ,
                UXSpring = UXSpring,
                UYSpring = UYSpring,
                UZSpring = UZSpring
            };
            return EnsureAreaSupportType(newAreaSupportType);
        }
        public AreaSupportType EnsureAreaSupportType(AreaSupportType potentialNew)
        {
            foreach (var areaSupportType in AreaSupportTypes)
            {
                if (areaSupportType.CompareTo(potentialNew))
                    return areaSupportType;
            }
            AreaSupportTypes.Add(potentialNew);
            return potentialNew;
        }

        public PointSupport AddPointSupport(int pointSupportTypeId, int nodeId, BoundaryConditionOrigin origin)
        {
            var newPointSupport = new PointSupport()
            {
                PointSupportTypeId = pointSupportTypeId,
                Node = nodeId,
                Origin = origin,
            };
            PointSupports.Add(newPointSupport);
            return newPointSupport;
        }

        public PointSupport AddPointSupport(int pointSupportTypeId, int nodeId)
        {
            return AddPointSupport(pointSupportTypeId, nodeId, BoundaryConditionOrigin.BoundaryCondition);
        }

        public LineSupport AddLineSupport(int lineSupportTypeId, IEnumerable<int> nodesId)
        {
            return AddLineSupport(lineSupportTypeId, nodesId, BoundaryConditionOrigin.BoundaryCondition);
        }

        public LineSupport AddLineSupport(int lineSupportTypeId, IEnumerable<int> nodesId, BoundaryConditionOrigin origin)
        {
            var newLineSupport = new LineSupport()
            {
                LineSupportTypeId = lineSupportTypeId,
                Nodes = new ObservableCollection<int>(nodesId),
                Origin = origin
            };
            LineSupports.Add(newLineSupport);
            return newLineSupport;
        }

        public AreaSupport AddAreaSupport(int areaSupportTypeId, Contour contour)
        {
            var newAreaSupport = new AreaSupport()
            {
                AreaSupportTypeId = areaSupportTypeId,
                Contour = contour
            };
            AreaSupports.Add(newAreaSupport);
            return newAreaSupport;
        }

        public Box3D GetBoundingBox()
        {
            var result = new Box3D(Array.Empty<Point3D>());
            foreach (var bar in Bars.Where(_geomElems2OctNode.ContainsKey))
                result.ExtendBy(_geomElems2OctNode[bar].Box);
            foreach (var panel in Panels.Where(_geomElems2OctNode.ContainsKey))
                result.ExtendBy(_geomElems2OctNode[panel].Box);
            return result;
        }


        public Dictionary<int, HashSet<int>> GetMapSmxId2Attribute(string attrName, Type[] types)
        {
            var result = new Dictionary<int, HashSet<int>>();
            foreach (var type in types)
            foreach (var elem in GetElementsCollection(type))
            {
                var smxId = elem.Id;
                foreach (var val in ExternalParameters.GetSmxAttributeListInt(elem, attrName))
                {
                    if (!result.ContainsKey(smxId))
                        result.Add(smxId, new HashSet<int>());
                    result[smxId].Add(val);
                }
            }
            return result;
        }

        public Dictionary<int, HashSet<int>> GetAttributesMap(string attributeName1, string attributeName2, Type[] types)
        {
            var result = new Dictionary<int, HashSet<int>>();
            foreach (var type in types)
            foreach (var elem in GetElementsCollection(type))
            {
                var val1 = ExternalParameters.GetSmxAttributeListInt(elem, attributeName1);
                var val2 = ExternalParameters.GetSmxAttributeListInt(elem, attributeName2);
                if (val1 == null || val2 == null) continue;
                foreach (var val1Elem in val1)
                foreach (var val2Elem in val2)
                {
                    if (!result.ContainsKey(val1Elem))
                        result.Add(val1Elem, new HashSet<int>());
                    result[val1Elem].Add(val2Elem);
                }
            }
            return result;
        }


        private IEnumerable<Element> GetElementsCollection(Type type)
        {
            if (type == typeof(Bar)) return Bars.Cast<Element>();
            if (type == typeof(Panel)) return Panels.Cast<Element>();
            if (type == typeof(Node)) return Nodes.Cast<Element>();
            
            return null;
        }
        
        private class LoadCombinationsTopologicalSorter
        {
            private Dictionary<int, LoadCombination> LoadCombinationsById;
            private HashSet<int> unvisitedIds;
            private List<int> sortedIds;
            private HashSet<int> visitingIds;

            public LoadCombinationsTopologicalSorter(Dictionary<int, LoadCombination> LoadCombinationsById)
            {
                this.LoadCombinationsById = LoadCombinationsById;
            }

            public IEnumerable<LoadCombination> Compute()
            {
                unvisitedIds = new(LoadCombinationsById.Keys);
                sortedIds = new();
                visitingIds = new();
                while (unvisitedIds.Count > 0)
                {
                    var lcId = unvisitedIds.First();
                    var lc = LoadCombinationsById[lcId];
                    var acyclic = Visit(lc);
                    if (!acyclic)
                    {
                        sortedIds.Clear();
                        break;
                    }
                }

                return sortedIds.Select(lcid => LoadCombinationsById[lcid]);
            }

            bool Visit(LoadCombination lc)
            {
                if (visitingIds.Contains(lc.Id))
                    return false;
                if (unvisitedIds.Contains(lc.Id))
                {
                    visitingIds.Add(lc.Id);
                    foreach (var c in lc.Components)
                        if (LoadCombinationsById.ContainsKey(c.LoadCaseId))
                            if (!Visit(LoadCombinationsById[c.LoadCaseId]))
                                return false;
                    visitingIds.Remove(lc.Id);
                    unvisitedIds.Remove(lc.Id);
                    sortedIds.Add(lc.Id);
                }

                return true;
            }
        }
        public IEnumerable<LoadCombination> GetLoadCombinationsInTopologicalOrder() =>
            new LoadCombinationsTopologicalSorter(LoadCombinationsById).Compute();
    }
}
