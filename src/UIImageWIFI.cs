using UnityEngine;
using UnityEngine.UI;


public class UIImageWIFI : MonoBehaviour
{
	Image wifiImage;

	[SerializeField, Header("Sprites")]
	Sprite wifiHighSprite;
	[SerializeField]
	Sprite wifiMidSprite, wifiLowSprite;

	[Header("Ping")]
	static float pingFrecuency = 3f;
	const float pingTimeOut = 2f;

	static int highThreshold = 120,
			   medThreshold = 240;
	public static int MyPing;

	float timer = 0;
	Ping ping;
	bool waitingForPing = false;

	[SerializeField, Header("Cross Image")]
	Image crossImage;

	void Awake()
	{
		wifiImage = GetComponent<Image>();
		timer = 0;
	}

	void Update()
	{
		switch (Application.internetReachability)
		{
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				UpdateSignalStrength();
				wifiImage.color = Color.red;
				crossImage.enabled = false;
				break;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				UpdateSignalStrength();
				wifiImage.color = Color.green;
				crossImage.enabled = false;
				break;
			case NetworkReachability.NotReachable:
			default:
				// With no network the ping is left alone; the full-strength sprite is dimmed and
				// crossed out.
				wifiImage.sprite = wifiHighSprite;
				wifiImage.color = new Color(1, 1, 1, 0.8f);
				crossImage.enabled = true;
				break;
		}
	}

	private void UpdateSignalStrength()
	{
		if (ping == null)
		{
			CreateNewPing();
		}

		if (ping != null)
		{
			// Determinar si el ping a fallado.
			if (waitingForPing)
			{
				// Timeout del ping
				if (timer >= pingFrecuency / 2f)
				{
					wifiImage.sprite = wifiLowSprite;
					DestroyPing();
					// 999 marks a failed ping for readers of MyPing.
					MyPing = 999;
					waitingForPing = false;
				}
				// Ha llegado el resultado del ping (a negative time has no reply: it waits for the timeout).
				else if (ping.isDone && ping.time >= 0)
				{
					MyPing = ping.time;

					// At or under 120 ms shows high, up to 240 ms mid, anything slower low.
					if (ping.time <= highThreshold)
					{
						wifiImage.sprite = wifiHighSprite;
					}
					else if (ping.time <= medThreshold)
					{
						wifiImage.sprite = wifiMidSprite;
					}
					else
					{
						wifiImage.sprite = wifiLowSprite;
					}

					waitingForPing = false;
				}
			}

			// Determina si hemos sobrepasado el tiempo de espera y vuelve a crear un nuevo ping.
			timer += Time.deltaTime;
			// The timer runs whether or not a result arrived, so a fresh ping starts every
			// pingFrecuency seconds.
			if (timer > pingFrecuency)
			{
				timer = 0;
				CreateNewPing();
			}
		}
	}

	void DestroyPing()
	{
		if (ping != null)
		{
			ping.DestroyPing();
		}
	}

	/// <summary>
	/// Destroys the current ping, starts a new one and waits for its result
	/// </summary>
	void CreateNewPing()
	{
		DestroyPing();
		ping = new Ping("8.8.8.8");
		waitingForPing = true;
	}
}
