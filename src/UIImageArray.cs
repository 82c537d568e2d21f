/*
 * Lays out numSlots copies of a prefab in a ring around the center rect when the component wakes.
 * Each copy is named, tinted, rotated and placed, and any child Text gets a fixed label.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class UIImageArray : MonoBehaviour
{
	[SerializeField]
	private RectTransform center;
	[SerializeField]
	private Object prefab;
	[SerializeField]
	private Sprite sprite;
	[SerializeField]
	private Color[] colors;
	[SerializeField]
	private float centerRadius = 112f;
	[SerializeField]
	private ObscuredInt numSlots = 16;

	private void Awake()
	{
		CreateImages();
	}

	private void CreateImages()
	{
		for (int i = 0; i < numSlots; i++)
		{
			GameObject slot = Instantiate(prefab) as GameObject ;
			slot.name = "roulette_slot" + i.ToString("00");
			slot.transform.SetParent(transform, false);
			var image = slot.GetComponent<UnityEngine.UI.Image>();
			image.color = colors[i % colors.Length];
				var text = slot.GetComponentInChildren<UnityEngine.UI.Text>();
			if (image)
			{
				image.rectTransform.pivot = new Vector2(0.5f, 0f);
				// Slots are spaced 360/numSlots degrees apart, going clockwise from 78.75. With 16
				// slots, slot 1 sits at 56.25 degrees and its image is rotated 270 + 56.25 =
				// 326.25 degrees about its bottom-centre pivot.
				float angle = 78.75f - i * 360f / numSlots;
				float radians = Mathf.Deg2Rad * angle;
				image.rectTransform.rotation = Quaternion.Euler(0f, 0f, 270f + angle);
				image.rectTransform.anchoredPosition = (center.anchoredPosition + Vector2.right * Mathf.Cos(radians) * centerRadius + Vector2.up * Mathf.Sin(radians) * centerRadius);
			}
			if(text)
			{
				text.text = "160,000";
			}
		}
	}
}
