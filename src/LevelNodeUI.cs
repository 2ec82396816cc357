/*
 * Caches its Image and LayoutElement in Awake; Init then sets the icon sprite and, when asked,
 * doubles the node's current minimum width, so a second call with true doubles it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNodeUI : MonoBehaviour
{
    private Image iconImage;
    private LayoutElement layoutElement;


    private void Awake()
    {
        TryGetComponent<Image>(out iconImage);
        TryGetComponent<LayoutElement>(out layoutElement);
    }

    public void Init(Sprite sprite, bool makeBigger = false)
    {
        iconImage.sprite = sprite;

        if (makeBigger)
        {
            layoutElement.minWidth *= 2;
        }
    }
}
