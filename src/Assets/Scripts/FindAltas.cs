/*
 * At start, logs each loaded UISlicedSprite, including inactive ones, that has no atlas, and
 * collects their names in a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindAltas : MonoBehaviour
{
    private List<string> nameList = new List<string>();

	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start()
    {
        Find();
    }

    private void Find()
    {
        UISlicedSprite[] sprites = Resources.FindObjectsOfTypeAll<UISlicedSprite>();
        Debug.Log("UISpriteList Length: " + sprites.Length);

        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].atlas == null)
            {
                nameList.Add(sprites[i].name);
                // The logged index is the position in the full sprite array, not in nameList.
                Debug.Log(i + ": " + sprites[i].name);
            }
        }
    }
}
