/*
 * Builds scene objects, components and their field values in code. Go and Ui make objects, with Ui
 * adding a RectTransform. Text, Image, Button and Slider layer UI components on top of Ui. Add and
 * Set write field values by reflection, Get reads them, and Prefab takes its base object from
 * StubEngine. The UI helpers parent each new object under the given transform, so a caller builds
 * a hierarchy top down: a panel first, then its children.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code the way the project's scene and prefab files would hold them:
/// objects, components and their serialized fields.
/// </summary>
public static class Build
{
    public static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // SetParent with false keeps the local position, rotation and scale unchanged, so a later
        // At places the child relative to its parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Ui(string name, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Returns the same object so calls chain, as in Go("Back", c).At(0,
    /// 0).AddComponent&lt;SpriteRenderer&gt;(); z is always set to 0.
    /// </summary>
    public static GameObject At(this GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields by name, private ones too.</summary>
    public static T Add<T>(this GameObject go, params (string field, object value)[] fields) where T : Component
    {
        // Reuses a component of the same type already on the object, so a second Add<T> on one
        // object writes fields onto that component instead of adding another.
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        foreach (var (field, value) in fields) Set(component, field, value);
        return component;
    }

    public static void Set(object target, string field, object value)
    {
        // Walks from the runtime type up through its base types, because GetField with NonPublic
        // does not return private fields declared on a base class; the match on the most derived
        // type wins.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        // Reached only when no type in the chain declares the field, for example after a
        // misspelled field name.
        throw new ArgumentException($"{target.GetType().Name} has no field {field}");
    }

    public static T Get<T>(object target, string field)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // The cast throws InvalidCastException when the field holds a value that is not a T.
            if (info != null) return (T)info.GetValue(target);
        }
        throw new ArgumentException($"{target.GetType().Name} has no field {field}");
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var box = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        box.text = text;
        return box;
    }

    public static Image Image(string name, Transform parent, Sprite sprite = null)
    {
        var image = Ui(name, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>A button with a label child; onClick is wired as the scene file would.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick = null, string label = null)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        // With no label, the label shows the object's name, so Button("BackButton", p) reads
        // "BackButton".
        Text("Label", go.transform, label ?? name);
        return button;
    }

    public static Slider Slider(string name, Transform parent, float min, float max)
    {
        var go = Ui(name, parent);
        var fill = Image("Fill", go.transform);
        var slider = go.AddComponent<Slider>();
        // The Fill child's RectTransform becomes the slider's fill rect, so the slider has
        // something to resize.
        slider.fillRect = fill.GetComponent<RectTransform>();
        slider.minValue = min;
        slider.maxValue = max;
        return slider;
    }

    public static GameObject Prefab(string name, bool ui = false)
    {
        GameObject go = StubEngine.CreatePrefab(name);
        // Adds a RectTransform only when the prefab lacks one, so UI prefabs can hold UI children.
        if (ui && go.GetComponent<RectTransform>() == null) go.AddComponent<RectTransform>();
        return go;
    }

    public static Camera Camera(Transform parent = null)
    {
        var go = Go("Main Camera", parent);
        // Camera.main finds a camera by the "MainCamera" tag.
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }
}
