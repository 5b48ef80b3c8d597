using System.Collections.Generic;

using UnityEngine;

public enum enCellDir {
  North,
  East,
  South,
  West,
  None
}

public enum enCellType {
  Run,
  ChavBash,
  Corner,
  CornerLeft,
  CornerRight,
  DuckJump,
  DuckObstacle,
  JumpGap,
  JumpObstacle,
  LedgeLeft,
  LedgeRight,
  NonJump,
  TransitionStart,
  TransitionMid,
  TransitionEnd
}

public enum enCellTheme {
  CurrentPack
}

// A part of a cell the player hits unless leaning, jumping or ducking past it (LengthStart/End against GameData.PlayerTimer).
public class CellCollisionArea {
  public float LengthStart;
  public float LengthEnd;
  public float LeanStart;
  public float LeanEnd;
  public bool Jumpable;
  public bool Duckable;
}

// One 6x6 tile of the track, linked to the tiles before and after it.
public class stCell {
  public Vector3 CellPosition;
  public enCellDir CellDirection;
  public enCellDir CellDirectionSecondary;
  public enCellType CellType;
  public bool ForcedCellType;
  public bool Visited;
  public bool RezUsedOnCell;
  public enCellTheme CellTheme;
  public csGranRun.AGArtSet ArtSet;

  public GameObject CellModel;
  public Renderer CellModelRenderer;

  public stCell NeighbourN;
  public stCell NeighbourE;
  public stCell NeighbourS;
  public stCell NeighbourW;

  public List<Coin> m_Coins;
  public List<PowerUpObject> m_Powerups;
  public List<GameObject> m_deco;
  public List<Component> m_Cables;
  public PowerUpObject PowerUp;
  public CarSceneryObjectManager CarManager;

  public string DeathReason;
  public AudioClip DeathSoundEffect;
  public List<CellCollisionArea> ContainedCollisionAreas;

  public stCell(Vector3 pos, enCellDir dir, enCellType type) {
    CellPosition = pos;
    CellDirection = dir;
    CellDirectionSecondary = enCellDir.None;
    CellType = type;

    m_Coins = new List<Coin>();
    m_Powerups = new List<PowerUpObject>();
    m_deco = new List<GameObject>();
    m_Cables = new List<Component>();
  }

  // The cell before this one on the track: the neighbour it was joined to, not the one ahead in CellDirection.
  // csGranRun asks it of the newest cell, which has nothing ahead yet.
  public stCell GetNeighbour() {
    if (NeighbourN != null && CellDirection != enCellDir.North) {
      return NeighbourN;
    }
    if (NeighbourE != null && CellDirection != enCellDir.East) {
      return NeighbourE;
    }
    if (NeighbourS != null && CellDirection != enCellDir.South) {
      return NeighbourS;
    }
    if (NeighbourW != null && CellDirection != enCellDir.West) {
      return NeighbourW;
    }

    return null;
  }

  // A cell is straight when the cell before it lies straight behind it.
  public bool IsCorner() {
    switch (CellDirection) {
      case enCellDir.North:
        return NeighbourS == null;
      case enCellDir.East:
        return NeighbourW == null;
      case enCellDir.South:
        return NeighbourN == null;
      case enCellDir.West:
        return NeighbourE == null;
    }

    return true;
  }
}
