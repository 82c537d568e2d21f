/*
 * Shows the remaining claim tickets as a row of child images: every frame the first images, up to
 * the profile's ticket count, get the unused sprite and color and the rest get the used ones.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIClaimsLeft : MonoBehaviour {

    private Image[] images;

    [SerializeField][Header("Claims")]
    private Sprite claimUsedSprite;
    [SerializeField]
    private Sprite claimUnusedSprite;

    [SerializeField]
    private Color claimUsedColor = new Color(1f, 1f, 1f, 0.3f);
    [SerializeField]
    private Color claimUnusedColor = new Color(1f, 1f, 1f, 1f);

    void Awake()
    {
        // GetComponentsInChildren also returns an Image on this object itself, which would then
        // count as the first slot.
        images = this.GetComponentsInChildren<Image>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        UpdateImages();
    }

    void UpdateImages()
    {
        ObscuredInt ticketsCount = MyProfile.Instance.GetTicketsCount();

        //update image color
        for (int i = 0; i < images.Length; ++i)
        {
            bool bTicketUsed = true;
            // With 2 tickets and 5 images, indices 0 and 1 pass 1 <= 1 and show as unused, and
            // indices 2 to 4 show as used; with 0 tickets every image shows as used.
            if (i <= ticketsCount - 1)
            {
                bTicketUsed = false;
            }

            //update the color
            if (bTicketUsed)
            {
                images[i].color = claimUsedColor;
                images[i].sprite = claimUsedSprite;
            }
            else
            {
                images[i].color = claimUnusedColor;
                images[i].sprite = claimUnusedSprite;
            }
        }
        
    }
}
