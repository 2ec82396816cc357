/*
 * Builds the gallery submenu. Four Image slots and ten sprites go into Gallery's private fields,
 * and the previous and next buttons call its page methods. The three buttons chain left to right.
 * Next is selected when the submenu starts, and Back closes the submenu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GalleryScene, a submenu over MainMenu: ten pieces of art, four a page, with next and previous.
/// </summary>
public static class GalleryScene
{
    public static void Create(GameAssets a)
    {
        Transform canvas = Common.Canvas("GalleryCanvas");
        var panel = Build.Ui("GalleryPanel", canvas).At(400, 0).transform;

        var slots = new Image[4];
        for (int i = 0; i < slots.Length; i++) slots[i] = Build.Image("Slot" + (i + 1), panel);
        var images = new Sprite[10];
        for (int i = 0; i < images.Length; i++) images[i] = GameAssets.Sprite("Art" + (i + 1));
        var gallery = panel.gameObject.Add<Gallery>(("allImages", images), ("slots", slots));

        var previous = Build.Button("PreviousButton", panel, gallery.PreviousPage, "<");
        var next = Build.Button("NextButton", panel, gallery.NextPage, ">");
        var back = Build.Button("BackButton", panel, null, "Back");
        Common.Chain(false, previous, next, back);
        // Creating the MainSubMenu first lets Back's listener point at its CloseButtonHit.
        MainSubMenu subMenu = Common.SubMenu("GalleryScene", canvas, next.gameObject);
        back.onClick.AddListener(subMenu.CloseButtonHit);
    }
}
