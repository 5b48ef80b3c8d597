/*
 * Holds inspector references for one theme, with no behaviour: skybox and coming-soon materials,
 * start tile, art sets, pickup prefabs and obstacles.
 */
using UnityEngine;

public class MonthlyUpdateContainer : MonoBehaviour {

    public AGTheme.ThemeEnum theme;
    public Material SkyboxMaterial;
    public Material ComingSoonMaterial;
    public GameObject StartTile;
    public csGranRun.AGArtSet[] ArtSets;
    public csGranRun.GranRunPickups PickupPrefabs;
    public csGranRun.GranRunObstacles Obstacles;
}
