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
        UISlicedSprite[] temp = Resources.FindObjectsOfTypeAll<UISlicedSprite>();
        Debug.Log("UISpriteList Length: " + temp.Length);

        for (int i = 0; i < temp.Length; i++)
        {
            if (temp[i].atlas == null)
            {
                nameList.Add(temp[i].name);
                Debug.Log(i + ": " + temp[i].name);
            }
        }
    }
}
