/*
 * Byte-sized enum of pathfinding heuristics, numbered 1 through 5.
 */
namespace Seldenor.Pathfinding {
    public enum HeuristicFormula : byte
    {
        Manhattan = 1,
        MaxDXDY,
        DiagonalShortCut,
        Euclidean,
        EuclideanNoSQR
    }
}
