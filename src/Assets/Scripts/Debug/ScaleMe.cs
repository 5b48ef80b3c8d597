/*
 * Pulses the object's uniform scale between minScale and maxScale every frame while it is active,
 * and restarts the pulse on each enable.
 */
using UnityEngine;
using System.Collections;

public class ScaleMe : MonoBehaviour
{
    private Transform myTransform;

    [SerializeField]
    private float speed = 1.0f;

    [SerializeField]
    private float minScale = 0.5f;

    [SerializeField]
    private float maxScale = 1.2f;

    void OnEnable()
    {
        if (myTransform == null)
        {
            myTransform = GetComponent<Transform>();
        }

        StartCoroutine(ScaleObject());
    }

    private IEnumerator ScaleObject()
    {
        float scaleDifference = maxScale - minScale;

        while (gameObject.activeInHierarchy)
        {
            // PingPong moves between 0 and the difference, so with speed 1, min 0.5 and max 1.2,
            // t=0.7 s gives 0.7 and a scale of 1.2.
            float additionalScale = Mathf.PingPong(Time.time * speed, scaleDifference);

            myTransform.localScale = Vector3.one * (minScale + additionalScale);

            yield return null;
        }
    }
}
