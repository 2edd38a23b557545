/*
 * Draws fill as the fraction fillValue / maxValue, redrawing on each setter. For example, Fill 30
 * with MaxValue 120 gives 0.25. A zero maximum draws empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{
	public int total;
	public Image fill;

	float fillValue;
	float maxValue;

	public float Fill
	{
		get { return fillValue; }
		set
		{
			fillValue = value;
			Draw();
		}
	}

	public float MaxValue
	{
		get { return maxValue; }
		set
		{
			maxValue = value;
			Draw();
		}
	}

	public void Initialize()
	{
		MaxValue = total;
		Fill = 0;
	}

	void Draw()
	{
		if (fill)
		{
			fill.fillAmount = maxValue == 0 ? 0 : fillValue / maxValue;
		}
	}
}
