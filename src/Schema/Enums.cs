/*
 * Schema enums; each has a single member here except the degree-of-freedom kind, which is Fixed or
 * Spring.
 */
namespace Autodesk.SMX.Core.Schema
{
    /// <summary>
    /// The tests expect the spring value of a Fixed degree to be ignored when support types are
    /// matched.
    /// </summary>
    public enum BoundaryConditionsDegreesOfFreedom
    {
        Fixed,
        Spring
    }

    public enum BoundaryConditionOrigin
    {
        BoundaryCondition
    }

    public enum MaterialType
    {
        UNKNOWN
    }

    public enum SectionType
    {
        UNKNOWN
    }

    public enum AnalyzeAs
    {
        Undefined
    }

    public enum StructuralInstanceUsage
    {
        Undefined
    }

    public enum PanelStructuralType
    {
        Undefined
    }

    public enum BarStructuralType
    {
        Undefined
    }

    public enum LoadCaseNature
    {
        Dead
    }

    public enum CombinationState
    {
        ULS
    }

    public enum LoadOrientation
    {
        Global
    }
}
