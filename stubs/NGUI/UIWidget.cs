// Stands in for NGUI 2.x widgets (UIWidget, UILabel, the UISprite kinds, UITexture, UIAtlas): they hold their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public float alpha { get { return color.a; } set { color.a = value; } }

	// NGUI 2.x sprites measure one unit.
	public Vector2 relativeSize { get { return Vector2.one; } }

	// Sizes to the pixels of the image; there are none here.
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	// Never null: NGUI keeps "" for a null or empty text.
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UISlicedSprite : UISprite { }

public class UITiledSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] Material mMat;

	// The material set on the widget (made on first use when none was set, as the prefabs carry one).
	public Material material
	{
		get
		{
			if (mMat == null)
				mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
			return mMat;
		}
		set { mMat = value; }
	}
}

public class UIAtlas : MonoBehaviour { }
