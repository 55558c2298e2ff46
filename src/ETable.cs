/*
 * Names the model tables that Model maps to collections; unknown maps to none.
 */
namespace Autodesk.SMX.Core
{
    public enum ETable
    {
        unknown,
        Nodes,
        Bars,
        Panels,
        PointSupports,
        LineSupports,
        AreaSupports,
        Levels,
        Loads,
        LoadCases,
        LoadCombinations,
        RigidLinks
    }
}
