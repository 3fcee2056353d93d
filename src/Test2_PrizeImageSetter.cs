/*
 * Shows a medal picture for a prize level by swapping the sprite of the Image on the same object,
 * assigning a fresh copy of the sprite that matches the enum value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_PrizeImageSetter : MonoBehaviour
{
    public enum Prize
    {
        NONE,
        BRONZE,
        GOLD,
        PLATINUM
    };

    public Sprite bronzeSprite;
    public Sprite goldSprite;
    public Sprite platinumSprite;
    public Sprite noPrizeSprite;

    Image image;

	// Use this for initialization
	void Start () {
        image = this.GetComponent<Image>();
	}

    public void SetPrize(Prize prize)
    {
        // SetPrize may run before Start, so the Image is fetched here on demand.
        if(image == null)
        {
            Start();
        }

        if(prize == Prize.BRONZE)
        {
            image.sprite = Instantiate(bronzeSprite);
        }
        if (prize == Prize.GOLD)
        {
            image.sprite = Instantiate(goldSprite);
        }
        if (prize == Prize.PLATINUM)
        {
            image.sprite = Instantiate(platinumSprite);
        }
        if (prize == Prize.NONE)
        {
            image.sprite = Instantiate(noPrizeSprite);
        }
    }
}
