using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SoundtrackScene, a submenu over MainMenu: a button per song in a list that scrolls to the
/// selection (buttons 100 high in a window 200 high), the song's art, name and artist, and its music.
/// </summary>
public static class SoundtrackScene
{
    public static void Create(GameAssets a)
    {
        Transform canvas = Common.Canvas("SoundtrackCanvas");
        var panel = Build.Ui("SoundtrackPanel", canvas).At(400, 0).transform;

        var scroll = Build.Ui("ScrollView", panel);
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
        var content = Build.Ui("Content", scroll.transform);
        content.AddComponent<VerticalLayoutGroup>();
        content.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        scroll.AddComponent<ScrollRectNoDrag>().content = content.GetComponent<RectTransform>();

        var display = Build.Ui("SoundtrackDisplay", panel);
        display.Add<SoundtrackDisplay>(("albumArtDisplay", Build.Image("AlbumArt", display.transform)),
            ("songNameText", Build.Text("SongName", display.transform)), ("artistNameText", Build.Text("Artist", display.transform)));

        AudioSource Source(string name)
        {
            var source = Build.Go(name).AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.loop = true;
            return source;
        }

        var gallery = panel.gameObject.Add<SoundtrackGallery>(("songLibrary", new List<SongSO>(a.Songs)),
            ("soundtrackButtonPrefab", ButtonPrefab()), ("contentParent", content.transform),
            ("scrollWindow", scroll.GetComponent<RectTransform>()), ("audioSourceA", Source("TrackSourceA")),
            ("audioSourceB", Source("TrackSourceB")));

        var up = Build.Button("UpButton", panel, gallery.SelectUp, "Up");
        var down = Build.Button("DownButton", panel, gallery.SelectDown, "Down");
        up.gameObject.At(200, 100);
        down.gameObject.At(200, -100);
        // Outside navigation, so a click leaves the song selected and moves on from it.
        up.navigation = down.navigation = new Navigation { mode = Navigation.Mode.None };
        var back = Build.Button("BackButton", panel, gallery.CloseGallery, "Back");
        back.gameObject.At(0, -200);
        back.onClick.AddListener(Common.SubMenu("SoundtrackScene", canvas, null).CloseButtonHit);
    }

    /// <summary>A song's button, 100 high, labelled with its name.</summary>
    private static GameObject ButtonPrefab()
    {
        var prefab = Build.Prefab("SoundtrackSongButton", ui: true);
        prefab.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 100);
        prefab.AddComponent<Image>();
        prefab.AddComponent<Button>();
        Build.Text("Label", prefab.transform);
        prefab.AddComponent<SoundtrackButton>();
        return prefab;
    }
}
