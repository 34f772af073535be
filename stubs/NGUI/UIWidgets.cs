// Stand-in for NGUI's widgets and panel (UIRect, UIWidget, UIBasicSprite, UISprite, UI2DSprite, UILabel, UIPanel): they hold what the game sets; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public bool autoResizeBoxCollider;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// 그림의 원래 크기를 알 수 없으므로 크기는 그대로 둔다.
	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	public enum FillDirection { Vertical = 1, Radial360 = 4 }

	public FillDirection fillDirection = FillDirection.Radial360;
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public int depth;
	public int startingRenderQueue = 3000;
	public Vector2 clipOffset;
	public Vector4 baseClipRegion;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
