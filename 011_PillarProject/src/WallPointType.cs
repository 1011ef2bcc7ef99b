namespace PillarProject
{
    /// <summary>
    /// Kind of the run that starts at a wall point (WallPoint.mNextTp, compared as an int). The
    /// wall builders alternate 1 and 2 (GetWallStickLine.GetWallPoints, WallLine): runs of type 2
    /// are the wall body that holds the bars and ties (MediumWall, FirstWallTypeData, JuniorWall
    /// test mNextTp == 2), drawn filled; runs of type 1 are open and drawn as an outline.
    /// </summary>
    internal enum WallPointType
    {
        WP_Kai = 1,
        WP_Gou = 2,
    }

    /// <summary>
    /// Kind of a snapped wall point (WPoint.mType, compared as an int). A point where a column's
    /// edge crosses the wall line opens a group in GetWalls.TransWPointsToWallPointData (type 1);
    /// a wall end with no column is a plain point (type 0), taken into the open group.
    /// </summary>
    internal enum SnapWallPointType
    {
        Plane = 0,
        BoardPoint = 1,
    }
}
