using System.Collections.Generic;

using UnityEngine;

// Drives a line of cars across a crossroad cell. The cell (a JumpObstacle) is what the player collides with.
public class CarSceneryObjectManager : MonoBehaviour {
  private const float CellSize = 6.0f;
  private const float CarSpeed = 3.0f;

  public GameObject CarMeshPrefab;

  private stCell m_Cell;
  private List<Transform> m_Cars = new List<Transform>();
  private float m_Offset;

  public void OnConstruct(int count, stCell cell) {
    m_Cell = cell;

    // The cars cross the cell at right angles to the player's path.
    Quaternion rotation = Quaternion.identity;
    if (cell.CellDirection == enCellDir.North || cell.CellDirection == enCellDir.South) {
      rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
    }

    for (int i = 0; i < count; ++i) {
      GameObject car = (GameObject)Instantiate(CarMeshPrefab, cell.CellPosition, rotation);
      car.transform.parent = transform;
      m_Cars.Add(car.transform);
    }

    PositionCars();
  }

  public void OnUpdate() {
    m_Offset = (m_Offset + CarSpeed * Time.deltaTime) % CellSize;
    PositionCars();
  }

  // Called by csGranRun when the cell is recycled; the cars are children, so they go with it.
  public void OnDestroy() {
    m_Cars.Clear();
    Destroy(gameObject);
  }

  private void PositionCars() {
    float spacing = CellSize / m_Cars.Count;

    for (int i = 0; i < m_Cars.Count; ++i) {
      float along = ((m_Offset + spacing * i) % CellSize) - (CellSize * 0.5f);
      Vector3 pos = m_Cell.CellPosition;

      if (m_Cell.CellDirection == enCellDir.North || m_Cell.CellDirection == enCellDir.South) {
        pos.x += along;
      }
      else {
        pos.z += along;
      }

      m_Cars[i].position = pos;
    }
  }
}
