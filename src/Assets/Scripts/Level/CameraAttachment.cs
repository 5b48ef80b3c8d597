using UnityEngine;

// Marks the camera path in the start tile; the camera follows it during the opening cutscene.
public class CameraAttachment : MonoBehaviour {
}
