using UnityEngine;

// Marks the animated doors of the start tile ("idle", "start", "endStart").
public class CutsceneAnimationObject : MonoBehaviour {
}
