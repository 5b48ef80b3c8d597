/*
 * Scene component holding the five pet mesh prefabs; Awake registers it as Pet.MeshManager.
 */
using UnityEngine;

public class PetMeshManager : MonoBehaviour
{
	public GameObject SiameseCatMesh = null;
	public GameObject ChihuahuaDogMesh = null;
	public GameObject ClaudeTheCrabMesh = null;
	public GameObject ToySoldierMesh = null;
	public GameObject AngryGrandadMesh = null;

	void Awake()
	{
		Pet.MeshManager = this;
	}
}
