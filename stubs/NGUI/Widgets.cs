// Stand-in for NGUI's widgets, panels, buttons and grid: no renderer, only what they hold.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIWidget : UIRect
{
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : UIRect
{
}

public class UIButton : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 40f;

	public void Reposition ()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild (i).position = transform.position - new Vector3 (0f, i * cellHeight, 0f);
	}
}
