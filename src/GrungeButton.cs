/*
 * Fills a button's label and texture, shows one of three grunge sprites chosen at random, and
 * hooks a click callback onto the BBUIButton on the same object.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIButton))]
public class GrungeButton : MonoBehaviour
{
    public UILabel label;
    public UITexture image;
    public UISprite grunge1;
    public UISprite grunge2;
    public UISprite grunge3;

    public GrungeButton() { }

    public void Initialize(string buttonLabel, Texture buttonTexture, Action clickFunction)
    {
        label.text = buttonLabel;
        image.mainTexture = buttonTexture;

        // Both arguments are ints, so the max-exclusive integer overload is used and the result is
        // 1, 2 or 3, each matched by a case.
        float rand = UnityEngine.Random.Range(1,4);
        switch ((int)rand)
        {
            case 1: 
                grunge1.gameObject.SetActive(true);
                break;
            case 2:
                grunge2.gameObject.SetActive(true);
                break;
            case 3:
                grunge3.gameObject.SetActive(true);
                break;
        }

        // Each call adds another delegate, so calling Initialize twice runs clickFunction twice
        // per click.
        BBUIButton bbButton = GetComponent<BBUIButton>();
        bbButton.onClick.Add(new EventDelegate(() =>
        {
            clickFunction();
        }));
    }
}
