/*
 * Keeps a grid of Unity maze tiles in a 2D array and answers movement questions about it. The
 * array is sized from cell counts as 2n+1 on each axis and filled from the children of mazeParent
 * by FindAllTiles. LoadMaze's coroutine then gives each tile its data, and
 * GetCurrentAdaptabilityMaze reads the data back out in the same column-major order. The movement
 * helpers combine a ball's yaw or facing with a Left/Right/Forward turn to get a cardinal
 * direction. They then inspect neighbouring tiles for walls, obstructions, distractions and the
 * next reachable floor tile. Loading fills the start/end pair, the hole tile and the bonus list,
 * which the getters and rotation methods read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The attribute lets Unity run this MonoBehaviour's callbacks outside play mode as well.
/// </summary>
[ExecuteInEditMode]
public class AdaptabilityMazeManager : MonoBehaviour
{
    /// <summary>
    /// Maze size in cells, not array slots: RemakeMazeArray turns a value of 3 into 7 slots
    /// (3*2+1).
    /// </summary>
    public int gridWidth;
    public int gridHeight;
    /// <summary>
    /// Real array dimensions, set only by RemakeMazeArray. ValidateCoords and every loop bound read
    /// these, so they must match mazeTiles.
    /// </summary>
    internal int width;
    internal int height;
    /// <summary>
    /// Indexed [x, y], where x is the column (child of mazeParent) and y the row within it. North
    /// is +y and East is +x throughout.
    /// </summary>
    internal AdaptabilityTile[,] mazeTiles;
    
    /// <summary>
    /// Floor tile whose data was Hole during the last DoLoadMaze; RotateHole depends on it being
    /// set.
    /// </summary>
    private AdaptabilityFloorTile holeTile;

    public GameObject mazeParent;

    /// <summary>
    /// Holds the start point, the start facing and the end point; GetStartTile and
    /// GetStartTileDirection read from here.
    /// </summary>
    public StartEndPair startEndPairOne;

    /// <summary>
    /// Floor tiles whose loaded data had bonus set; DoLoadMaze adds to it and RotateBonuses walks
    /// it.
    /// </summary>
    private List<AdaptabilityFloorTile> bonusTiles = new List<AdaptabilityFloorTile>();

    /// <summary>
    /// Kept out of Unity serialization, so it is not saved with the scene. It is set true when a
    /// load begins and set false only after a load finds floor tiles at both start and end.
    /// </summary>
    [System.NonSerialized]
    public bool justLoaded = true;

    public AdaptabilityTile GetTile(int x, int y)
    {
        // Range check only: an in-range slot that was never filled still returns null.
        if(ValidateCoords(x,y))
        return mazeTiles[x, y];
        return null;
    }

    public AdaptabilityTile GetTile(Point tilePoint)
    {
        return GetTile(tilePoint.x, tilePoint.y);
    }

    public AdaptabilityFloorTile GetFloorTile(int x, int y)
    {
        // The as cast gives null both for out-of-range points and for tiles that are not floor
        // tiles, so null means no floor here.
        return GetTile(x, y) as AdaptabilityFloorTile;
    }

    public AdaptabilityFloorTile GetFloorTile(Point tilePoint)
    {
        return GetTile(tilePoint) as AdaptabilityFloorTile;
    }

    public AdaptabilityWallTile GetWallTile(int x, int y)
    {
        return GetTile(x, y) as AdaptabilityWallTile;
    }

    public AdaptabilityFloorTile GetStartTile()
    {
        // Reads the stored pair, which SetStartEndPairs or GetStartEndPairs must have filled.
        return GetFloorTile(startEndPairOne.startDirectionalPoint.point);
    }

    public CardinalDirection GetStartTileDirection()
    {
        return startEndPairOne.startDirectionalPoint.direction;
    }

    public void SetTile(int x, int y, AdaptabilityTile setTile)
    {
        // Out-of-range coordinates are ignored without any error.
        if (ValidateCoords(x, y))
            mazeTiles[x, y] = setTile;
    }

    public void RefreshTile(int x, int y)
    {
        if (ValidateTile(x, y))
            mazeTiles[x, y].Refresh();
    }


    public AdaptabilityObstruction GetTileObtsruction(CardinalDirection targetDirection, Point p,AdaptabilityDifficultyLevel currentDifficulty)
    {
        // Returns null for an invalid tile, whereas GetNextTileObtsruction returns a new empty
        // obstruction. The result depends on both the difficulty and the target direction.
        if (ValidateTile(p))
        { 
            return mazeTiles[p.x, p.y].tileData.GetObstruction(currentDifficulty, targetDirection);
        }
        return null;
    }

    public List<AdaptabilityDistraction> GetTileDistractions(CardinalDirection targetDirection, Point p, AdaptabilityDifficultyLevel currentDifficulty)
    {
        // Same rule as GetTileObtsruction: an invalid point gives null, not an empty list.
        if (ValidateTile(p))
        { 
            return mazeTiles[p.x, p.y].tileData.GetDistractions(currentDifficulty, targetDirection);
        }
        return null;
    }

    public AdaptabilityObstruction GetNextTileObtsruction(CardinalDirection targetDirection, int gridX, int gridY, AdaptabilityDifficultyLevel currentDifficulty)
    {
        // This fresh obstruction is returned when the starting tile is invalid or the direction is
        // not one of the four cardinals.
        AdaptabilityObstruction targetObstruction = new AdaptabilityObstruction();
        // Only the starting tile is validated. The neighbour one step away (North +y, South -y,
        // East +x, West -x) is read directly through GetTile.
        if (ValidateTile(gridX, gridY))
        {
            switch (targetDirection)
            {
                case CardinalDirection.North:
                    targetObstruction = GetTile(gridX, gridY + 1).tileData.GetObstruction(currentDifficulty, targetDirection);
                    break;
                case CardinalDirection.South:
                    targetObstruction = GetTile(gridX, gridY - 1).tileData.GetObstruction(currentDifficulty, targetDirection);
                    break;
                case CardinalDirection.East:
                    targetObstruction = GetTile(gridX + 1, gridY).tileData.GetObstruction(currentDifficulty, targetDirection);
                    break;
                case CardinalDirection.West:
                    targetObstruction = GetTile(gridX - 1, gridY).tileData.GetObstruction(currentDifficulty, targetDirection);
                    break;
            }
        }
        return targetObstruction;
    }

    public bool CanMoveDirection(CardinalDirection targetDirection, int gridX, int gridY)
    {
        // False by default, so an invalid start tile or an Invalid direction blocks movement.
        bool canMove = false;

        if (ValidateTile(gridX, gridY))
        {
            switch (targetDirection)
            { 
                case CardinalDirection.North:
                    // Only the adjacent slot's tile type is tested: any type other than Wall
                    // counts as passable, hazards included. For example, North from (1,1) checks
                    // (1,2).
                    canMove = GetTile(gridX, gridY + 1).tileData.tileType != AdaptabilityTileType.Wall;
                    break;
                case CardinalDirection.South:
                    canMove = GetTile(gridX, gridY - 1).tileData.tileType != AdaptabilityTileType.Wall;
                    break;
                case CardinalDirection.East:
                    canMove = GetTile(gridX + 1, gridY).tileData.tileType != AdaptabilityTileType.Wall;
                    break;
                case CardinalDirection.West:
                    canMove = GetTile(gridX - 1, gridY).tileData.tileType != AdaptabilityTileType.Wall;
                    break;
            }
        }

        return canMove;
    }

    public bool CanMoveDirection(CardinalDirection cDir, AdaptabilityDirection aDir, Point p)
    {
        // The facing is rotated by the local turn first; Forward keeps the facing, so Forward from
        // East tests (x+1, y).
        return CanMoveDirection(TranslateToCardinal(cDir, aDir), p.x, p.y);
    }

    public bool CanMoveDirection(Vector3 ballGlobalEulerAngles, AdaptabilityDirection targetLocalDirection, int x, int y)
    {
        // The yaw must round to exactly 0, 90, 180 or 270 degrees; any other yaw yields Invalid
        // and so false.
        return CanMoveDirection(TranslateToCardinal(ballGlobalEulerAngles, targetLocalDirection), x, y);
    }

    public bool CanMoveDirection(Vector3 ballGlobalEulerAngles, AdaptabilityDirection targetLocalDirection, Point p)
    {
        return CanMoveDirection(TranslateToCardinal(ballGlobalEulerAngles, targetLocalDirection), p.x, p.y);
    }

    public Vector2 GetEndTurnAngles(Point startPoint, Point endPoint, CardinalDirection startDirection)
    {
        // Example: start (1,1) and end (1,5) give North. Starting East, that is a Left turn, and
        // GetTurnAngles(East, North, Left) returns (90, 0).
        CardinalDirection targetDirection = TranslateEndPointToDirection(startPoint, endPoint);
        // A reversal such as North to South maps to Invalid here, so GetTurnAngles takes its
        // default values for that case.
        AdaptabilityDirection adTurnDirection = TranslateCardinalToAdaptabilityDirection(startDirection, targetDirection);
        return GetTurnAngles(startDirection, targetDirection, adTurnDirection);
    }

    /// <summary>
    /// Tells whether the tile lies in the far row for the given facing. North and East compare
    /// against size - 2, while South and West compare against 1.
    /// </summary>
    public bool TileOnTopRow(AdaptabilityTile testTile, CardinalDirection currentNorthDir)
    {
        // For a height of 7 facing North, rows 5 and 6 return true. An Invalid facing returns
        // false.
        bool bonusIsUnreachable = false;
        switch (currentNorthDir)
        {
            case CardinalDirection.North:
                bonusIsUnreachable = testTile.position.y >= height - 2;
                break;
            case CardinalDirection.East:
                bonusIsUnreachable = testTile.position.x >= width - 2;
                break;
            case CardinalDirection.South:
                bonusIsUnreachable = testTile.position.y <= 1;
                break;
            case CardinalDirection.West:
                bonusIsUnreachable = testTile.position.x <= 1;
                break;

        }

        return bonusIsUnreachable;
    }

    public CardinalDirection TranslateEndPointToDirection(Point startPoint, Point endPoint)
    {
        CardinalDirection turnDirection = CardinalDirection.Invalid;
        // The vertical difference is tested before the horizontal one, so a diagonal offset such
        // as (1,1) to (3,3) yields North. Equal points yield Invalid.
        if (endPoint.y > startPoint.y)
        {
            turnDirection = CardinalDirection.North;
        }
        else if (endPoint.y < startPoint.y)
        {
            turnDirection = CardinalDirection.South;
        }
        else if (endPoint.x > startPoint.x)
        {
            turnDirection = CardinalDirection.East;
        }
        else if (endPoint.x < startPoint.x)
        {
            turnDirection = CardinalDirection.West;
        }
        return turnDirection;
    }

    //This function expects the starting direction to be filled with a cardinal direction 
    public AdaptabilityDirection TranslateCardinalToAdaptabilityDirection(CardinalDirection startDirection, CardinalDirection endDirection)
    {
        // Example: facing East, target North gives Left and target South gives Right. The
        // direction opposite the facing gives Invalid, as does an Invalid start.
        AdaptabilityDirection targetLocalDirection = AdaptabilityDirection.Invalid;

        switch (startDirection)
        {
            case CardinalDirection.North:
                switch (endDirection)
                {
                    case CardinalDirection.North:
                        targetLocalDirection = AdaptabilityDirection.Forward;
                        break;
                    case CardinalDirection.South:
                        targetLocalDirection = AdaptabilityDirection.Invalid;
                        break;
                    case CardinalDirection.East:
                        targetLocalDirection = AdaptabilityDirection.Right;
                        break;
                    case CardinalDirection.West:
                        targetLocalDirection = AdaptabilityDirection.Left;
                        break;
                }
                break;
            case CardinalDirection.South:
                switch (endDirection)
                { 
                    case CardinalDirection.North:
                        targetLocalDirection = AdaptabilityDirection.Invalid;
                        break;
                    case CardinalDirection.South:
                        targetLocalDirection = AdaptabilityDirection.Forward;
                        break;
                    case CardinalDirection.East:
                        targetLocalDirection = AdaptabilityDirection.Left;
                        break;
                    case CardinalDirection.West:
                        targetLocalDirection = AdaptabilityDirection.Right;
                        break;
                }
                break;
            case CardinalDirection.East:
                switch (endDirection)
                { 
                    case CardinalDirection.North:
                        targetLocalDirection = AdaptabilityDirection.Left;
                        break;
                    case CardinalDirection.South:
                        targetLocalDirection = AdaptabilityDirection.Right;
                        break;
                    case CardinalDirection.East:
                        targetLocalDirection = AdaptabilityDirection.Forward;
                        break;
                    case CardinalDirection.West:
                        targetLocalDirection = AdaptabilityDirection.Invalid;
                        break;
                }
                break;
            case CardinalDirection.West:
                switch (endDirection)
                {
                    case CardinalDirection.North:
                        targetLocalDirection = AdaptabilityDirection.Right;
                        break;
                    case CardinalDirection.South:
                        targetLocalDirection = AdaptabilityDirection.Left;
                        break;
                    case CardinalDirection.East:
                        targetLocalDirection = AdaptabilityDirection.Invalid;
                        break;
                    case CardinalDirection.West:
                        targetLocalDirection = AdaptabilityDirection.Forward;
                        break;
                }
                break;
        }


        return targetLocalDirection;
    }

    //This function expects the local target / turning direction to be filled with an adaptibility turn direction, like left/right
    public CardinalDirection TranslateToCardinal(Vector3 ballGlobalEulerAngles, AdaptabilityDirection targetLocalDirection)
    {
        CardinalDirection movingDirection = CardinalDirection.Invalid;

        // Rounding and then taking the remainder folds 359.6 to 360 and then to 0 (North). Only
        // exact multiples of 90 match below, so 45 gives Invalid, as does -90, because the C#
        // remainder keeps the sign.
        float currentAngle = Mathf.RoundToInt(ballGlobalEulerAngles.y) % 360;

        // Yaw 0 faces North and 90 faces East, the same convention as TranslateToEuler; a turn
        // other than Forward, Left or Right leaves Invalid.
        switch ((int)currentAngle)
        {
            case 0:
                switch (targetLocalDirection)
                {
                    case AdaptabilityDirection.Forward:
                        movingDirection = CardinalDirection.North;
                        break;
                    case AdaptabilityDirection.Left:
                        movingDirection = CardinalDirection.West;
                        break;
                    case AdaptabilityDirection.Right:
                        movingDirection = CardinalDirection.East;
                        break;
                }
                break;
            case 90:
                switch (targetLocalDirection)
                {
                    case AdaptabilityDirection.Forward:
                        movingDirection = CardinalDirection.East;
                        break;
                    case AdaptabilityDirection.Left:
                        movingDirection = CardinalDirection.North;
                        break;
                    case AdaptabilityDirection.Right:
                        movingDirection = CardinalDirection.South;
                        break;
                }
                break;
            case 180:
                switch (targetLocalDirection)
                {
                    case AdaptabilityDirection.Forward:
                        movingDirection = CardinalDirection.South;
                        break;
                    case AdaptabilityDirection.Left:
                        movingDirection = CardinalDirection.East;
                        break;
                    case AdaptabilityDirection.Right:
                        movingDirection = CardinalDirection.West;
                        break;
                }
                break;
            case 270:
                switch (targetLocalDirection)
                {
                    case AdaptabilityDirection.Forward:
                        movingDirection = CardinalDirection.West;
                        break;
                    case AdaptabilityDirection.Left:
                        movingDirection = CardinalDirection.South;
                        break;
                    case AdaptabilityDirection.Right:
                        movingDirection = CardinalDirection.North;
                        break;
                }
                break;
        }
        
        return movingDirection;
    }

    //This function expects the local target / turning direction to be filled with an adaptibility turn direction, like left/right
    public CardinalDirection TranslateToCardinal(CardinalDirection current, AdaptabilityDirection turn)
    {
        // Left turns a quarter anticlockwise and Right a quarter clockwise, so Left from North
        // gives West.
        switch (turn)
        {
            case AdaptabilityDirection.Left:
                switch (current)
                {
                    case CardinalDirection.North:
                        return CardinalDirection.West;
                    case CardinalDirection.East:
                        return CardinalDirection.North;
                    case CardinalDirection.South:
                        return CardinalDirection.East;
                    case CardinalDirection.West:
                        return CardinalDirection.South;
                }
                break;
            case AdaptabilityDirection.Right:
                switch (current)
                {
                    case CardinalDirection.North:
                        return CardinalDirection.East;
                    case CardinalDirection.East:
                        return CardinalDirection.South;
                    case CardinalDirection.South:
                        return CardinalDirection.West;
                    case CardinalDirection.West:
                        return CardinalDirection.North;
                }
                break;
        }

        // Forward, Invalid or any other turn, and any facing that is not one of the four
        // cardinals, return the facing unchanged.
        return current;
    }



    public Vector3 TranslateToEuler(CardinalDirection dir)
    {
        // Yaw in degrees about Y, matching the angles that TranslateToCardinal(Vector3, ...)
        // accepts.
        switch (dir)
        { 
            case CardinalDirection.North:
                return new Vector3(0,0,0);
            case CardinalDirection.East:
                return new Vector3(0, 90, 0);
            case CardinalDirection.South:
                return new Vector3(0, 180, 0);
            case CardinalDirection.West:
                return new Vector3(0, 270, 0);
        }

        // Invalid falls back to the North rotation.
        return new Vector3(0, 0,0);
    }

    public Vector2 GetTurnAngles(CardinalDirection start, CardinalDirection end, AdaptabilityDirection turn)
    {
        // x holds the starting yaw and y the target yaw. Values outside 0-360 are chosen so that y
        // minus x is the signed sweep: positive for a right turn, negative for a left one, zero
        // when start equals end.
        Vector2 angle = new Vector2(0f, 0f);
        // North to West gives (0, -90), a -90 sweep. North to South gives (0, 180) unless the turn
        // is Left, which gives (0, -180).
        if (start == CardinalDirection.North)
        {
            angle.x = 0f;
            angle.y = 0f;

            switch (end)
            {
                case CardinalDirection.South:
                    angle.y = 180f;
                    switch (turn)
                    { 
                        case AdaptabilityDirection.Left:
                            angle.y = -180f;
                            break;
                    }
                    break;
                case CardinalDirection.East:
                    angle.y = 90f;
                    break;
                case CardinalDirection.West:
                    angle.y = -90f;
                    break;
            }
        }
        else if (start == CardinalDirection.South)
        {
            // South to West gives (-180, -90), a +90 right turn. South to North gives (180, 0) by
            // default or for Left, and (-180, 0) for Right.
            angle.x = 180f;
            angle.y = 180f;

            switch (end)
            {
                case CardinalDirection.North:
                    angle.y = 0f;
                    switch (turn)
                    { 
                        case AdaptabilityDirection.Left:
                            angle.x = 180f;
                            break;
                        case AdaptabilityDirection.Right:
                            angle.x = -180f;
                            break;
                    }
                    break;
                case CardinalDirection.East:
                    angle.y = 90f;
                    break;
                case CardinalDirection.West:
                    angle.x = -180f;
                    angle.y = -90f;
                    break;
            }
        }
        else if (start == CardinalDirection.East)
        {
            // East to West uses (90, -90) for Left and (90, 270) for Right. Any other turn leaves
            // (90, 90), a zero sweep.
            angle.x = 90f;
            angle.y = 90f;

            switch (end)
            {
                case CardinalDirection.North:
                    angle.y = 0f;
                    break;
                case CardinalDirection.South:
                    angle.y = 180f;
                    break;
                case CardinalDirection.West:
                    switch (turn)
                    { 
                        case AdaptabilityDirection.Left:
                            angle.y = -90f;
                            break;
                        case AdaptabilityDirection.Right:
                            angle.y = 270f;
                            break;
                    }
                    break;
            }
        }
        else if (start == CardinalDirection.West)
        {
            // West to North is (-90, 0), a +90 right turn. West to East is (270, 90) unless the
            // turn is Right, which moves x to -90 for a +180 sweep.
            angle.x = 270f;
            angle.y = 270f;

            switch (end)
            {
                case CardinalDirection.North:
                    angle.x = -90f;
                    angle.y = 0f;
                    break;
                case CardinalDirection.East:
                    angle.y = 90f;
                    switch (turn)
                    { 
                        case AdaptabilityDirection.Right:
                            angle.x = -90f;
                        break;
                    }
                    break;
                case CardinalDirection.South:
                    angle.y = 180f;
                    break;
            }
        }

        // An Invalid start falls through every branch and returns (0, 0).
        return angle;
    }

    public void SetStartEndPairs(params StartEndPair[] startEndPairs)
    {
        // Only the first pair is kept and extra pairs are ignored; an empty array throws
        // IndexOutOfRangeException.
        startEndPairOne = startEndPairs[0];
    }

    public void ClearStartEndPairs()
    {
        // Replaces the pair with a freshly constructed one rather than null.
        startEndPairOne = new StartEndPair();
    }

    public StartEndPair GetStartEndPair()
    {
        StartEndPair pairToGet = null;
        pairToGet = startEndPairOne;
        // Returns the stored object itself, so a caller's changes to it affect this manager.
        return pairToGet;
    }

    public List<StartEndPair> GetStartEndPairs()
    {
        List<StartEndPair> startEnds = new List<StartEndPair>();

        // Scans every loaded AdaptabilityFloorTile in the scene rather than mazeTiles and writes
        // straight into startEndPairOne. With several TeeBox or Hole tiles the last one visited
        // wins; with none, the previous values stay.
        foreach (var floorTile in FindObjectsOfType(typeof(AdaptabilityFloorTile)))
        {
            if ((floorTile as AdaptabilityFloorTile).tileData.tileType == AdaptabilityTileType.TeeBox)
            {
                startEndPairOne.startDirectionalPoint.point = (floorTile as AdaptabilityFloorTile).position;
                startEndPairOne.startDirectionalPoint.direction = (floorTile as AdaptabilityFloorTile).tileData.startDirection;
            }
            if ((floorTile as AdaptabilityFloorTile).tileData.tileType == AdaptabilityTileType.Hole)
            {
                startEndPairOne.endPoint = (floorTile as AdaptabilityFloorTile).position;
            }
        }

        // The list always has exactly one entry, the stored pair itself.
        startEnds.Add(startEndPairOne);

        return startEnds;
    }

    public void SetGridSize(int newWidth, int newHeight)
    {
        // Only records the cell counts; RemakeMazeArray and FindAllTiles must run afterwards for
        // them to take effect.
        gridWidth = newWidth;
        gridHeight = newHeight;
    }

    public void RemakeMazeArray()
    {
        width = (gridWidth * 2) + 1;
        height = (gridHeight * 2) + 1;
        // The new array drops every previous tile reference, so FindAllTiles must run before any
        // lookup.
        mazeTiles = new AdaptabilityTile[width, height];
    }

    public void FindAllTiles()
    { 
        GameObject column = null;
        for (int x = 0; x < width; x++)
        { 
            // mazeParent needs at least width column children, each with at least height children
            // carrying an AdaptabilityTile. Child order sets the grid coordinates.
            column = mazeParent.transform.GetChild(x).gameObject;

            for (int y = 0; y < height; y++)
            { 
                mazeTiles[x,y] = column.transform.GetChild(y).GetComponent(typeof(AdaptabilityTile)) as AdaptabilityTile;
                // Init runs on each tile every time the array is refilled.
                mazeTiles[x, y].Init();
            }
        }
    }

    public void LoadMaze(AdaptabilityMaze newMaze, StartEndPairIndex startEndPairIndex)
    {
        // Loading runs as a coroutine, so the maze is not ready when this returns; justLoaded
        // tells callers whether it finished successfully.
        StartCoroutine(DoLoadMaze(newMaze,startEndPairIndex));
    }

    private IEnumerator DoLoadMaze(AdaptabilityMaze newMaze, StartEndPairIndex startEndPairIndex)
    {
        justLoaded = true;
        // The array is rebuilt only when it is missing, so a changed grid size needs an explicit
        // RemakeMazeArray first.
        if (mazeTiles == null)
        {
            RemakeMazeArray();
        }

        // The stored pair comes from the maze asset; the newSEP gathered below is used only for
        // the checks after the loop.
        SetStartEndPairs(newMaze.GetStartEndPairs().ToArray());

        StartEndPair newSEP = new StartEndPair();

        FindAllTiles();

        // Entries map to tiles in column-major order, the same order GetCurrentAdaptabilityMaze
        // writes them.
        List<AdaptabilityTileData> mazeTileData = newMaze.AdaptabilityTiles;
        int x = 0;
        int y = 0;
        foreach (AdaptabilityTileData tileData in mazeTileData)
        {
            // Each tile gets its data, and Refresh runs straight after.
            GetTile(x, y).tileData = tileData;
            GetTile(x, y).Refresh();

            // If several TeeBox tiles exist, the last one in load order sets the start point that
            // is checked later.
            if (tileData.tileType == AdaptabilityTileType.TeeBox)
            {
                newSEP.startDirectionalPoint.point.x = x;
                newSEP.startDirectionalPoint.point.y = y;
            }

            if (tileData.tileType == AdaptabilityTileType.Hole)
            {
                newSEP.endPoint.x = x;
                newSEP.endPoint.y = y;

                // The as cast leaves holeTile null if the Hole data sits on a tile that is not a
                // floor tile.
                holeTile = GetFloorTile(x, y);
            }

            if (GetFloorTile(x,y) != null)
            {
                // Only floor tiles reset their played flag and apply their bonus setting; bonus
                // tiles are also added to bonusTiles for RotateBonuses.
                tileData.SetHasPlayed(false);

                GetFloorTile(x, y).SetBonus(tileData.bonus);
                if (tileData.bonus)
                {
                    bonusTiles.Add(GetFloorTile(x, y));
                }
            }

            // Wall tiles in even columns are marked vertical; this code only ever sets the flag to
            // true.
            if (x % 2 == 0)
            { 
                if (GetWallTile(x,y) != null)
                { 
                    GetWallTile(x,y).isVertical = true;
                }
            }

            // Advance down the column and wrap at the last row: with a height of 5, entry 4 is (0,
            // 4) and entry 5 is (1, 0).
            if (y >= height - 1)
            {
                x++;
                y = 0;
            }
            else
            {
                y++;
            }
        }

        // Waits one frame before checking the start and end.
        yield return null;

        // If the gathered start point does not name a floor tile, the coroutine stops with an
        // error and justLoaded stays true.
        if (GetFloorTile(newSEP.startDirectionalPoint.point) == null)
        {
            Debug.LogError("Set the start point for start end pair " + startEndPairIndex + "!");
            yield break;
        }

        // The same rule applies to the gathered end point.
        if (GetFloorTile(newSEP.endPoint) == null)
        {
            Debug.LogError("Set the end point for start end pair " + startEndPairIndex + "!");
            yield break;
        }
        justLoaded = false;
    }

    public AdaptabilityMaze GetCurrentAdaptabilityMaze(AdaptabilityMaze mazeToSaveTo)
    {
        // The target list is emptied first, so the returned maze holds only the current grid.
        mazeToSaveTo.AdaptabilityTiles.Clear();

        if (mazeTiles != null)
        {
            // Start and end are refreshed from the TeeBox and Hole tiles found in the scene.
            mazeToSaveTo.SetStartEndPairs(GetStartEndPairs().ToArray());

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // Column-major order (x outer, y inner) matches what DoLoadMaze reads back.
                    AdaptabilityTileData tileData = GetTile(x, y).tileData;
                    mazeToSaveTo.AdaptabilityTiles.Add(tileData);
                }
            }
        }
        else
        { 
            // With no array yet, the grid is rebuilt from mazeParent and the method calls itself
            // once. The array exists by then, so the recursion stops at that level.
            RemakeMazeArray();
            FindAllTiles();
            GetCurrentAdaptabilityMaze(mazeToSaveTo);
        }

        return mazeToSaveTo;
    }

    public void RotateBonuses(float newYRotation)
    {
        // Every tile added to the list by loading is rotated to the same yaw.
        foreach (AdaptabilityFloorTile t in bonusTiles)
        {
            t.RotateBonus(newYRotation);
        }
    }

    public void RotateHole(float newYRotation)
    {
        // Needs an earlier load that found a Hole floor tile; otherwise holeTile is null.
        holeTile.RotateHole(newYRotation);
    }

    public bool ValidateTile(Point p)
    {
        return ValidateTile(p.x, p.y);
    }

    public bool ValidateTile(int x, int y)
    {
        // Unlike ValidateCoords, this also rejects in-range slots that hold no tile.
        return (ValidateCoords(x, y)) && (mazeTiles[x, y] != null);
    }

    public bool ValidateCoords(Point p)
    {
        return ValidateCoords(p.x, p.y);
    }

    public bool ValidateCoords(int x, int y)
    {
        // Valid ranges are 0 to width-1 and 0 to height-1; while width and height are 0, every
        // point fails.
        if ((x >= 0 && y >= 0) && (x < width && y < height))
            return true;
        return false;

    }

    public bool TileIsHazard(Point p)
    {
        return TileIsHazard(p.x, p.y);
    }

    public bool TileIsHazard(int x, int y)
    {
        if (ValidateTile(x, y))
        { 
            // Only Water and Sand count as hazards; invalid or empty slots return false.
            switch (mazeTiles[x,y].tileData.tileType)
            { 
                case AdaptabilityTileType.Water:
                        return true;
                case AdaptabilityTileType.Sand:
                        return true;
            }
        }
        return false;
    }

    public AdaptabilityFloorTile GetNextFloorTile(CardinalDirection targetDirection, Point p)
    {
        // Only the range is checked here; an empty slot at p just leaves nextTile null.
        if (!ValidateCoords(p))
        {
            return null;
        }

        int targetX = p.x;
        int targetY = p.y;
        // The start tile is the fallback result. When no floor tile is reachable, the caller gets
        // p's own tile back, or null if that is not a floor tile.
        AdaptabilityFloorTile nextTile = mazeTiles[targetX, targetY] as AdaptabilityFloorTile;

        int xIncrement = 0;
        int yIncrement = 0;
        switch (targetDirection)
        {
            case CardinalDirection.North:
                yIncrement = 1;
                break;
            case CardinalDirection.South:
                yIncrement = -1;
                break;
            case CardinalDirection.East:
                xIncrement = 1;
                break;
            case CardinalDirection.West:
                xIncrement = -1;
                break;
        }

        // Example heading North from (1,1): if (1,2) is neither Wall nor floor it is skipped and
        // (1,3) is returned. If (1,2) is a Wall, the search runs to the grid edge and returns the
        // start tile.
        bool continueSearch = true;
        bool hitWall = false;
        while (continueSearch)
        {
            targetX += xIncrement;
            targetY += yIncrement;
            if (ValidateTile(targetX, targetY))
            {
                if (mazeTiles[targetX, targetY].tileData.tileType == AdaptabilityTileType.Wall)
                {
                    // hitWall never resets, so no floor tile beyond a Wall can be chosen.
                    hitWall = true;
                }

                // The type test is exact, so subclasses of AdaptabilityFloorTile are passed over.
                if (!(hitWall) && mazeTiles[targetX, targetY].GetType() == typeof(AdaptabilityFloorTile))
                {
                    nextTile = (AdaptabilityFloorTile)mazeTiles[targetX, targetY];
                    continueSearch = false;
                }
            }
            else
            { 
                // Leaving the grid or meeting an empty slot ends the search.
                continueSearch = false;
            }
        }

        if (nextTile != null)
        {
            // Flash is called on the result each time, so this lookup changes something on the
            // tile, not only the return value.
            nextTile.Flash();
        }
        else 
        {
            Debug.Log("NextTile from " + p.ToString() + " IS NULL");
        }


        return nextTile;
    }

    public AdaptabilityFloorTile GetNextFloorTile(Vector3 ballGlobalEulerAngles, AdaptabilityDirection targetLocalDirection, Point p)
    {
        // Same yaw rules as TranslateToCardinal: a yaw off the four right angles gives Invalid, so
        // no step direction is set.
        return GetNextFloorTile(TranslateToCardinal(ballGlobalEulerAngles, targetLocalDirection), p);
    }

}
